/*
 * A nebula zone that, while any player collider is inside it, ends current hits on both characters
 * before the Lv6 stage reaches FALL and asks SlowModManager for an upward-speed modifier of 2. In
 * stage VI, outside the DEATH, FALL and REVIVE phases, it also drives the first nebula sound from
 * the live modifier. It fades the sound out when upSpMod is back at 1, and it starts the sound and
 * slowly raises its volume while upSpMod is above 1.
 */
using UnityEngine;

public class NebulaBoost : MonoBehaviour {
	CharacterManager charScript;
	Transform aTr;
	Transform bTr;
	Transform myTr;

	const int a = 0;
	const int b = 1;

	float boostSpeed;

	float boostSpeedMax = 10f;
	float boostAc = 10f;
	float boostDe = 3f;

	float w = 10f; //x zone
	float h = 15f; //z zone

	/// <summary>
	/// This is a count rather than a bool, so each overlapping player adds one and the zone stays
	/// active until all of them have left.
	/// </summary>
	int colEnterCount ;

	// Use this for initialization
	void Start () {
		charScript = GameObject.Find ("GameController").GetComponent<CharacterManager> ();
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		myTr = transform;

	}
	
	// Update is called once per frame
	void Update () {
		// Relies on enum order: only stages declared before FALL qualify.
		if (colEnterCount > 0 && CharacterManager.Lv6Stage < CharacterManager.LV6STAGE.FALL) {

						if (CharacterManager.isHit [a]) {
								CharacterManager.HitForceEnd (a);
						}
						if (CharacterManager.isHit [b]) {
								CharacterManager.HitForceEnd (b);
						}
				}

		if (colEnterCount > 0)
		{
			// This must be called every frame, because SlowModManager falls back to 1 after any
			// frame without a call.
			SlowModManager.SetUpSpMod(2f);
		}

		if (CharacterManager.gameStage == CharacterManager.STAGE.VI && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH 
			&& CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.FALL && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.REVIVE
		    && CharacterManager.gameStage != CharacterManager.STAGE.END) {
						if (SlowModManager.upSpMod == 1) {
								NewSoundManager.instance.SoundFadeOut (NewSoundManager.instance.NebulaSounds [0], 0f, 50f, true);
						} else if (SlowModManager.upSpMod > 1) {
								if (! NewSoundManager.instance.NebulaSounds[0].isPlaying) {
										NewSoundManager.instance.NebulaSounds[0].Play();
								}
								if (NewSoundManager.instance.NebulaSounds[0].volume < 1) {
										// Volume rises by 1/20 per second, so going from 0 to full
										// takes about 20 seconds.
										NewSoundManager.instance.NebulaSounds[0].volume += Time.deltaTime / 20;
								}
						}

				}
	}

	void OnTriggerEnter(Collider col){
		if (col.tag == "Player"){
			colEnterCount++;
		}
	}
	
	void OnTriggerExit(Collider col){
		if (col.tag == "Player"){
			colEnterCount--;
		}
	}
}
