using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one ending energy streak that stays idle until the level-6 stage reaches DEATH. Then, in
/// state A, it orbits a centre at A while its radius grows. In state B the centre glides to B, and
/// in ABSORB it spirals into B. Position is a unit direction from angles a and b scaled by the
/// radius and added to that centre. Alpha pulses until the radius reaches zero, then fades while
/// the Death coroutine destroys the object.
/// </summary>
public class EndingEnergyFlow : MonoBehaviour {
	enum STATE { A, B, ABSORB }
	Vector3 offSetDir;
	float offSetRadiusOrigin;
	float offSetRadius;
	float offSetRadiusMax;


	Transform myTr;
	Transform aTr;
	Transform bTr;

	STATE myState = STATE.A;

	float toBdelay;
	float followBLerpSpeed = 2;
	float followALerpSpeed;
	float centerPosAtoBratio = 1; //A:1 B:0
	float alpha = 1;
	float a;
	float b;

	float rSpeed;
	float rSpeed2;
	float rSpeedMod = 1;
	float rSpeedMod_MAX = 3;
	

	Vector3 followCenterPos;
	ParticleSystem myPar;

	void Start () {
		myTr = transform;
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		myPar = GetComponent<ParticleSystem> ();
		myTr.localScale *= Random.Range (0.8f, 1.2f);
		headRdr = myTr.GetComponentInChildren<SpriteRenderer> ();

		offSetRadius = Random.Range (0f, 5f);
		offSetRadiusOrigin = offSetRadius;
		offSetRadiusMax = Random.Range (offSetRadius, 25);
		rSpeed = Random.Range (-1f, 1f);
		rSpeed2 = Random.Range (-1f, 1f);

		a = Random.Range (0, Mathf.PI * 2);
		b = Random.Range (0, Mathf.PI * 2);

		followALerpSpeed = Random.Range (3f, 5f);

		toBdelay = Random.Range (3f, 10f);

		absorbDelay = Random.Range (0f, 3f);


		shrinkSpeedMax = Random.Range (5, 12);

		Color c = CharacterManager.colorSetDefault [0];
		GetComponent<ParticleSystem> ().GetComponent<Renderer> ().material.SetColor ("_TintColor", c);
		myTr.GetComponent<TrailRenderer> ().materials [0].SetColor ("_TintColor", c);
		
	}

	bool isActivated = false;
	float shrinkSp;
	float shrinkSpeedMax;
	float absorbDelay;
	SpriteRenderer headRdr;

	void LateUpdate(){
		if (!isActivated) {
			if(CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH){
				isActivated = true;
				// Activation happens once; from the next frame ActivatedUpdate places the object
				// every frame.
				myTr.position = aTr.position;
				GetComponent<ParticleSystem>().enableEmission = true;
				headRdr.enabled = true;
			}
		}
		else {
			ActivatedUpdate();
		}
	}

	bool isDead = false;

	void ActivatedUpdate(){
		// Spherical unit vector: a is the polar angle from z, b the azimuth around it.
		offSetDir = new Vector3 (Mathf.Sin (a) * Mathf.Cos (b), Mathf.Sin (a) * Mathf.Sin (b), Mathf.Cos (a));
		followCenterPos = Vector3.Lerp (bTr.position, aTr.position, centerPosAtoBratio);
		switch (myState) {
		case STATE.A:
			if(CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH)
			{
				Rotate();
				if(offSetRadius < offSetRadiusMax)
				{
					// Grows 10 units per second and may overshoot the max by one frame's step.
					offSetRadius += 10 * Time.deltaTime;
				}
				
				if(toBdelay > 0)
				{
					toBdelay -= Time.deltaTime;
				}else{
					myState = STATE.B;
				}
			}
			break;
		case STATE.B:
			
			Rotate();
			if(centerPosAtoBratio > 0)
			{
				// The centre moves slowest near A and B and fastest midway: ratio change is 0.1
				// per second at 1 or 0 and 0.6 at 0.5.
				centerPosAtoBratio -= Time.deltaTime * (0.1f + (0.5f - (Mathf.Abs(centerPosAtoBratio - 0.5f))));
			}else{
				// Clamping puts the centre exactly on B before absorption starts.
				centerPosAtoBratio = 0;
				myState = STATE.ABSORB;
			}
			break;
		case STATE.ABSORB:
			Rotate();
			// The spin multiplier and shrink speed both ease upward, so the spiral tightens faster
			// and faster.
			Utility.Approach(ref rSpeedMod, rSpeedMod_MAX, 1);
			if(offSetRadius > 0)
			{
				Utility.Approach(ref shrinkSp, shrinkSpeedMax, 1);
				offSetRadius -= Time.deltaTime * shrinkSp;
			}
			else
				if(!isDead)
				{
					offSetRadius = 0;
					isDead = true;
					StartCoroutine("Death");
				}
			break;
		}

		if (isDead) {
			if (alpha > 0){
				alpha -= 3 * Time.deltaTime;
			}
		}else
			alpha = CharacterManager.controlBrightnessMod * 0.5f + 0.8f + 0.5f * Mathf.Sin (Time.time * 10 + offSetRadiusOrigin);

		Utility.SetAlpha (ref headRdr, alpha);
		Utility.SetAlpha (ref myPar, alpha);
		
		Follow ();
	}

	/// <summary>
	/// Stops emission, shortens the trail time to zero frame by frame, waits in one-second steps
	/// until no particles remain, then waits 5 more seconds and destroys the object.
	/// </summary>
	IEnumerator Death(){
		GetComponent<ParticleSystem> ().enableEmission = false;

		while (myTr.GetComponent<TrailRenderer>().time > 0) {
			myTr.GetComponent<TrailRenderer>().time -= Time.deltaTime;
			yield return null;
		}

		while (GetComponent<ParticleSystem> ().particleCount > 0) {
			yield return new WaitForSeconds(1);
		}
		yield return new WaitForSeconds(5);
		Destroy (gameObject);
	}

	/// <summary>
	/// Turn rate scales with 1.2 minus radius over max radius, times rSpeedMod; at half the max
	/// radius each angle turns at 0.7 times its random rate, so tighter orbits spin faster.
	/// </summary>
	void Rotate(){
		b += Time.deltaTime * rSpeed * (1 - (offSetRadius / offSetRadiusMax) + 0.2f) * rSpeedMod;
		a += Time.deltaTime * rSpeed2 * (1 - (offSetRadius / offSetRadiusMax) + 0.2f) * rSpeedMod;
	}
	
	
	void Follow(){

		myTr.position = followCenterPos + offSetDir * offSetRadius;
	}
}
