using UnityEngine;

public class RedCloudChangeToWhite : MonoBehaviour {
	bool changed;

	void Start () {
	
	}
	
	void Update () {
		// Sets the particle start color to white once, on the first frame the end state leaves
		// NONE.
		if (!changed && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.NONE) {
			changed = true;
			GetComponent<ParticleSystem> ().startColor = new Color (1, 1, 1);
		}
	}
}
