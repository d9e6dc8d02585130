/*
 * Moves two linked objects: aTr by the arrow keys, and bTr on its own, drifting away from aTr
 * along x under an inverse-square push and rising along z while they are close. Update measures
 * the gaps once before moving either object, so every step reads start-of-frame values. aTr's
 * speeds are clamped to a window around bTr's speeds that narrows as the gap grows. Spark and
 * sphere effects show speed and closeness.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharControl_upanddown : MonoBehaviour {

	public Transform aTr;
	public Transform bTr;
	KeyCode leftKey = KeyCode.LeftArrow;
	KeyCode rightKey = KeyCode.RightArrow;
	float bSpeedMax = 20F;
	float aSpeed, bSpeed;
	float aSpeedDifMax = 35F;
	float aAc = 10F, aDe = 30F, bAcMod = 120F, bDeMod = 240F, bAcMax = 10F;
	float bAc;
	float upDist = 10F;
	float aUpSpeed, bUpSpeed;
	float aUpSpeedDifMax = 15F;
	float bUpSpeedMax = 10F;
	float aUpAc = 10F, bUpAc = 15F;
	float jumpSpeed = 5F;
	float distMax_h = 100, distMax_v = 25F;
	float xDiff, zDiff, dist;
	Transform aSparkTr, bSparkTr;
	ParticleSystem aSparkParSys, bSparkParSys;
	Transform[] SphereTr = new Transform[2];
	ParticleSystem[] SphereParSys = new ParticleSystem[2];
	/// <summary>
	/// Indices into the sphere arrays, a for aTr's sphere and b for bTr's.
	/// </summary>
	readonly int a = 0, b = 1;
	float sphereEmissionMax = 1500F;
	float sphereEmissionMin = 300F;

	// Use this for initialization
	void Start () {
		// Both objects start at the lowest vertical speed, so they first fall toward the z = 0
		// floor.
		aUpSpeed = bUpSpeed = -bUpSpeedMax;
		//Spark EFfect
		aSparkTr = aTr.Find("Spark");
		aSparkParSys = aSparkTr.GetComponent<ParticleSystem>();
		bSparkTr = bTr.Find("Spark");
		bSparkParSys = bSparkTr.GetComponent<ParticleSystem>();
		//SphereEffect
		SphereTr[a] = aTr.Find("Sphere");
		SphereParSys[a] = SphereTr[a].GetComponent<ParticleSystem>();
		SphereTr[b] = bTr.Find("Sphere");
		SphereParSys[b] = SphereTr[b].GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		xDiff = aTr.position.x - bTr.position.x;
		zDiff = aTr.position.z - bTr.position.z;
		dist = Vector3.Distance(aTr.position, bTr.position);
		HorizontalControl();
		VerticalMovement();
		NPCHorizontalMovement();
		SparkEffect();
		SphereBrightness();
	}

	void SphereBrightness(){
		// The glow fades with distance and pulses: at dist 10 with the sine at 1 it is 0.7, while
		// at dist 30 it reaches the 0.1 floor.
		float Scaler = 1F - dist * 0.03F; //Distanceベースのスケール
		Scaler *= 0.7F + 0.3F*Mathf.Sin(Time.time*5F);
		Scaler = LimitValue (Scaler, 0.1F, 1F);

		SphereParSys [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", new Color (0.5F, 0.5F, 0.5F, Scaler));
		SphereParSys [b].GetComponent<Renderer> ().material.SetColor ("_TintColor", new Color (0.5F, 0.5F, 0.5F, Scaler));
	}

	void SparkEffect(){
		aSparkTr.rotation = Quaternion.LookRotation (new Vector3 (aSpeed, aTr.position.y, aUpSpeed));
		// The sparks leave faster as the object moves faster, with horizontal and vertical speeds
		// combined.
		aSparkParSys.startSpeed = Mathf.Sqrt (aSpeed * aSpeed + aUpSpeed * aUpSpeed);
		bSparkTr.rotation = Quaternion.LookRotation (new Vector3 (bSpeed, bTr.position.y, bUpSpeed));
		bSparkParSys.startSpeed = Mathf.Sqrt (bSpeed * bSpeed + bUpSpeed * bUpSpeed);

	}

	void NPCHorizontalMovement(){
		// With xDiff = 2 and bSpeed positive, -0.25 becomes -60 and is clamped to -10, pushing bTr
		// away from aTr; with xDiff = -4 and bSpeed 0 the result is +7.5.
		bAc = -1F / (xDiff * Mathf.Abs(xDiff)); //力は距離の2乗に反比例
		if (xDiff * bSpeed > 0F) {
			bAc *= bDeMod;	//xDiffとspeedの符号が一緒なら減速
		} else {
			bAc *= bAcMod;	//xDiffとspeedの符号が違うなら加速
		}

		bAc = LimitValue (bAc, -bAcMax, bAcMax); //bAcの正負で加減速が変化する。
		bSpeed += bAc * Time.deltaTime;
		bSpeed = LimitValue (bSpeed, -bSpeedMax, bSpeedMax);
		bTr.Translate (Vector3.right * bSpeed * Time.deltaTime);
	}

	void VerticalMovement(){
		// bTr climbs while it is within upDist of aTr and sinks otherwise.
		if (dist < upDist) {
			bUpSpeed += bUpAc * Time.deltaTime;
		} else {
			bUpSpeed -= bUpAc * Time.deltaTime;
		}

		bUpSpeed = LimitValue (bUpSpeed, -bUpSpeedMax, bUpSpeedMax);
		// z below 0 acts as a floor: the object is put back on it and bounces up at jumpSpeed.
		if (bTr.position.z < 0F) {
			bTr.position = new Vector3 (bTr.position.x, bTr.position.y, 0F);
			bUpSpeed = jumpSpeed;
		}
		bTr.Translate (Vector3.forward * bUpSpeed * Time.deltaTime);

		// aTr may rise only when close to bTr or below it, and the tripled rates apply when it
		// moves toward bTr's height.
		if (Input.GetKey(KeyCode.UpArrow) && (dist < upDist || aTr.position.z < bTr.position.z)) //aの位置自分のz座標 < bの座標
		{
			if(zDiff>0F){
				aUpSpeed += aUpAc * Time.deltaTime;
			}else{
				aUpSpeed += 3F*aUpAc * Time.deltaTime;
			}
		}else if (Input.GetKey(KeyCode.DownArrow))
		{
			if(zDiff<0F){
				aUpSpeed -= aUpAc * Time.deltaTime;
			}else{
				aUpSpeed -= 3F*aUpAc * Time.deltaTime;
			}

		}else {
			if(dist<upDist){
				if(aTr.position.z < bTr.position.z && aUpSpeed < bUpSpeedMax){
					aUpSpeed += aUpAc * Time.deltaTime;
				}else{
					aUpSpeed -= aUpAc * Time.deltaTime;
				}
			}else{

				aUpSpeed -= aUpAc * Time.deltaTime;
			} 
		}

		// With zDiff = 10 this gives 15 - 6 = 9, so aTr may rise at most 9 faster than bTr while
		// above it. Beyond 25 apart the value turns negative and pulls aTr back.
		float aUpSpeedDifRatio = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs (zDiff) / distMax_v;
		if (zDiff > 0F) {
			aUpSpeed = LimitValue (aUpSpeed, bUpSpeed - aUpSpeedDifMax , bUpSpeed + aUpSpeedDifRatio);
		}else{
			aUpSpeed = LimitValue (aUpSpeed, bUpSpeed - aUpSpeedDifRatio, bUpSpeed + aUpSpeedDifMax);
		}

		if (aTr.position.z < 0F) {
			aTr.position = new Vector3 (aTr.position.x, aTr.position.y, 0F);
			aUpSpeed = jumpSpeed;
		}
		aTr.Translate (Vector3.forward * aUpSpeed * Time.deltaTime);
	
	}

	void HorizontalControl(){

		if (Input.GetKey(leftKey))
		{
			if(xDiff > 0F){
				aSpeed -= aDe * Time.deltaTime;
			}else{
				aSpeed -= aAc * Time.deltaTime;
			}
		}else if (Input.GetKey(rightKey))
		{
			if(xDiff < 0F){
				aSpeed += aDe * Time.deltaTime;
			}else{
				aSpeed += aAc * Time.deltaTime;
			}

		}	
	
		// The same window applies over distMax_h: at xDiff = 50, aTr may run at most 17.5 faster
		// than bTr away from it.
		float aSpeedDifRatio = aSpeedDifMax - aSpeedDifMax * Mathf.Abs (xDiff) / distMax_h;
		if (xDiff > 0F) {
			aSpeed = LimitValue (aSpeed, bSpeed - aSpeedDifMax , bSpeed + aSpeedDifRatio);
		}else{
			aSpeed = LimitValue (aSpeed, bSpeed - aSpeedDifRatio, bSpeed + aSpeedDifMax);
		}

		aTr.Translate (Vector3.right * aSpeed * Time.deltaTime);
	
	}

	float LimitValue(float val, float min, float max){
		// Swapping reversed bounds keeps the clamp valid when a window ratio goes far negative.
		if (min > max) {
			float oldMin = min;
			min = max;
			max = oldMin;
		}

		if (val > max) {
			val = max;
		}else if(val < min){
			val = min;
		}
		return val;
	}
}
