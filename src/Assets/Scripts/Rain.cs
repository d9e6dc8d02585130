/*
 * Once startRainning is set, emits at startRate for rainTime seconds, then stops. The timer is
 * never reset, so setting the flag again only zeroes emission.
 */
using UnityEngine;

public class Rain : MonoBehaviour {
	public bool startRainning;
	float rainTimer;
	float rainTime = 1f;
	float startRate = 200f;

	// Use this for initialization
	void Start () {
		rainTimer = rainTime;
		startRainning = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (startRainning) {
			if (rainTimer > 0f) {
				rainTimer -= Time.deltaTime;
				GetComponent <ParticleSystem> ().emissionRate = startRate;
			} else {
				startRainning = false;
				GetComponent <ParticleSystem> ().emissionRate = 0f;
			}
		}
	}
}
