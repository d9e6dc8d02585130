/*
 * Counts random flash hits while the player stays in its trigger, and after three hits sets the
 * CharControl_upanddown2 end state to FALL.
 */
using UnityEngine;

public class Nubula : MonoBehaviour {
	int hitTimes;
	int threholdHitTimes = 3;
	float flashRate = 0.3f;

	bool hitOver;

	float highestLine;
	public Transform bTr;

	void Start () {
		// The child SafeNet's z is the height limit; while bTr is above it, hittingInitial is set
		// every frame.
		highestLine = transform.Find ("SafeNet").position.z;
	}

	void Update () {
		if (hitTimes >= threholdHitTimes && !hitOver) {
			hitOver = true;
			CharControl_upanddown2.myEndState = CharControl_upanddown2.EndState.FALL;
		}

		if (!hitOver) {
			if (bTr.position.z > highestLine) {
				CharControl_upanddown2.hittingInitial = true;
			}
		}
	}

	void OnTriggerStay (Collider col) {
		if (col.tag == "Player" && !hitOver) {
			// The chance per stay call is 0.3 times deltaTime, roughly 0.3 flashes per second of
			// contact.
			if(Random.value < flashRate * Time.deltaTime){
				CharControl_upanddown2.hittingInitial = true;
				CameraFlash.instance.Flash();
				if (!CharControl_upanddown2.isHit) {
					hitTimes++;
				}
			}
		}
	}
}
