/*
 * Answers static touch queries for the virtual joystick. In two-player mode, player one is the
 * first touch on the right half of the screen and player two the first on the left. Otherwise
 * player one is simply the first touch. A swipe is a horizontal offset of more than MIN_OFF_SET
 * pixels from that player's pivot. Update passes each player's pivot, pivot flag and touch to
 * TwoPlayerModeUpdate every frame, player two only in two-player mode.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class VirtualJoystickInput : MonoBehaviour {
	const float MIN_OFF_SET = 5;
	const float MAX_OFF_SET = 15;
	
	/// <summary>
	/// Static, so every instance and the static swipe queries share one pivot per player.
	/// </summary>
	static Vector2 pivot1P;
	static Vector2 pivot2P;
	bool setPivot1P = false;
	bool setPivot2P = false;
	
	static Camera myCam;
	void Start () {
		myCam = Camera.main;
	}
	static bool isTouching{
		get{ 
			if (Input.touchCount == 0)
				return false;
			else
				return true;
		}
	}

	/// <summary>
	/// (-1, -1) means no touch. With pixelWidth 1024, player one needs x above 512 and player two
	/// below it; a touch at exactly 512 belongs to neither.
	/// </summary>
	static Vector2 touchingPos1P {
		get{ 
			if (CharacterManager.twoPlayerMod == true) {
				if (Input.touchCount > 0) {
					for (int i = 0; i < Input.touchCount; i++) {
						if (Input.GetTouch (i).position.x > myCam.pixelWidth / 2f)
							return Input.GetTouch (i).position;
					}
				}
				return new Vector2 (-1, -1);
			} else {
				if (Input.touchCount > 0){
					return Input.GetTouch (0).position;
				} else
					return new Vector2 (-1, -1);
			}
		}
	}
	static Vector2 touchingPos2P {
		get{
			if (CharacterManager.twoPlayerMod == true) {
				if (Input.touchCount > 0) {
					for (int i = 0; i < Input.touchCount; i++) {
						if (Input.GetTouch (i).position.x < myCam.pixelWidth / 2f) {
							return Input.GetTouch (i).position;
						}		
					}	
				}	
			}
			return new Vector2 (-1, -1);
		}
	}


	static bool isTouching1P{
		get{ 
			if (touchingPos1P != new Vector2 (-1, -1)) {
				return true;
			} else
				return false;
		}
	}
	static bool isTouching2P{
		get{ 
			if (touchingPos2P != new Vector2 (-1, -1)) {
				return true;
			} else {
				return false;
			}
		}
	}
	float alpha;
	Image myImg;
	Canvas myCanvas;
	float EularY = 0;
	void Update () {
		TwoPlayerModeUpdate (ref pivot1P, ref setPivot1P, isTouching1P, touchingPos1P);
		if (CharacterManager.twoPlayerMod == true)
			TwoPlayerModeUpdate (ref pivot2P, ref setPivot2P, isTouching2P, touchingPos2P);
	}

	public static bool SwipeLeft(){
		if (isTouching1P == true) {
			// Example: pivot at 300 and touch at 294 gives true, since 294 is below 295.
			if (touchingPos1P.x < pivot1P.x - MIN_OFF_SET) {
				return true;
			}
		}
		return false;
	}

	public static bool SwipeRight(){
		if (isTouching1P == true) {
			if (touchingPos1P.x > pivot1P.x + MIN_OFF_SET) {
				return true;
			}
		}
		return false;
	}

	public static bool SwipeLeft2P(){
		if (isTouching2P == true) {
			if (touchingPos2P.x < pivot2P.x - MIN_OFF_SET) {
				return true;
			}
		}
		return false;
	}

	public static bool SwipeRight2P(){
		if (isTouching2P == true) {
			if (touchingPos2P.x > pivot2P.x + MIN_OFF_SET) {
				return true;
			}
		}
		return false;
	}
}
