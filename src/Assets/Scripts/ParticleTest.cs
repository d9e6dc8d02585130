using UnityEngine;

public class ParticleTest : MonoBehaviour {
	ParticleSystem myPar;

	float _sp = 1f;
	bool paused;
	// Use this for initialization
	void Start () {
		myPar = GetComponent <ParticleSystem> ();
	}
	
	// Update is called once per frame
	void Update () {
		// P toggles a pause that eases playback speed down to 0 or back up to 3.
		if (Input.GetKeyDown (KeyCode.P)) {
			if (paused) {
				paused = false;
			} else {
				paused = true;
			}
		}

		if (paused) {
			Utility.Approach (ref _sp, 0f, 10f);
		} else {
			Utility.Approach (ref _sp, 3f, 10f);
		}

		myPar.playbackSpeed = _sp;
	}
}
