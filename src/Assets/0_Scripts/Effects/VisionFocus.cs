/*
 * Each frame picks a target alpha and tint from the game stage and its sub-states, eases alpha
 * toward it, and keeps the sprite renderer enabled only while alpha is above zero.
 */
using UnityEngine;

public class VisionFocus : MonoBehaviour {
	SpriteRenderer myRdr;
	float alpha;
	Color myColor;
	bool activated;

	readonly float SNOW_ALPHA = 1.0f;
	readonly float METEOR_ALPHA = 0.2f;
	readonly float FALL_ALPHA = 0.8f;
	readonly float BURNING_ALPHA = 0.5f;
	readonly float DEATH_ALPHA = 0.8f;

	[SerializeField] Color snowColor;
	[SerializeField] Color meteorColor;
	
	void Start () {
		myRdr = GetComponent<SpriteRenderer> ();
		myColor = myRdr.color;
		myRdr.enabled = false;
	}
	
	void Update () {
		switch(CharacterManager.gameStage){
		// During stage V the mask stays fully opaque until the blizzard finishes, then fades out.
		case CharacterManager.STAGE.V:
			if(!SnowLevelManager.SnowBlizzardFinished){
				Utility.Approach(ref alpha, SNOW_ALPHA, 0.1f);
			}else{
				Utility.Approach(ref alpha, 0, 0.1f);
			}
			myColor = snowColor;
			break;
		case CharacterManager.STAGE.VI:
			myColor = meteorColor;
			
			// Relies on enum order: every sub-state up to and including ENTER uses the faint
			// meteor alpha.
			if(CharacterManager.Lv6Stage <= CharacterManager.LV6STAGE.ENTER){
				Utility.Approach(ref alpha, METEOR_ALPHA, 0.1f);
			}else if(CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL)
			{
				Utility.Approach(ref alpha, FALL_ALPHA, 0.1f);
			}else
			{
				Utility.Approach(ref alpha, BURNING_ALPHA, 0.1f);
			}
			break;
		case CharacterManager.STAGE.END:
			myColor = meteorColor;
			// End states from STRAIGHTUP onward fade out; earlier ones hold the death alpha.
			if(CharacterManager.endState >= CharacterManager.EndState.STRAIGHTUP){
				Utility.Approach(ref alpha, 0, 0.1f);
			}else{
				Utility.Approach(ref alpha, DEATH_ALPHA, 0.1f);
			}
			break;
			
		// Other stages fade out and keep whatever tint was set last.
		default:
			Utility.Approach(ref alpha, 0, 0.1f);
			break;
		}
		
		// The renderer is toggled only on transitions across zero, and the colour is written only
		// while it is shown, so a hidden sprite costs no colour updates.
		if (!activated && alpha > 0) {
			activated = true;
			myRdr.enabled = true;
		}
		
		if (activated && alpha <= 0) {
			activated = false;
			myRdr.enabled = false;
		}
		
		if (activated) {
			myColor.a = alpha;
			myRdr.color = myColor;
		}
	}
}
