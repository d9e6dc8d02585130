/*
 * Moves a pair of transforms each frame: aTr is steered with the arrow keys and bTr is moved by
 * code sideways (x) and upward (z) relative to it, with particle and tint effects on both. Update
 * records the x/z gap and 3D distance, then runs horizontal input, vertical movement, bTr's
 * horizontal movement, brightness, hit handling, snow handling, quit/restart input and the ending
 * sequence, in that order. Several steps read speeds and flags that earlier steps wrote in the
 * same frame, and the flags set in EndGameManager take effect on the next frame. The public static
 * flags can be set from outside this class to start a hit, snow or the ending; the methods that
 * read the one-shot flags clear them. currentSnowMod scales speed limits and trail emission while
 * snow is active.
 */
using UnityEngine;

public class CharControl_Nov22Copy : MonoBehaviour {
	public Transform aTr;
	public Transform bTr;
	
	private KeyCode leftKey = KeyCode.LeftArrow;
	private KeyCode rightKey = KeyCode.RightArrow;
	
	//Speed Lerp
	public static readonly float distMax_h = 80;
	private float distMax_v = 1;
	/// <summary>
	/// Largest amount aSpeed may differ from bSpeed when aTr closes the gap; the allowance for
	/// widening the gap shrinks with distance (see HorizontalControl).
	/// </summary>
	private float aSpeedDifMax = 20.0f; 
	
	/// <summary>
	/// Current cap on bTr's horizontal speed; it starts at the normal value and is lerped toward
	/// bSpeedMax_End during RISING.
	/// </summary>
	private float bSpeedMax;
	private float bSpeedMax_Norm = 20.0f;
	private float bSpeedMax_End;
	
	//Hor
	private float aSpeed = 0.0f;
	private float bSpeed = 0.0f;
	
	private float aAc = 10.0f;
	private float aDe = 30.0f;
	private float bAc;
	/// <summary>
	/// Multipliers on the inverse-square push in NPCHorizontalMovement: bDeMod applies while bTr
	/// moves toward aTr, bAcMod otherwise, and bAcMax clamps the result.
	/// </summary>
	private float bAcMod = 120.0f;
	private float bDeMod = 240.0f;
	private float bAcMax = 10.0f;
	
	
	//Ver
	private float upDist = 5.0f; 
	
	private float aUpAc = 10.0f;
	private float bUpAc = 15.0f;
	
	private float aUpSpeed;
	private float bUpSpeed = 0.0f;

	private float aUpSpeedDifMax = 1.0f; 
	private float bUpSpeedMax_Norm = 10.0f;
	private float bUpSpeedMax_End = 30.0f;
	private float bUpSpeedMax;
	
	
	//Distance
	private float xDiff;
	private float zDiff;
	private float dist;
	
	private float upSpeedHitMin = 5.0f;
	private float jumpSpeed = 5.0f;
	
	public static bool isHit = false;
	public static bool hittingInitial = false;
	
	//Sphere Particle System
	private  Transform[] SphereTr=new Transform[2];
	private  ParticleSystem[] SphereParSys=new ParticleSystem[2];
	
	private  Renderer[] CircleRenderer=new Renderer[2];
	
	//Sphere Sparkle
	private  ParticleSystem[] SphereSpark=new ParticleSystem[2];
	
	//Short Trail
	private  ParticleSystem[] ShortTrail=new ParticleSystem[2];
	
	//Trail
	private  ParticleSystem[] Trail=new ParticleSystem[2];
	/// <summary>
	/// Fixed indices into the paired arrays: slot 0 holds aTr's effects and slot 1 holds bTr's.
	/// </summary>
	private readonly int a = 0;
	private readonly int b = 1;
	
	//Sphere Particle System
	private float sphereEmissionMax = 1500;
	private float sphereEmissionMin = 300;
	
	//Hit 
	private float[] TrailEmissionRate=new float[2];
	private float[] ShortTrailEmissionRate=new float[2];
	private float hitEmissionRateMod = 0.5f;
	
	//Time
	private float hitTimer;
	private float hitTime = 3.0f;
	
	/// <summary>
	/// Ending sequence. FALL runs its timer into BLACKOUT, BLACKOUT runs into ONGROUND, ONGROUND
	/// switches to RISING once the two are within upDist on x, and NONE means normal play.
	/// </summary>
	public enum EndState {NONE,FALL, BLACKOUT, ONGROUND, RISING};

	public static EndState myEndState;

	//End stage
	private float endFallingTimer = 15.0f;
	private float endBlackoutTimer = 5.0f;
	private float endFallingHeight = 30.0f;
	private float endFallingDistance = 50.0f;
	private float endbSpeedMaxLerpRate = 1.0f;
	public static bool hittingForcedEnd = false;
	
	//Snow Cloud Brightness
	private float brightnessHitMod = 1.0f;
	private float brightnessHitModSet = 0.1f;
	private readonly float brightnessHitModLerpSpeed = 1.0f;
	private float brightnessSnowMod = 1.0f;
	private readonly float brightnessSnowModSet = 0.5f;
	private readonly float brightnessSnowModLerpRate = 1.0f;
	private float snowCheckTimer = 0.0f;
	private readonly float colorValue = 0.5f;
	
	//Snow Effect
	public static bool snowEffectInitial = false;
	private float currentSnowMod = 1.0f;
	private readonly float snowModSet = 0.3f;
	private readonly float snowModLerpRate = 1.0f;
	private bool inSnow = false;
	private float snowCheckTime = 0.5f;
	
	float windAcMax = 15.0f;
	
	private float endSpeedModSet = 0.3f;
	private float endSpeedMod = 1.0f;
	private float endSpeedModLerpRate = 1.0f;
	
	
	
	
	/// <summary>
	/// Static fields keep their values when the level is reloaded with R, so they are reset here.
	/// Both vertical speeds start at -bUpSpeedMax, so both transforms begin by falling at full
	/// speed. The child lookups by name assume that each transform has Sphere, Sphere_spark,
	/// ShortTrail and Circle children.
	/// </summary>
	void Start () {
		
		myEndState = EndState.NONE;
		
		bUpSpeedMax = bUpSpeedMax_Norm;
		bSpeedMax = bSpeedMax_Norm;
		
		isHit = false;
		hittingInitial = false;
		hittingForcedEnd = false;
		snowEffectInitial = false;

		aUpSpeed = -bUpSpeedMax;
		bUpSpeed = -bUpSpeedMax;
		
		SphereTr[a]= aTr.Find("Sphere");
		SphereParSys[a]=SphereTr[a].GetComponent<ParticleSystem>();
		
		SphereTr[b]= bTr.Find("Sphere");
		SphereParSys[b]=SphereTr[b].GetComponent<ParticleSystem>();
		
		SphereSpark[a]=aTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		SphereSpark[b]=bTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		
		ShortTrail[a]=aTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		ShortTrail[b]=bTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		
		CircleRenderer[a]=aTr.Find("Circle").GetComponent<Renderer>();
		CircleRenderer[b]=bTr.Find("Circle").GetComponent<Renderer>();
				
		Trail[a]=aTr.GetComponent<ParticleSystem>();
		Trail[b]=bTr.GetComponent<ParticleSystem>();
		
		// The starting emission rates are cached as baselines, so hit and snow changes can scale
		// them and HitByCloud can restore them.
		ShortTrailEmissionRate[a] = ShortTrail[a].emissionRate;
		ShortTrailEmissionRate[b] = ShortTrail[b].emissionRate;
		
		TrailEmissionRate[a]=Trail[a].emissionRate;
		TrailEmissionRate[b]=Trail[b].emissionRate;
		
		
		
	}
	
	
	void Update () {
		xDiff = aTr.position.x - bTr.position.x;
		zDiff = aTr.position.z - bTr.position.z;
		dist = Vector3.Distance(aTr.position, bTr.position);
		
		HorizontalControl();
		VerticalMovement();
		NPCHorizontalMovement();
		SphereBrightness();
		HitByCloud();
		SnowEffectManager();

		QuitAndRestart();
		EndGameManager();
		
		
	}
	
	private void EndGameManager()
	{
		if (myEndState == EndState.FALL) {
			hittingInitial = true;
			// hittingInitial is raised every frame during FALL, which makes HitByCloud re-arm the
			// hit and restart hitTimer, so the hit lasts through the fall.
			endFallingTimer -= Time.deltaTime;
			if(endFallingTimer <= 0 ) {
				myEndState = EndState.BLACKOUT;
				FadeEffect.FadeOut(2.0f, 0f);
			}
		}
		else if(myEndState == EndState.BLACKOUT) {
			endBlackoutTimer -= Time.deltaTime;
			
			if(endBlackoutTimer <= 0) {
				myEndState = EndState.ONGROUND;
				FadeEffect.FadeIn(2.0f, 0.0f);
				
				hittingInitial = true;
				
				
				// Removing the checkpoint floor stops the below-checkpoint condition in
				// VerticalMovement from lifting bTr after the reset.
				FloatingCheckPoint.minZPos = Mathf.NegativeInfinity;
				
				// Puts bTr at z = 30 and aTr 50 units to its right at the same z, then centres the
				// camera between them on x and stops both. ONGROUND waits until the player closes
				// that gap to below upDist.
				bTr.position = new Vector3(bTr.position.x, 0, endFallingHeight);
	            aTr.position = new Vector3(bTr.position.x + endFallingDistance, 0, endFallingHeight);
	            
	            Camera.main.GetComponent<Camera>().transform.position = new Vector3((aTr.position.x + bTr.position.x)/2, Camera.main.GetComponent<Camera>().transform.position.y, endFallingHeight);
	            
	            bSpeed = 0;
	            aSpeed = 0;
				
	            
	            
			}
		}
		else if(myEndState == EndState.ONGROUND) {
			if (Mathf.Abs(xDiff) < upDist) {
				hittingForcedEnd = true;
				myEndState = EndState.RISING;
			}
		}
		else if (myEndState == EndState.RISING) {
			 // bUpSpeedMax grows by 1 per second until it reaches bUpSpeedMax_End, so the climb
			 // speeds up gradually. From 10 to 30 this takes about 20 seconds.
			 if( bUpSpeedMax < bUpSpeedMax_End) {
				bUpSpeedMax += 1f * Time.deltaTime;
			}
			bSpeedMax = Mathf.Lerp(bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate * Time.deltaTime);
			if (isHit) {
				hittingForcedEnd = true;
			}
		}
	}
	
	private void  QuitAndRestart()
	{
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
		else if(Input.GetKey(KeyCode.R)) {
			// Reloads the active scene; Start then resets the static state.
			Application.LoadLevel(Application.loadedLevel);
		}
		
	}
	
	private void HitByCloud()
	{
		// A hit request is ignored during RISING. The flag is consumed here, bTr's climb is capped
		// at upSpeedHitMin, and bTr's trails drop to half rate times the snow factor. aTr's trails
		// are halved only once an ending state is active.
		if(hittingInitial && myEndState != EndState.RISING) {
			hittingInitial = false;
			isHit = true;
			hitTimer = hitTime;
			
			if(bUpSpeed > upSpeedHitMin) {
				bUpSpeed = upSpeedHitMin;
			}
			
			if (myEndState != EndState.NONE) {
				Trail[a].emissionRate = TrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
				ShortTrail[a].emissionRate=ShortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
			}
			else {
				Trail[a].emissionRate = TrailEmissionRate[a] * currentSnowMod;
				ShortTrail[a].emissionRate=ShortTrailEmissionRate[a] * currentSnowMod;
			}
			
			Trail[b].emissionRate=TrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
			
			ShortTrail[b].emissionRate=ShortTrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
		}
		if(isHit) {
			// A hit ends once its 3 s timer has run out and the two are within upDist on x, or at
			// once if hittingForcedEnd is set. Until then the timer keeps counting down, even
			// below zero.
			if ((hitTimer <= 0 && Mathf.Abs(xDiff) < upDist) || hittingForcedEnd == true) {
				hitTimer = 0;
				isHit = false;
				
				//balloon a
				Trail[a].emissionRate=TrailEmissionRate[a];
				//balloon b
				Trail[b].emissionRate=TrailEmissionRate[b];
					
				ShortTrail[a].emissionRate=ShortTrailEmissionRate[a];
				ShortTrail[b].emissionRate=ShortTrailEmissionRate[b];

			}
			else {
				hitTimer -= Time.deltaTime;
			}
		}
			
		// hittingForcedEnd is cleared every frame, so it only counts on the first HitByCloud call
		// that sees it.
		hittingForcedEnd = false;
			
	}
	
	private void SnowEffectManager() {
		// Each snow trigger restarts a 0.5 s window, so repeated triggers keep inSnow true.
		// currentSnowMod eases toward 0.3 inside the window and back toward 1 outside it.
		if (snowEffectInitial == true) {
			snowEffectInitial = false;
			
			inSnow = true;
			snowCheckTimer = snowCheckTime;
			
		}
		
		if (inSnow) {
			if(snowCheckTimer <= 0 ) {
				inSnow = false;
				snowCheckTimer = 0;
			}
			else 
				snowCheckTimer -= Time.deltaTime;
			
			currentSnowMod = Mathf.Lerp(currentSnowMod, snowModSet, snowModLerpRate * Time.deltaTime);

		}
		else {
			currentSnowMod = Mathf.Lerp(currentSnowMod, 1f , snowModLerpRate * Time.deltaTime);
		}
		
	}
	
	private void SphereBrightness()
	{
		// Alpha falls with distance (1 at 0, 0.5 at 100). It is multiplied by a pulse between 0.5
		// and 1.1, then clamped to 0.1–1. For example, at distance 100 with sin = 1 it is 0.5 ×
		// 1.1 = 0.55.
		float alpha = 1 - dist * 0.005f;
		
		alpha *= 0.8f + 0.3f * Mathf.Sin(Time.time * 5);
		
		alpha = LimitValue(alpha , 0.1f, 1);
		
		if(isHit) {
			brightnessHitMod= Mathf.Lerp (brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed * Time.deltaTime);
		}
		else {
			brightnessHitMod= Mathf.Lerp (brightnessHitMod, 1f, brightnessHitModLerpSpeed * Time.deltaTime);
		}
		
		if (inSnow) {
			brightnessSnowMod = Mathf.Lerp (brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate * Time.deltaTime);
		}
		else {
			brightnessSnowMod= Mathf.Lerp (brightnessSnowMod, 1f, brightnessSnowModLerpRate * Time.deltaTime);
		}
		
		Color brightness = new Color(colorValue, colorValue, colorValue, alpha * brightnessSnowMod * brightnessHitMod);
		Color brightnessA = new Color(colorValue, colorValue, colorValue, alpha * brightnessSnowMod);
		
		// Before the ending, aTr's circle, sparks and short trail get only the snow dimming; bTr's
		// always get both the hit and the snow dimming.
		if (myEndState == EndState.NONE) {
			CircleRenderer[a].material.SetColor("_TintColor", brightnessA);
		}
		else {
			CircleRenderer[a].material.SetColor("_TintColor", brightness);
		}
		
		CircleRenderer[b].material.SetColor("_TintColor", brightness);
		
		float alphaSpark = alpha * 0.5f;
		
		alphaSpark = LimitValue(alphaSpark, 0, 1);
		
		Color brightnessSpark = new Color(colorValue, colorValue, colorValue, alphaSpark * brightnessSnowMod * brightnessHitMod);
		Color brightnessSparkA = new Color(colorValue, colorValue, colorValue, alphaSpark * brightnessSnowMod);
		
		if (myEndState == EndState.NONE) {
			SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSparkA);
			ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSparkA);
		}
		else {
			SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSpark);
			ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSpark);
		}
		
		SphereSpark[b].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSpark);
		ShortTrail[b].GetComponent<Renderer>().material.SetColor("_TintColor", brightnessSpark);
	}

	 
	
	private void NPCHorizontalMovement()
	{
		if (myEndState == EndState.NONE) {
			// Inverse-square push: in NONE its sign drives bTr away from aTr, and in ONGROUND
			// toward it. In other states bAc keeps its last value before the multipliers. For
			// example, at xDiff = 5, bAc = -1/25 = -0.04, which becomes -9.6 with bDeMod or -4.8
			// with bAcMod. At xDiff = 2 the result is clamped to -10.
			bAc = -1.0f/(xDiff*Mathf.Abs(xDiff));
		}
		else if (myEndState == EndState.ONGROUND) {
			bAc = 1.0f/(xDiff*Mathf.Abs(xDiff));
		}
		if ( xDiff * bSpeed > 0) {
			bAc *= bDeMod;
		}
		else {
			bAc *= bAcMod;
		}
		bAc = LimitValue (bAc, -bAcMax, bAcMax);
		bSpeed += bAc * Time.deltaTime;
		
		// Speed allowed away from aTr shrinks linearly to zero at a gap of 72. For example, at a
		// gap of 36, bSpeedLerp = 10, so with xDiff > 0 bSpeed is kept in [-10, 20] before the
		// snow factor. Past 72 the bound changes sign and LimitValue's swap forces movement back
		// toward aTr.
		float bSpeedLerp = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff)/(0.9f*distMax_h);
		
		if(xDiff > 0) {
			bSpeed = LimitValue(bSpeed ,-bSpeedLerp * currentSnowMod, bSpeedMax * currentSnowMod);
		}
		else {
			bSpeed = LimitValue(bSpeed, -bSpeedMax * currentSnowMod, bSpeedLerp * currentSnowMod);
			
		}
		 
		bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
	}
	
	private void HorizontalControl() {
		
		// During FALL and BLACKOUT, endSpeedMod eases toward 0.3, which reduces both the player's
		// acceleration and the clamp around bSpeed.
		if (myEndState == EndState.FALL || myEndState == EndState.BLACKOUT) {
			endSpeedMod = Mathf.Lerp(endSpeedMod, endSpeedModSet, endSpeedModLerpRate * Time.deltaTime);
		}
		else {
			endSpeedMod = Mathf.Lerp(endSpeedMod, 1f, endSpeedModLerpRate * Time.deltaTime);
		}
		if (Input.GetKey(leftKey)) {
			// Pressing toward bTr uses aDe (30) and pressing away uses aAc (10), so closing the
			// gap is faster. Left is checked first and wins if both keys are held.
			if(xDiff > 0) aSpeed -= aDe * Time.deltaTime * endSpeedMod;
			else aSpeed -= aAc * Time.deltaTime * endSpeedMod;
		}
		else if (Input.GetKey(rightKey)){
			if(xDiff < 0) aSpeed += aDe * Time.deltaTime * endSpeedMod;
			else aSpeed += aAc * Time.deltaTime * endSpeedMod;
		}
		
		// Example: at a gap of 40, aDifLerp = 10, so with xDiff > 0 aSpeed stays within [bSpeed -
		// 20, bSpeed + 10] before the modifiers; beyond a gap of 80 aSpeed is pushed back toward
		// bTr.
		float aDifLerp = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff)/distMax_h;
		
		if(xDiff > 0) {
			aSpeed = LimitValue(aSpeed , bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + aDifLerp * endSpeedMod * currentSnowMod);
		}
		else {
			
			aSpeed = LimitValue(aSpeed, bSpeed - aDifLerp * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod);
		}
		
		aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
	}
	
	
	private void VerticalMovement() {
		
		
		// bTr climbs while aTr is within upDist on x and no hit is active, while bTr is below the
		// checkpoint floor, or during RISING; otherwise it sinks.
		if ( (Mathf.Abs(xDiff) < upDist && isHit == false) || (bTr.position.z < FloatingCheckPoint.minZPos || myEndState == EndState.RISING)) {
			bUpSpeed += bUpAc * Time.deltaTime;
		}
		else {
			bUpSpeed -= bUpAc * Time.deltaTime;
		}
		
		bUpSpeed = LimitValue(bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod);
		
		// Hitting z = 0 snaps the transform back to 0 and sets an upward jumpSpeed of 5, making it
		// bounce. aTr gets the same treatment below.
		if(bTr.position.z < 0) {
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0);
			bUpSpeed = jumpSpeed;
		}
		
		bTr.Translate(Vector3.forward * bUpSpeed * Time.deltaTime);
		
		
		
		// Up only works while aTr is near bTr on x or below it. Up and Down both act three times
		// as fast when moving toward bTr's height. With no key held, aTr drifts toward bTr's
		// height when close, and sinks otherwise.
		if (Input.GetKey(KeyCode.UpArrow) && (Mathf.Abs(xDiff) < upDist || aTr.position.z < bTr.position.z)) {
			if(zDiff > 0) {
				aUpSpeed += aUpAc * Time.deltaTime;
			}
			else {
				aUpSpeed += 3.0f * aUpAc * Time.deltaTime;
			}
		}
		else if (Input.GetKey(KeyCode.DownArrow)){
			if(zDiff < 0) {
				aUpSpeed -= aUpAc * Time.deltaTime;
			}
			else {
				aUpSpeed -= 3.0f * aUpAc * Time.deltaTime;
			}
		}
		else {
			if (Mathf.Abs(xDiff) < upDist) {
				if (aTr.position.z < bTr.position.z ) {
					aUpSpeed += aUpAc * Time.deltaTime;
				}
				else {
					aUpSpeed -= aUpAc * Time.deltaTime;
				}
			}
			else {
				aUpSpeed -= aUpAc * Time.deltaTime;				
			}
		}
		
		
		// Because distMax_v is 1, aUpSpeedLerp is 1 at equal height, 0.5 at a z gap of 0.5, and
		// negative beyond 1. This keeps aUpSpeed within about 1 of bUpSpeed and pulls aTr back
		// toward bTr's height.
		float aUpSpeedLerp = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs(zDiff)/distMax_v;
		
		
		if(zDiff > 0) {
			aUpSpeed = LimitValue(aUpSpeed , bUpSpeed - aUpSpeedDifMax, bUpSpeed + aUpSpeedLerp * currentSnowMod);
		}
		else {
			aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedLerp, bUpSpeed + aUpSpeedDifMax * currentSnowMod);
		}
		
		if(aTr.position.z < 0) {
			aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0);
			aUpSpeed = jumpSpeed;
		}
		
		aTr.Translate(Vector3.forward * aUpSpeed * Time.deltaTime);
		
		
	}
	
	/// <summary>
	/// Clamps val into the range between min and max, swapping them first if they are reversed. For
	/// example, LimitValue(5, 3, 1) clamps to [1, 3] and returns 3.
	/// </summary>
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
