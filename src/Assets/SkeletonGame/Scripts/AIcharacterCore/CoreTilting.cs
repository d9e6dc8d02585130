/*
 * Fades a left and a right indicator sprite in or out to show which way a character is steering,
 * tinted with this sprite's colour. The one-player instance reads left/right input. The
 * second-player instance reads the 2P inputs in two-player mode, and otherwise reads how
 * CharacterManager.xSpeed[1] changed since the last frame.
 */
using UnityEngine;

public class CoreTilting : MonoBehaviour {

	[SerializeField] Transform[] coreTr = new Transform[2];

	[SerializeField] SpriteRenderer leftRdr;
	[SerializeField] SpriteRenderer rightRdr;

	SpriteRenderer myRdr;

	[SerializeField] bool is2P;

	float alphaLeft;
	float alphaRight;
	float alphaMax;

	float xOffSet = 0.2f		;
	float lerpSp = 5;


	float bXsp;

	readonly float ALPHA_MAX_MOD = 0.5f;
	readonly float ALPHA_AC      = 1f;
	// Use this for initialization
	void Start () {
		myRdr = this.GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {

		// The indicators are capped at half this sprite's own alpha, so they fade along with it: a
		// parent alpha of 0.8 gives an alphaMax of 0.4.
		alphaMax = ALPHA_MAX_MOD * myRdr.color.a;

		if (!is2P) {

			if(CharacterManager.InputLeft()){
				Utility.Approach (ref alphaLeft, alphaMax, ALPHA_AC);
			}else{
				Utility.Approach (ref alphaLeft, 0, ALPHA_AC);
			}

			if(CharacterManager.InputRight()){
				Utility.Approach (ref alphaRight, alphaMax, ALPHA_AC);
			}else{
				Utility.Approach (ref alphaRight, 0, ALPHA_AC);		
			}
		} else {
			
			if(CharacterManager.twoPlayerMod){

				if(CharacterManager.InputLeft2P()){
					Utility.Approach (ref alphaLeft, alphaMax, ALPHA_AC);
				}else{
					Utility.Approach (ref alphaLeft, 0, ALPHA_AC);
				}
				
				if(CharacterManager.InputRight2P()){
					Utility.Approach (ref alphaRight, alphaMax, ALPHA_AC);
				}else{
					Utility.Approach (ref alphaRight, 0, ALPHA_AC);		
				}
				
			}else{
				// This is the frame-to-frame change in x speed. Going from 2 to 1.5 gives a =
				// -0.5, which drives the left sprite toward alphaMax and the right one toward 0.
				// No change drives both toward 0.
				float a = CharacterManager.xSpeed[1] - bXsp;

				if(a < 0 ){
					Utility.Approach (ref alphaLeft, alphaMax, ALPHA_AC);
				}else{
					Utility.Approach (ref alphaLeft, 0, ALPHA_AC);
				}
				
				if(a > 0 ){
					Utility.Approach (ref alphaRight, alphaMax, ALPHA_AC);
				}else{
					Utility.Approach (ref alphaRight, 0, ALPHA_AC);		
				}
			}
		}

		rightRdr.color = new Color (myRdr.color.r, myRdr.color.g, myRdr.color.b, alphaRight);
		leftRdr.color = new Color (myRdr.color.r, myRdr.color.g, myRdr.color.b, alphaLeft);

		// This is stored last so that the next frame's delta compares against this frame's value.
		bXsp = CharacterManager.xSpeed [1];
	}
}
