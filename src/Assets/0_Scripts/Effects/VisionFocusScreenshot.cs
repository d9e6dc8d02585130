/*
 * Sets a sprite's colour and alpha straight from the game stage each frame with no easing, mostly
 * black at stage-specific opacities.
 */
using UnityEngine;

public class VisionFocusScreenshot : MonoBehaviour {
	
	SpriteRenderer myRdr;
	float alpha;
	Color myColor;
	
	// Use this for initialization
	void Start () {
		myRdr = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		switch (CharacterManager.gameStage) {
		case CharacterManager.STAGE.PRE:
		case CharacterManager.STAGE.ATTEMPT:
		case CharacterManager.STAGE.I:
		case CharacterManager.STAGE.II:
			alpha = 0.5f;
			myColor = Color.black;
			break;
		case CharacterManager.STAGE.III:
			alpha = 0.1f;
			myColor = Color.black;
			break;
		case CharacterManager.STAGE.IV:
			alpha = 0.1f;
			myColor = Color.black;
			break;
		case CharacterManager.STAGE.V:
			// Stage V zeroes alpha but keeps the previous colour, which makes the sprite invisible
			// anyway.
			alpha = 0;
			break;
		case CharacterManager.STAGE.VI:
			alpha = 0.3f;
			myColor = Color.black;
			break;
		case CharacterManager.STAGE.END:
			if (CharacterManager.endState >= CharacterManager.EndState.STRAIGHTUP) {
				alpha = 0.1f;
			} else {
				alpha = 0;
			}
			myColor = Color.black;
			break;
		}
		// A stage not listed keeps the alpha and colour from the last stage that was.
		myColor.a = alpha;
		myRdr.color = myColor;
	}
}
