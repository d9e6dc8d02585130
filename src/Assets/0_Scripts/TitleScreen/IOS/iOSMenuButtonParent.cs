/*
 * Holds the images, lock image, button and ENABLE/DISABLE/LOCKED state as protected members for
 * menu buttons that derive from it.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSMenuButtonParent : MonoBehaviour {
	protected enum STATE{ENABLE, DISABLE, LOCKED}
	[SerializeField] protected Image[] myImgs;
	[SerializeField] protected Image lockIMG;
	protected Button myButton;
	[SerializeField] protected STATE  myState;


	void Start(){

	}
	void Update(){
	}

	void StateManager(){
		switch(myState){
		case STATE.ENABLE:
			break;
		case STATE.DISABLE:
			break;
		case STATE.LOCKED:
			break;
		}
	}
}
