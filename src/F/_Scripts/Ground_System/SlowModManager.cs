/*
 * Holds two global speed modifiers that triggers can set one frame at a time. The setters record a
 * target and mark it as changed. LateUpdate runs after all Update calls and resets any target not
 * set this frame back to 1. It then moves the current values toward the targets and clears the
 * marks, so a trigger must call a setter every frame to keep its effect.
 */
using UnityEngine;

public class SlowModManager : MonoBehaviour {
	public static float acMod;
	public static float upSpMod;

	public static float acModSet = 1f;
	public static float upSpModSet = 1f;

	static bool acSlowModChanged;
	static bool upSpeedSlowModChanged;
	// Use this for initialization
	void Start () {
		acMod = 1f;
		upSpMod = 1f;
		acModSet = 1f;
		upSpModSet = 1f;

		acSlowModChanged = false;
		upSpeedSlowModChanged = false;
	}

	void LateUpdate () {
		if (!acSlowModChanged) {
			acModSet = 1f;
				}
		if (!upSpeedSlowModChanged) {
			upSpModSet = 1f;
				}

		// acMod and upSpMod are the values other scripts read, and they follow the targets through
		// Approach.
		Utility.Approach (ref acMod, acModSet, 5f);
		Utility.Approach (ref upSpMod, upSpModSet, 5f);

		acSlowModChanged = false;
		upSpeedSlowModChanged = false;
	}

	public static void SetAcMod(float value){ //this method will be used by SlowModTrigger on ground
		acModSet = value;
		acSlowModChanged = true;
	}

	public static void SetUpSpMod(float value){
		upSpModSet = value;
		upSpeedSlowModChanged = true;
	}
}
