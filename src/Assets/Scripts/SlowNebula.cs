/*
 * Counts player colliders inside any nebula trigger in a shared static counter and sets both slow
 * modifiers each frame while the count is above zero. In stage VI, outside DEATH, FALL and REVIVE,
 * it also fades the two nebula sounds in while the up-speed modifier is below 1 and fades them out
 * when it is exactly 1.
 */
using UnityEngine;

public class SlowNebula : MonoBehaviour {
	Transform myTr;

	/// <summary>
	/// Shared by all instances, so overlapping nebulas add up; each instance's Start resets it to
	/// zero.
	/// </summary>
	protected static int inTriggerCount = 0;
	
	float slowModSet = .3f;
	// Use this for initialization
	void Start () {
		inTriggerCount = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// REVIVE and END ignore the nebula slow.
		if (inTriggerCount > 0 && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.REVIVE  && CharacterManager.gameStage != CharacterManager.STAGE.END){
			SlowModManager.SetAcMod(slowModSet);
			SlowModManager.SetUpSpMod(slowModSet);
		}
		

		if(CharacterManager.gameStage == CharacterManager.STAGE.VI && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH 
		   && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.FALL && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.REVIVE 
		   && CharacterManager.gameStage != CharacterManager.STAGE.END){
			if(SlowModManager.upSpMod == 1F){
				NewSoundManager.instance.SoundFadeOut(NewSoundManager.instance.NebulaSounds[1],0F,80F, true);
				NewSoundManager.instance.SoundFadeOut(NewSoundManager.instance.NebulaSounds[2],0F,80F, true);				
			}else if(SlowModManager.upSpMod < 1F){
				if(!NewSoundManager.instance.NebulaSounds[1].isPlaying){
					NewSoundManager.instance.NebulaSounds[1].Play();
				}
				if(NewSoundManager.instance.NebulaSounds[1].volume < 0.5F){
					// Volume rises by 1/40 per second, so from silence it reaches the 0.5 cap in
					// about 20 seconds.
					NewSoundManager.instance.NebulaSounds[1].volume += Time.deltaTime/40F;
				}
				
				if(!NewSoundManager.instance.NebulaSounds[2].isPlaying){
					NewSoundManager.instance.NebulaSounds[2].Play();
				}
				if(NewSoundManager.instance.NebulaSounds[2].volume < 0.5F){
					NewSoundManager.instance.NebulaSounds[2].volume += Time.deltaTime/40F;
				}
			}
		}
	}
	
	void OnTriggerEnter (Collider col) {	
		// Only colliders tagged Player change the count.
		if (col.tag == "Player"){
			inTriggerCount += 1;
		}
	}
	
	void OnTriggerExit (Collider col) {
		if (col.tag == "Player"){
			inTriggerCount -= 1;
		}
	}
}
