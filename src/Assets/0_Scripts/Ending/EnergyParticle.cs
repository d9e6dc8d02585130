/*
 * Pooled particle that homes in on targetTr, speeding up and turning harder over time, then stops
 * emitting near the target and disables itself once its particles are gone or 5 seconds pass.
 */
using UnityEngine;
using System.Collections;

public class EnergyParticle : PoolObject {

	Transform myTr;
	public Transform targetTr;

	readonly float SPEED_SET = 15;
	readonly float AC = 10;

	float speed;
	float rLerpSpeed;
	readonly float R_LERP_SPEED_SET = 30;
	readonly float R_LERP_SPEED_AC = 150;
	readonly float DISAPPEAR_RANGE = 1f;
	readonly float DISAPPEAR_TIME = 5f;
	bool isDisappearing;
	float disappearTimer;

	TrailRenderer trailRdr;

	float trailTime;

	ParticleSystem myPar;

	public float speedRatio = 1;

	void Awake(){
		myPar = GetComponent<ParticleSystem> ();
		trailRdr = GetComponent<TrailRenderer>();
		trailTime =  trailRdr.time;
		myTr = transform;
	}

	void Start () {
		speed = SPEED_SET;
		isDisappearing = false;
		speed *= Random.Range (0.5f, 1.5f);
		disappearTimer = DISAPPEAR_TIME;
		rLerpSpeed = R_LERP_SPEED_SET;
		GetComponent<ParticleSystem> ().enableEmission = true;
	}
	
	void Update () {
		if (targetTr != null && !isDisappearing) {
			float dist = Vector3.Distance (myTr.position, targetTr.position);
			speed += AC * Time.deltaTime;
			rLerpSpeed += R_LERP_SPEED_AC * Time.deltaTime;

			// The reach test includes this frame's step, so it stops short instead of passing
			// through the target.
			if (dist < DISAPPEAR_RANGE + speed * speedRatio * Time.deltaTime) {
				isDisappearing = true;
				myPar.enableEmission = false;
			} else {
				myTr.Translate (Vector3.forward * Time.deltaTime * speed * speedRatio);

				// Dividing by distance makes the turn sharper as the target gets closer.
				myTr.rotation = Quaternion.Lerp (myTr.rotation, Quaternion.LookRotation (targetTr.position - myTr.position), Time.deltaTime * speedRatio * rLerpSpeed / dist);
			}
		}

		if (isDisappearing) {
			if (disappearTimer <= 0 || myPar.particleCount == 0) {
				DisableSelf ();
			}
			disappearTimer -= Time.deltaTime;

		}
	}

	/// <summary>
	/// Reuse reruns Start to reset speed and timers, and sets the trail time to -1 for one frame
	/// before trailTimeReset restores the length read in Awake.
	/// </summary>
	public override void OnObjectReuse ()
	{
		Start ();
		trailRdr.time = -1;
		StartCoroutine (trailTimeReset ());
	}

	IEnumerator trailTimeReset(){
		yield return null;
		trailRdr.time = trailTime;
	}
}
