/*
 * Sets snowEffectInitial while a Player-tagged collider stays inside, unless the end state is
 * RISING.
 */
using UnityEngine;

public class SnowyCloudSlowDown : MonoBehaviour {

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTriggerStay (Collider col) {
		if (col.tag == "Player" && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.RISING) {
			CharControl_upanddown2.snowEffectInitial = true;
		}
	}
}
