using UnityEngine;

public partial class VirtualJoystickInput {

	//the pivot is set where a touch starts, then follows the touch to stay within MAX_OFF_SET of it
	void TwoPlayerModeUpdate (ref Vector2 pivot, ref bool setPivot, bool isTouching, Vector2 touchPos) {
		if (!isTouching) {
			setPivot = false;
			return;
		}
		if (!setPivot) {
			setPivot = true;
			pivot = touchPos;
		}
		Vector2 offset = touchPos - pivot;
		if (offset.magnitude > MAX_OFF_SET) {
			pivot = touchPos - offset.normalized * MAX_OFF_SET;
		}
	}
}
