/*
 * Holds emission off until Level3Finished.isFinished, then after delay seconds turns it on and
 * disables itself.
 */
using UnityEngine;

public class Lv3FinishedParticleEmit : MonoBehaviour {

	public float delay;
	ParticleSystem myPar;
	
	void Start () {
		myPar = GetComponent<ParticleSystem>();
		myPar.enableEmission = false;
	}
	
	void Update () {
		if (Level3Finished.isFinished) {
			if (delay > 0) {
				delay -= Time.deltaTime;
			} else {
				myPar.enableEmission = true;
				enabled = false;
			}
		}
	}
}
