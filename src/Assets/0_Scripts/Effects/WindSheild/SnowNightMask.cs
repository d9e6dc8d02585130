/*
 * Fades a sprite to 0.4 alpha during stage V until the blizzard ends and out otherwise, enabling
 * its renderer only while alpha is above zero.
 */
using UnityEngine;

public class SnowNightMask : MonoBehaviour {
	SpriteRenderer myRdr;
	float alpha;
	Color myColor;
	bool activated;
	
	void Start () {
		myRdr = GetComponent<SpriteRenderer> ();
		myColor = myRdr.color;
		myRdr.enabled = false;
	}
	
	void Update () {
		if (CharacterManager.gameStage == CharacterManager.STAGE.V && !SnowLevelManager.SnowBlizzardFinished) {
			Utility.Approach (ref alpha, 0.4f, 0.1f);
		} else {
			Utility.Approach (ref alpha, 0, 0.1f);
		}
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
