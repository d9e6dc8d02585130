/*
 * While locked, the gate stops either character from getting within 5 units of it on z by taking
 * away flight and flashing the camera. Once unlocked, it turns off each child branch's particles,
 * starts their Rain and flashes once.
 */
using UnityEngine;

public class LevelGating : MonoBehaviour {
	Transform myTr;
	bool death;

	public Transform char1;
	public Transform char2;
	public Transform lightenningTr;
	public bool levelUnlocked;

	float boundary = 5f;
	float rechargeTimer;
	float rechargeTime = 3f;
	float lighteningTimer;
	float lighteningTime = 0.02f;

	// Use this for initialization
	void Start () {
		myTr = transform;
		// Converts the 5-unit offset into a world z; a gate at z = 50 gives a boundary of 45.
		boundary = myTr.position.z - boundary;
	}
	
	// Update is called once per frame
	void Update () {

		if (! levelUnlocked) {
			if (char1.position.z > boundary || char2.position.z > boundary) {
				rechargeTimer = rechargeTime;
				// The canFly check makes the flash and the 3-second fall timer happen once per
				// approach rather than every frame.
				if (CharMove.canFly) {
					CharMove.canFly = false;
					CharMove.fallingTimer = rechargeTime;
					CameraFlash.instance.Flash();
				}
			}
		}else if (death == false) {
			foreach(Transform branch in myTr){
				branch.GetComponent<ParticleSystem>().enableEmission = false;
				branch.Find ("Rain").GetComponent<Rain>().startRainning = true;
			}
			CameraFlash.instance.Flash();
			death = true;
		}
	}
}
