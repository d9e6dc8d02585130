/*
 * Shows its child objects only while the player mode and iOS control scheme match its serialized
 * values and the game is not paused. isEnable caches the current state, so SetActive runs only on
 * a change.
 */
using UnityEngine;

public class iOS_ControlAutoDisable : MonoBehaviour {
[SerializeField] bool twoplayerMode;
[SerializeField] CharacterManager.iOS_CONTROL_SCHEME iOScontrolScheme;
[SerializeField] GameObject[] myChildren;
	bool isEnable = true;

void Update(){
		if (CharacterManager.twoPlayerMod != twoplayerMode || CharacterManager.iOSControlScheme != iOScontrolScheme || GameController.isPause == true) {
			if(isEnable == true){
				isEnable = false;
				for(int i = 0; i < myChildren.Length; i++)
					myChildren[i].SetActive(false);
			}
		} else if (isEnable == false) {
			isEnable = true;
			for(int i = 0; i < myChildren.Length; i++)
				myChildren[i].SetActive(true);
		}
	}
}
