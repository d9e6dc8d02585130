/*
 * Simpler two-transform control: aTr is steered with the arrow keys within a band around bTr's
 * speed, bTr is pushed away from aTr, and bTr rises while the two are within upDist on x. aTr's z
 * is pinned to bTr's z plus a slow bob. ControlA runs before AI, so it clamps against bTr's speed
 * from the previous frame.
 */
using UnityEngine;

public class CharControl : MonoBehaviour {
	public Transform aTr;
	public Transform bTr;
	
	private KeyCode leftKey = KeyCode.LeftArrow;
	private KeyCode rightKey = KeyCode.RightArrow;
	
	
	private float bSpeedMax = 20.0f; 
	private float aSpeedDifMax = 35.0f; 
	
	private float aAc = 10.0f;
	private float aDe = 30.0f;
	private float bAc = 120.0f;
	private float bDe = 240.0f;
	private float bForce = 0.0f;
	private float maxForce = 10.0f;
		
	
	private float upDist = 5.0f; 
	private float upSpeedMax = 10.0f;
	private float upAc = 15.0f;
	private float upSpeed = 0.0f;
	private float jumpSpeed = 5.0f;

	private float xDiff;
	
	private float aSpeed = 0.0f;
	private float bSpeed = 0.0f;
	
	private float distMax = 100.0f;

	void Start () {
		// bTr starts falling at full speed.
		upSpeed = -upSpeedMax;
	}
	
	void Update () {
		xDiff = aTr.position.x - bTr.position.x;
		
		ControlA();
		Fly();
		AI();
	}
	
	private void AI() {
		// Example: at xDiff = 4, the force is -1/16 = -0.0625, which becomes -15 with bDe when bTr
		// moves toward aTr and is then clamped to -10, or -7.5 with bAc.
		bForce = -1.0f/(xDiff*Mathf.Abs(xDiff));
		
		if ( xDiff * bSpeed > 0) {
			bForce *= bDe;
		}
		else {
			bForce *= bAc;
		}
		
		
		bForce = LimitValue (bForce, -maxForce, maxForce);
		bSpeed += bForce * Time.deltaTime;
		 
		bSpeed = LimitValue(bSpeed, -bSpeedMax, bSpeedMax);
		
		bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
	}
	
	private void Fly() {
		if(Mathf.Abs(xDiff) < upDist) {
			upSpeed += upAc * Time.deltaTime;
		}
		else {
			upSpeed -= upAc * Time.deltaTime;
		}
		
		upSpeed = LimitValue(upSpeed, -upSpeedMax, upSpeedMax);
		
		// Falling below z = 0 snaps bTr back to 0 and bounces it up at jumpSpeed.
		if(bTr.position.z < 0) {
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0);
			upSpeed = jumpSpeed;
		}
		
		bTr.Translate(Vector3.forward * upSpeed * Time.deltaTime);

		// aTr copies bTr's z, plus a 0.5-amplitude sine bob with a period of about 6.3 seconds.
		aTr.position = new Vector3(aTr.position.x, aTr.position.y, bTr.position.z +  0.5f  * Mathf.Sin(1.0f * Time.time));
	}
	
	private void ControlA() {
		
		if (Input.GetKey(leftKey)) {
			if(xDiff > 0) aSpeed -= aDe * Time.deltaTime;
			else aSpeed -= aAc * Time.deltaTime;
		}
		else if (Input.GetKey(rightKey)){
			if(xDiff < 0) aSpeed += aDe * Time.deltaTime;
			else aSpeed += aAc * Time.deltaTime;
		}
		
		// The allowance for widening the gap is 35 at zero gap, 17.5 at a gap of 50 and zero at
		// 100.
		float aDifLerp = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff)/distMax;
		
		if(xDiff > 0) aSpeed = LimitValue(aSpeed ,bSpeed - aSpeedDifMax, bSpeed + aDifLerp);
		else aSpeed = LimitValue(aSpeed, bSpeed - aDifLerp, bSpeed + aSpeedDifMax);
		
		aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
	}
	
	private float LimitValue(float val, float min, float max) {
		if(min > max) {
			float temp = min;
			min = max;
			max = temp;
		}
		
		if(val > max) {
			val = max;
		}
		else if(val < min) {
			val = min;
		}
		
		return val;
		
	}
	
}
