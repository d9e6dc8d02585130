/*
 * Arrow hint for one side, built on ControlUI, whose sprite and position hooks do nothing; only
 * hint visibility is decided here.
 */
using UnityEngine;

public class iOSArrowIndependent : ControlUI {
	[SerializeField] bool isLeft;

public override void SetSprite(){}
public override void SetUIPos(){}

public override void ShowHintManager(){
		// Hidden while the character is off the ground, once its side was pushed, or for player
		// two outside two-player mode. toAlphaSetRatio resets only when showHint flips, so each
		// switch restarts its fade once.
		if (CharacterManager.reachGround == false || (isLeft == true && pushedLeft == true) || (isLeft == false && pushedRight == true) || (isPlayer2 == true && CharacterManager.twoPlayerMod == false)) {
			if (showHint == true) {
				showHint = false;
				toAlphaSetRatio = 0;
			}
		} else {
			if (showHint == false) {
				showHint = true;
				toAlphaSetRatio = 0;
			}
		}
}






}
