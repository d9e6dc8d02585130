using UnityEngine;

/// <summary>
/// Drives the player star (aTr) and the NPC (bTr) along x and z each frame, plus brightness, hit,
/// snow and end-game state. Index a is the star and b the NPC in every two-element array.
/// </summary>
public class CharControl_tutorial : MonoBehaviour {

	//managers
	public static bool isHit; //searching end point
	public static bool hittingInitial; //get hit with point
	public Transform aTr; //star
	public Transform bTr; //NPC
	float bSpeedMax; //max speed of NPC
	float bSpeedMax_End; //max speed of NPC
	float aSpeed; //star speed
	float bSpeed; //NPC speed
	float bAc; //NPC acceleration
	float windAc; //wind acceleration between two stars
	float danceDelayTimer; //if two stars pass each other then will start moving together
	float danceAc;
	float aUpSpeed; //star vertical speed
	float bUpSpeed; //NPC vertical speed
	float bUpSpeedMax; //NPC vertical max speed
	float distMax_h_actual; //max horizontal distance (dynamically decided)
	float xDiff; //horizontal distance
	float zDiff; //vertical distance
	float dist; //distance
	
	//private state control
	private readonly int a = 0; //1st star
	private readonly int b = 1; //2nd star
	public static EndState myEndState; //has special moves when end game
	public static bool isSearching; //not searching yet
	private bool learnedDancing; //is learned dancing
	
	//timer / hit
	private float hitTimer;
	public static bool hittingForcedEnd;

	//snow
	public static bool snowEffectInitial;
	private bool inSnow;
	private float currentSnowMod = 1f;
	private readonly float snowModSet = 0.3f;
	private readonly float snowModLerpRate = 1f;

	//parameters
	private KeyCode leftKey = KeyCode.LeftArrow;
	private KeyCode rightKey = KeyCode.RightArrow;
	private float snowCheckTimer;
	private float controlReleasedTimer;
	private bool isGoingRight;
	public Transform endPointTr;
	
	//star horizontal movement related - numbers
	private float aSpeedDifMax = 30f;
	private float bSpeedMax_Norm = 20f;
	private float aAc = 20f;
	private float aDe = 40f;
	private float endAttractiveAc = 12f; //orbiting
	private float bAcMod = 120f;
	private float bDeMod = 240f;
	private float bAcMax = 15f;
	private readonly float windAcMax = 10f;
	private readonly float windAcMod = 3f;
	private readonly float danceDelay = 1f;
	private readonly float danceAcMax = 10f;
	private readonly float danceAcMod = 0.5f;
	public static readonly float distMax_h = 80f; //preset value
	private float upDist = 10f;

	//star vertical movement related - numbers
	private float aUpSpeedDifMax = 1f;
	private float bUpSpeedMax_Norm = 10f;
	private float bUpSpeedMax_End = 30f;
	private float aUpAc = 10f;
	private float bUpAc = 15f;
	private float upSpeedHitMin = 5f; //smaller bUpSpeed then Hit
	private float jumpSpeed = 5f;
	private float distMax_v = 2f;
	
	
	//sphere-related
	private Transform[] SphereTr = new Transform[2];//2 spheres
	private ParticleSystem[] SphereParSys = new ParticleSystem[2];
	private Renderer[] CircleRenderer = new Renderer[2];
	private ParticleSystem[] SphereSpark = new ParticleSystem[2];
	private ParticleSystem[] ShortTrail = new ParticleSystem[2];
	private ParticleSystem[] Trail = new ParticleSystem[2]; 
	
	private float sphereEmissionMax = 1500f;
	private float sphereEmissionMin = 300f;
	private float[] TrailEmissionRate = new float[2];
	private float[] ShortTrailEmissionRate = new float[2];
	private float hitEmissionRateMod = 0.5f;
	
	private float heightStartDancing = 150f;
	
	//end game
	private float endFallingTimer = 15f; //time end falling
	private float endBlackoutTimer = 5f;
	private float endFallingHeight = 30f; //height which both start start end falling
	private float endFallingDistance = 50f; //distance between two stars when both start falling
	private float endbSpeedMaxLerpRate = 1f;
	private float hitTime = 3f; //time maintaining hit status
	private float snowCheckTime = 0.5f; //if still in snow zone, after this almost certainly still in snow zone

	//brightness modify while Hit
	private float brightnessHitMod = 1f;
	private float brightnessHitModSet = 0.1f;
	private readonly float brightnessHitModLerpSpeed = 1f;
	
	//brightness modify while Snow
	private float brightnessSnowMod = 1f;
	private readonly float brightnessSnowModSet = 0.5f;
	private readonly float brightnessSnowModLerpRate = 1f;
	
	//color fixed value to feed
	private readonly float colorValue = 0.5f;
	
	//brightness modify while control released
	private float controlBrightnessMod = 1f;
	private float controlBrigntnessModMin = 0.1f;
	private float controlBrightnessModLerpRate = 7.5f; //more then 1/controlReleasedTime * Mathf.Lerp.max
	private float controlReleasedTime = 0.1f; //time after control is released for second control brightness transition maintain
	
	//sphere changing circle at end
	private float endSpeedModSet = 0.3f;
	private float endSpeedMod = 1f;
	private float endSpeedModLerpRate = 1f;
	
	//star/NPC control parameters
	private float minSpeedDif = 2f; //when stars are close and their speed are close star get additional speed
	private float rangeShrinkingStartPoint = 1000f; //when star end moving, the horizontal distance slowly shrink, this point showing when the shrinking starts
	private float loseControlPoint = 300f; //when star stop responding to control
	private float rangeMergePoint = 100f; //horizontal distance shrink stops and bottom set to minimum
	private float mergeRange = 0.5f; //two stars purely taking turns to touch black hole without gravity power on
	
	/// <summary>
	/// EndGameManager moves FALL to BLACKOUT to ONGROUND to RISING. Nothing here returns the state
	/// to NONE, and the end timers are never refilled, so this runs once per component lifetime.
	/// </summary>
	public enum EndState{NONE,FALL,BLACKOUT,ONGROUND,RISING};
	
	private Vector3 cursorPosPrevious; //last touch position


	/// <summary>
	/// The static flags are reset here because static fields outlive the component. The child names
	/// passed to Find must exist, or the GetComponent calls throw.
	/// </summary>
	private void Start () {
		
		distMax_h_actual = distMax_h;
		isSearching = true;
		myEndState = EndState.NONE;
		
		//star/boss movement parameters
		bUpSpeedMax = bUpSpeedMax_Norm; //set to max
		bSpeedMax = bSpeedMax_Norm; //set to max
		
		//hit
		isHit = false;
		hittingInitial = false;
		hittingForcedEnd = false;
		
		//snow
		snowEffectInitial = false;
		
		//star vertical speed initial
		aUpSpeed = -bUpSpeedMax;
		bUpSpeed = -bUpSpeedMax; //start at the low speed start
		
		//get trail
		SphereTr[a] = aTr.Find("Sphere");
		SphereParSys[a] = SphereTr[a].GetComponent<ParticleSystem>();
		SphereTr[b] = bTr.Find("Sphere");
		SphereParSys[b] = SphereTr[b].GetComponent<ParticleSystem>();
		
		SphereSpark[a] = aTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		SphereSpark[b] = bTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		
		ShortTrail[a] = aTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		ShortTrail[b] = bTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		
		CircleRenderer[a] = aTr.Find("Circle").GetComponent<Renderer>();
		CircleRenderer[b] = bTr.Find("Circle").GetComponent<Renderer>();

		
		Trail[a] = aTr.GetComponent<ParticleSystem>();
		Trail[b] = bTr.GetComponent<ParticleSystem>();
		
		
		// Base emission rates are captured once so GetHit can scale from them and later restore
		// them exactly.
		ShortTrailEmissionRate[a] = ShortTrail[a].emissionRate;
		ShortTrailEmissionRate[b] = ShortTrail[b].emissionRate;
		
		TrailEmissionRate[a] = Trail[a].emissionRate;
		TrailEmissionRate[b] = Trail[b].emissionRate;
	}
	
	
	// Update is called once per frame
	private void Update () {
		
		// These values are sampled before anything moves, so every method this frame works from
		// the same pre-move positions.
		xDiff = aTr.position.x - bTr.position.x;
		zDiff = aTr.position.z - bTr.position.z;
		dist = Vector3.Distance (aTr.position, bTr.position);
		
		//horizontal movement
		HorizontalControl();
		VerticalMovement();
		

		// The NPC stays still until the star first comes within upDist horizontally. Only Start
		// sets isSearching back to true.
		if (!isSearching) {
			NPCHorizontalMovement();
		} else if (Mathf.Abs(xDiff) < upDist) {
			//set isSearching to false
			isSearching = false;
		}
		
		
		SphereBrightness();
		GetHit();
		SnowEffectManager();
		QuitAndRestart();
		EndGameManager();
	}
	
	private void EndGameManager(){
		
		//wait for end falling to start
		if (myEndState == EndState.FALL) {
			// This is set on every FALL frame, so GetHit re-arms the hit each frame and hitTimer
			// stays at hitTime until the state changes.
			hittingInitial = true; //zero speed in vertical movement
			endFallingTimer -= Time.deltaTime;
			if (endFallingTimer <= 0){
				myEndState = EndState.BLACKOUT;
				
				FadeEffect.FadeOut(2f,0f);
			}
		} else if (myEndState == EndState.BLACKOUT) {
			endBlackoutTimer -= Time.deltaTime;
			if(endBlackoutTimer <= 0){
				myEndState = EndState.ONGROUND;
				
				FadeEffect.FadeIn(2f,0f);
				
				// Both stars are placed endFallingDistance (50) apart at z = endFallingHeight, and
				// the camera x snaps to their midpoint. Both speeds are zeroed so no momentum
				// carries over.
				hittingInitial = true; //zero speed in vertical movement
				FloatingCheckPoint.minZPos = float.NegativeInfinity;
				bTr.position = new Vector3 (bTr.position.x, 0f, endFallingHeight);
				aTr.position = new Vector3 (bTr.position.x + endFallingDistance, 0f, endFallingHeight);
				Camera.main.transform.position = new Vector3 ((aTr.position.x + bTr.position.x)/2, Camera.main.transform.position.y, endFallingHeight);
				bSpeed = 0f;
				aSpeed = 0f;
			}
		} else if (myEndState == EndState.ONGROUND) {
			// hittingForcedEnd is set after GetHit has run this frame, so it takes effect in the
			// next frame's GetHit.
			if(Mathf.Abs(xDiff) < upDist){				
				hittingForcedEnd = true;
				
				myEndState = EndState.RISING;
			}
			
		} else if (myEndState == EndState.RISING) {
			// bUpSpeedMax climbs 1 per second, so going from 10 to 30 takes about 20 s.
			if (bUpSpeedMax < bUpSpeedMax_End) {
				bUpSpeedMax += 1f * Time.deltaTime;
			}
			bSpeedMax = Mathf.Lerp (bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate*Time.deltaTime);
			
			if(isHit){
				hittingForcedEnd = true;
			}
		}
	}
	
	private void QuitAndRestart(){
	}
	
	private void GetHit(){
		// A pending hittingInitial is not consumed during RISING.
		if (hittingInitial && myEndState != EndState.RISING) {
			hittingInitial = false;
			isHit = true;
			hitTimer = hitTime;

			// This only caps upward speed. A falling NPC keeps its downward speed.
			if (bUpSpeed > upSpeedHitMin){
				bUpSpeed = upSpeedHitMin; //set to almost zero speed
			}
			
			//set trail a little bit lighter
			//lighter still if end falling
			if (myEndState != EndState.NONE){
				// currentSnowMod is read only at hit start, so later snow changes do not reach
				// these rates until the hit ends and they are reset to base.
				Trail[a].emissionRate = TrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
			} else {
				Trail[a].emissionRate = TrailEmissionRate[a] * currentSnowMod;
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * currentSnowMod;
			}
			Trail[b].emissionRate = TrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
			ShortTrail[b].emissionRate = ShortTrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
		}

		if(isHit){
			// A hit ends only when the timer has run out and the stars are within upDist
			// horizontally, or when forced.
			if((hitTimer <= 0 && Mathf.Abs(xDiff) < upDist) || hittingForcedEnd){
				hitTimer = 0;

				isHit = false;
				//set trail back to normal
				Trail[a].emissionRate = TrailEmissionRate[a];
				Trail[b].emissionRate = TrailEmissionRate[b];
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a];
				ShortTrail[b].emissionRate = ShortTrailEmissionRate[b];
			}else{
				hitTimer -= Time.deltaTime;
			}
		}
		// The force flag lives at most one frame.
		hittingForcedEnd = false;
	}
	
	/// <summary>
	/// snowEffectInitial must be raised again within snowCheckTime (0.5 s) to keep inSnow true. The
	/// modifier then eases toward 0.3 and scales most speed limits.
	/// </summary>
	private void SnowEffectManager(){
		if (snowEffectInitial){
			snowEffectInitial = false;
			inSnow = true;
			snowCheckTimer = snowCheckTime;
		} 
		
		if (inSnow) {
			if(snowCheckTimer <= 0){
				inSnow = false;
				snowCheckTimer = 0;
			}else{
				snowCheckTimer -= Time.deltaTime;
			}
			// Lerp with rate*deltaTime gives a frame-rate dependent ease. Mathf.Lerp clamps t to 1
			// on long frames.
			currentSnowMod = Mathf.Lerp (currentSnowMod, snowModSet, snowModLerpRate*Time.deltaTime);
		} else {
			currentSnowMod = Mathf.Lerp (currentSnowMod, 1f, snowModLerpRate*Time.deltaTime);
		}
	}
	
	
	private void SphereBrightness(){
		
		//if control released, timer count down - imediate bright up and smooth down
		if(Input.GetKeyUp(leftKey) || Input.GetKeyUp(rightKey)
		  || Input.GetKeyUp (KeyCode.A) || Input.GetKeyUp (KeyCode.D)){
			// While this timer is above 0, a held key still takes the dimming branch. A quick
			// re-press stays dim until the 0.1 s pass.
			controlReleasedTimer = controlReleasedTime;
		} 
		if(controlReleasedTimer <= 0 && (Input.GetKey(leftKey) || Input.GetKey(rightKey)
		   || Input.GetKey (KeyCode.A) || Input.GetKey (KeyCode.D))) {
			//stay bright all the time control is maintained
			controlBrightnessMod = Mathf.Lerp (controlBrightnessMod, 1f, controlBrightnessModLerpRate*Time.deltaTime);
		} else{
			//get darker smoothly after control release timer count down
			controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate*Time.deltaTime);
			if (controlReleasedTimer > 0){
				controlReleasedTimer -= Time.deltaTime;
			}
			
			
		}
		
		
		//at 200 will be 0, max value is 1
		float alpha = (1f - dist*0.005f); //distance has great impact
		// Example: dist 100 gives 0.5, then the sine factor (0.4 to 1.0) gives 0.2 to 0.5. At dist
		// 200 or more the base is 0, and the clamp holds the result at 0.1.
		alpha *= 0.7f + 0.3f * Mathf.Sin (Time.time * 5); //sin add to distance
		alpha = LimitValue (alpha, 0.1f, 1f);

		//check if isHit
		if (isHit) {
			brightnessHitMod = Mathf.Lerp (brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed*Time.deltaTime);
		} else {
			brightnessHitMod = Mathf.Lerp (brightnessHitMod, 1f, brightnessHitModLerpSpeed*Time.deltaTime);
		}
		
		//check if inSnow
		if (inSnow) {
			brightnessSnowMod = Mathf.Lerp (brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate*Time.deltaTime);
		} else {
			brightnessSnowMod = Mathf.Lerp (brightnessSnowMod, 1f, brightnessSnowModLerpRate*Time.deltaTime);
		}

		
		//combine all the checkings thoguh the values
		Color starLightColor1 = new Color(colorValue, colorValue, colorValue, alpha*brightnessSnowMod*brightnessHitMod);
		Color starLightColor1_control = new Color(colorValue, colorValue, colorValue, alpha*brightnessSnowMod*controlBrightnessMod);

		// The star shows control brightness only before the end game, and hit brightness after it.
		// The NPC always uses hit brightness.
		if (myEndState == EndState.NONE) {
			CircleRenderer [a].material.SetColor ("_TintColor", starLightColor1_control);
			
		} else {
			CircleRenderer [a].material.SetColor ("_TintColor", starLightColor1);
		}
		CircleRenderer[b].material.SetColor("_TintColor",starLightColor1);
		
		//same thing for spark and short trail

		float lightIntensityForTrail = alpha * 0.5f;
		lightIntensityForTrail = LimitValue (lightIntensityForTrail, 0f, 1f);
		
		Color starLightColor2 = new Color(colorValue, colorValue, colorValue,lightIntensityForTrail*brightnessSnowMod*brightnessHitMod);
		Color starLightColor2_control = new Color(colorValue, colorValue, colorValue, lightIntensityForTrail*brightnessSnowMod*controlBrightnessMod);
		
		

		if (myEndState == EndState.NONE) {
			SphereSpark [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2_control);
			ShortTrail [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2_control);
		} else {
			SphereSpark [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2);
			ShortTrail [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2);
		}
		
		SphereSpark [b].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2);
		ShortTrail [b].GetComponent<Renderer> ().material.SetColor ("_TintColor", starLightColor2);
	}
	
	/// <summary>
	/// Only runs once isSearching is false. In states other than NONE and ONGROUND, bAc keeps last
	/// frame's value before the multiply and clamp below.
	/// </summary>
	private void NPCHorizontalMovement(){
		if (myEndState == EndState.NONE) {
			// Inverse square in xDiff. The NPC is pushed away from the star in NONE and pulled
			// toward it in ONGROUND. At xDiff 0 this is infinite, and the clamp below turns it
			// into ±bAcMax.
			bAc = -1f / (xDiff * Mathf.Abs (xDiff));
		} else if (myEndState == EndState.ONGROUND) { //both star and boss will be on ground
			bAc = 1f / (xDiff * Mathf.Abs (xDiff));
		}
		// When the NPC already moves toward the star, the opposing push is scaled by bDeMod (240),
		// twice bAcMod (120).
		if (xDiff * bSpeed > 0f) {
			bAc *= bDeMod;
		} else {
			bAc *= bAcMod;
		}
		//limit bAc
		bAc = LimitValue (bAc, -bAcMax, bAcMax);
		// Z and X below steer the NPC the way arrows and A/D steer the star, with the same
		// resistance rule.
		bSpeed += bAc * Time.deltaTime;

		//control input for character
		if (Input.GetKey (KeyCode.Z)) {
			isGoingRight = false; //trying to pull away current star
			if (xDiff < 0f) {
				//resistance
				bSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
			} else {
				bSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
			}
		} else if (Input.GetKey (KeyCode.X)) {
			isGoingRight = true;
			if (xDiff > 0f) {
				bSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
			} else {
				bSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
			}
		}

		if (myEndState == EndState.NONE) {
		//wind
			windAc = (aSpeed - bSpeed) / (xDiff * xDiff) * windAcMod;
			//limit wind strength so stars can't fly over each other
			windAc = LimitValue (windAc, -windAcMax, windAcMax);
			// Example: a relative speed of 10 at xDiff 2 gives 10/4*3 = 7.5. At xDiff 1 it would
			// be 30 and is clamped to 10.
			bSpeed += windAc * Time.deltaTime;
		}
		
		//YouCanDance - startY value + dance control
		if (!learnedDancing) { //not learned yet
			//if current height is higher then dancing height
			if (bTr.position.z > heightStartDancing) { //learn YouCanDance
				learnedDancing = true;
			}
		}

		//test code
		learnedDancing = true;

		if (learnedDancing && myEndState == EndState.NONE && !isHit) { //when idle and not hit
			// A positive product means |xDiff| is growing. The delay timer refills on every such
			// frame, so the pull-back phase lasts danceDelay (1 s) after separation stops.
			if ((aSpeed - bSpeed) * xDiff > 0f) { //enable dance and set delay timer
				//if passing by each other
				danceAc = (aSpeed - bSpeed) * Mathf.Abs (xDiff) * danceAcMod;
				danceDelayTimer = danceDelay; //reset the dance delay
			} else if (danceDelayTimer > 0f) { //continue dancing for a while
				danceDelayTimer -= Time.deltaTime;
				//pull together
				danceAc = -(aSpeed - bSpeed) * Mathf.Abs (xDiff) * danceAcMod;
				
			} else { //terminate dance
				danceAc = 0f;
			}
			danceAc = LimitValue (danceAc, -danceAcMax, danceAcMax);
			bSpeed += danceAc * Time.deltaTime;
		}
		
		
		//mostly copied from a-star logic - because seem to be working on a and b
		//get new value that changes with distance
		//whatever side star is at, NPC will be clamped by closer limit
		float localBSpeedMax = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff) / (distMax_h_actual*0.9f);
		if (xDiff > 0f) {
			bSpeed = LimitValue (bSpeed, -localBSpeedMax * currentSnowMod, bSpeedMax * currentSnowMod);
		} else {
			bSpeed = LimitValue (bSpeed, -bSpeedMax * currentSnowMod, localBSpeedMax * currentSnowMod);
		}
		
		//if rising then NPC horizontal follow star aTr
		if(myEndState != EndState.RISING) {
			// In RISING the NPC mirrors the star's horizontal speed instead of using bSpeed.
			bTr.Translate (Vector3.right * bSpeed * Time.deltaTime);
		}else{
			bTr.Translate (- Vector3.right * aSpeed * Time.deltaTime);
		}
		
	}
	
	private void HorizontalControl(){

		//end falling speed mod (fall back to edge)
		if(myEndState == EndState.FALL || myEndState == EndState.BLACKOUT){
			// In FALL and BLACKOUT, star input and its speed window shrink toward 30%.
			endSpeedMod = Mathf.Lerp (endSpeedMod, endSpeedModSet, endSpeedModLerpRate*Time.deltaTime);
		}else {
			endSpeedMod = Mathf.Lerp (endSpeedMod, 1f, endSpeedModLerpRate*Time.deltaTime);
		}
		

		//star control halted near arrive point - bTr.position.z > endPointTr.position.z - 300f
		//this is necessary to make star losing control at target near hole
		//otherwise star will keep on after hitting - unendurable playing experience
		if (myEndState != EndState.RISING || bTr.position.z <= endPointTr.position.z - loseControlPoint) {
			
			//horizontal movement control
			if (Input.GetKey(leftKey) || 
			    Input.GetKey(KeyCode.A) || (Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width / 2 - 1)) {
				// Only the first touch counts. The ±1 pixel margins leave a dead strip at screen
				// centre, and left wins when both keys are held.
				isGoingRight = false;
				
				//A star always behind B star in terms of speed
				if (xDiff > 0f) {
					//resistance
					aSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
				} else {
					// Pressing toward the NPC changes speed at aDe (40), twice the aAc (20) used
					// when pressing away.
					aSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
				}
			} else if (Input.GetKey(rightKey) || 
			           Input.GetKey(KeyCode.D) || (Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width / 2 + 1)) {
				isGoingRight = true;
				
				//B star falls behind whenever control released	
				if (xDiff < 0f) {
					aSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
				} else {
					aSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
				}
				
			}	
		}
		
		//star control lost - attracted by target
		if (myEndState == EndState.RISING){
			if(xDiff > 0f){ //A star goes left pulled towards target
				aSpeed -= endAttractiveAc * Time.deltaTime;
			} else { //A star goes right
				aSpeed += endAttractiveAc * Time.deltaTime;
			}
		}
		
		
		//push for great
		if (Mathf.Abs (xDiff) < upDist) { //which means inner orbit
			// This nudge in the last pressed direction ignores the snow and end modifiers.
			if (Mathf.Abs (aSpeed - bSpeed) < minSpeedDif) { //if speeds are close then add a little bit more to star
				
				if (isGoingRight) {
					aSpeed += aAc * Time.deltaTime;
				} else {
					aSpeed -= aAc * Time.deltaTime;
				}
			}
		}
		
		
		//decrease distMax_h to force two star dance
		if (myEndState == EndState.RISING) {
			if (bTr.position.z > endPointTr.position.z - rangeShrinkingStartPoint) {
				
				//merge two stars at end
				if (bTr.position.z > endPointTr.position.z - rangeMergePoint) {
					distMax_h_actual = mergeRange;
				} else {
					// Example: z = end - 550 gives 0.5 + 80 * 450/900 = 40.5. The range falls
					// linearly to mergeRange at end - 100.
					distMax_h_actual = mergeRange + distMax_h * (endPointTr.position.z - rangeMergePoint - bTr.position.z) / (rangeShrinkingStartPoint - rangeMergePoint);
				}
			}
		}
		
		//the farther distance the slower the star
		//dif of speed make higher acceleration
		//aSpeed limiter, reversed value to spdDist - distance so get smaller as distance gets closer
		float localASpeedMax = aSpeedDifMax - aSpeedDifMax * Mathf.Abs (xDiff) / distMax_h_actual;
		
		// This uses bSpeed from last frame, because the NPC moves after this method. Example:
		// |xDiff| 40 with range 80 gives a speed window of 30 - 15 = 15.
		if(xDiff > 0f){ //so could ensure aSpeed < bSpeed anytime
			aSpeed = LimitValue (aSpeed, bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + localASpeedMax * endSpeedMod * currentSnowMod); 
		} else {
			aSpeed = LimitValue (aSpeed, bSpeed - localASpeedMax * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod); 
		}
		aTr.Translate (Vector3.right * aSpeed * Time.deltaTime);

	}
	
	
	private void VerticalMovement(){
		// Crossing that z on the NPC triggers a hit every frame it stays beyond it.
		if (bTr.position.z > constellationCheckpoint.maxZPos){
			hittingInitial = true;
		}
		
		bUpSpeed = LimitValue (bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod);
		// The floor at z = 0 bounces with jumpSpeed. The bounce speed is set after the clamp, so
		// it goes unclamped for that frame.
		if (bTr.position.z < 0f) {
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0f);
			bUpSpeed = jumpSpeed;
		}
		bTr.Translate (Vector3.forward * bUpSpeed * Time.deltaTime);

		//control input for star
		//up only when at the height of NPC and going down when star move horizontally 
		if (Input.GetKey(KeyCode.UpArrow) && (Mathf.Abs(xDiff) < upDist || aTr.position.z < bTr.position.z)) {
			if (zDiff > 0f) {
				aUpSpeed += aUpAc * Time.deltaTime;
			} else {
				aUpSpeed += 3f * aUpAc * Time.deltaTime;
			}
		} else if (Input.GetKey(KeyCode.DownArrow)) {
			if (zDiff < 0f) {
				aUpSpeed -= aUpAc * Time.deltaTime;
			} else {
				aUpSpeed -= 3f * aUpAc * Time.deltaTime;
			}
		} else {
			// With no input, the star settles toward the NPC's height when close, and otherwise
			// sinks.
			if (Mathf.Abs(xDiff) < upDist) {
				if (aTr.position.z < bTr.position.z) {
					aUpSpeed += aUpAc * Time.deltaTime;
				} else {
					aUpSpeed -= aUpAc * Time.deltaTime;
				}
			} else {
					aUpSpeed -= aUpAc * Time.deltaTime; //falling back
			}
		}
		
		//distance effect, a decision
		float localaUpSpeedMax = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs (zDiff) / distMax_v;
		if (zDiff > 0f) {
			aUpSpeed = LimitValue (aUpSpeed, 
			                       bUpSpeed - aUpSpeedDifMax, 
			                       bUpSpeed + localaUpSpeedMax * currentSnowMod);
		} else {
			aUpSpeed = LimitValue (aUpSpeed, 
			                       bUpSpeed - localaUpSpeedMax,
			                       bUpSpeed + aUpSpeedDifMax * currentSnowMod);
		}
		// The star's floor bounce comes after the clamp, so jumpSpeed overrides the window for one
		// frame.
		if (aTr.position.z < 0f) {
			aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0f);
			aUpSpeed = jumpSpeed;
		}
		aTr.Translate (Vector3.forward * aUpSpeed * Time.deltaTime);
	}
	 
	private float LimitValue(float val, float min, float max){
		// Crossed bounds are swapped rather than rejected. Several callers rely on this when their
		// distance-based limit goes negative. A NaN val is returned unchanged, because both
		// comparisons are false.
		if(min > max){
			float t = min;
			min = max;
			max = t;
		}
		
		if(val > max){
			val = max;
		}else if(val < min){
			val = min;
		}	
		return val;
	}
 
	 
 
	

}
