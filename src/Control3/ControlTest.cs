/*
 * Runs a two-body chase in a Unity scene. Each frame, Update measures the offset between the
 * input-steered aTr and the mostly self-moving bTr, moves both horizontally and vertically,
 * restyles their particle visuals, and advances the hit, snow and ending state. aTr's horizontal
 * and vertical speeds are always clamped relative to bTr's, so the pair stay within a leash that
 * tightens as they separate. a2Tr and b2Tr are only restyled, at mirrorBrightnessMod of the main
 * pair's alpha. The public static flags are the shared state: a flag raised by one step is
 * consumed by a later step, often on the next frame, so the call order in Update matters.
 */
using UnityEngine;

public class ControlTest: MonoBehaviour {

	/// <summary>
	/// NONE is normal play. EndGameManager advances FALL to BLACKOUT, then ONGROUND, then RISING,
	/// but nothing in this class sets FALL.
	/// </summary>
	public enum EndState {NONE, FALL, BLACKOUT, ONGROUND, RISING};

	KeyCode leftKey = KeyCode.LeftArrow;
	KeyCode rightKey = KeyCode.RightArrow;

	/// <summary>
	/// The most a's speed may exceed b's. On the side facing away from b, this margin shrinks
	/// linearly to zero at distMax_h_actual.
	/// </summary>
	float aSpeedDifMax = 30;
	
	float bSpeedMax_Norm = 20;
	
	/// <summary>
	/// aAc is used when a's input pushes it away from b, and aDe when it pushes a toward b; the Z/X
	/// keys treat b the same way.
	/// </summary>
	float aAc = 20;
	
	float aDe = 40;
	
	float endAttractiveAc = 12;
	
	/// <summary>
	/// These multiply b's inverse-square acceleration. The larger bDeMod applies when b is already
	/// moving toward a.
	/// </summary>
	float bAcMod=120;
	
	float bDeMod = 240;
	
	float bAcMax = 15;

	readonly float windAcMax = 10;
	
	readonly float windAcMod = 3;
	
	readonly float danceDelay = 1;
	
	readonly float danceAcMax = 10;
	
	readonly float danceAcMod = 0.5f;

	/// <summary>
	/// Indices into the four per-body arrays: a and b are the moving pair, and a2 and b2 are their
	/// dimmed counterparts.
	/// </summary>
	readonly int a = 0;
	readonly int b = 1;

	readonly int a2 = 2;
	readonly int b2 = 3;

	/// <summary>
	/// Horizontal gap below which the pair count as close. Closeness ends searching, lets a steer
	/// upward, lets a hit recover and moves ONGROUND to RISING.
	/// </summary>
	float upDist = 10;
	float aUpSpeedDifMax = 1;
	
	float bUpSpeedMax_Norm = 10;
	
	float bUpSpeedMax_End = 30;
	
	/// <summary>
	/// Eases between 1 and snowModSet. It scales speed limits, input acceleration, b's rise cap and
	/// trail emission.
	/// </summary>
	float currentSnowMod = 1;
	
	readonly float snowModSet = .6f;

	readonly float snowModLerpRate = 1;

	float aUpAc = 10;
	
	float bUpAc = 15;

	float bSpeedMax;

	float bSpeedMax_End;

	float aSpeed;

	float bSpeed;

	float bAc;

	float windAc;

	float danceDelayTimer;

	float danceAc;

	float aUpSpeed;

	float bUpSpeed;

	float bUpSpeedMax;

	/// <summary>
	/// When set, b's acceleration is not clamped to bAcMax and the dance acceleration is off.
	/// </summary>
	public bool aojiao;
	

	public Transform aTr;

	public Transform bTr;

	public Transform a2Tr;

	public Transform b2Tr;



	Renderer [] CircleRenderer = new Renderer[4];

	
	ParticleSystem [] SphereSpark  = new ParticleSystem[4];
	
	ParticleSystem [] ShortTrail  = new ParticleSystem[4];
	
	ParticleSystem [] Trail = new ParticleSystem[4];
	
	Renderer [] coreRenderer = new Renderer[4];

	float sphereEmissionMax = 1500;
	
	float sphereEmissionMin = 300;
	
	/// <summary>
	/// Base emission rates captured in AssignBrightnessHolders. GetHit scales these and later
	/// restores them.
	/// </summary>
	float [] TrailEmissionRate = new float[4];
	
	float [] ShortTrailEmissionRate = new float[4];
	
	float hitEmissionRateMod = 0.5f;

	float heightStartDancing = 150;

	float endFallingTimer = 15;

	float endBlackoutTimer = 5;

	float endFallingHeight = 30;

	float endFallingDistance = 50;

	float endbSpeedMaxLerpRate = 1;

	/// <summary>
	/// While the faint timer runs, a hit caps b's upward speed at this value.
	/// </summary>
	float upSpeedHitMin = 5;

	float jumpSpeed = 5;

	/// <summary>
	/// Vertical leash: at this z gap a's allowed extra speed away from b reaches zero.
	/// </summary>
	float distMax_v = 2;

	float hitTime = 3;

	/// <summary>
	/// Counts down every frame with no floor, so after a hit expires it goes negative and measures
	/// the time since then.
	/// </summary>
	float hitTimer;
	
	float snowCheckTime = 0.5f;
	
	float snowCheckTimer;

	float brightnessHitMod = 1;

	float brightnessHitModSet = 0.1f;

	readonly float brightnessHitModLerpSpeed = 1;

	float brightnessSnowMod = 1;
	
	readonly float brightnessSnowModSet = 0.5f;
	
	readonly float brightnessSnowModLerpRate = 1;

	readonly float colorValue = 0.5f;

	float controlBrightnessMod = 1;

	float controlBrigntnessModMin = 0.1f;

	float controlBrightnessModLerpRate = 7.5f;

	float controlReleasedTime = 0.1f;

	float controlReleasedTimer;

	float brightnessFaintMod;

	float brightnessFaintModSet;

	float brightnessFaintModLerpSpeed = 1;

	float brightnessFaintMod_Min = 0.1f;

	float mirrorBrightnessMod = 0.3f;

	/// <summary>
	/// Base horizontal leash. distMax_h_actual is the working copy that shrinks during RISING.
	/// </summary>
	public static readonly float distMax_h = 80;
	
	float distMax_h_actual;

	float endSpeedModSet = 0.3f;

	float endSpeedMod = 1;

	float endSpeedModLerpRate = 1;

	float minSpeedDif = 2;

	float xDiff;
	
	float zDiff;

	float dist;

	/// <summary>
	/// Distances below endPointTr's z: the leash starts shrinking at the first, input stops at the
	/// second, and the leash is fixed at mergeRange after the third.
	/// </summary>
	float rangeShrinkingStartPoint = 1000;

	float loseControlPoint = 300;

	float rangeMergePoint = 100;

	float mergeRange = 0.5f;

	ParticleSystem hitSparkPar;

	public static EndState myEndState;

	public static bool isSearching;

	bool learnedDancing;

	public static bool isHit;

	public static bool hittingInitial;
	
	public static bool hittingForcedEnd;

	public static bool snowEffectInitial;

	bool inSnow;

	bool isGoingRight;

	public Transform endPointTr;

	Color parColor;

	public bool isWindowsPad;

	Vector3 cursorPosPrevious;

	/// <summary>
	/// Latched true by the first left mouse press and never cleared here. It is needed for the
	/// mouse-half steering path.
	/// </summary>
	bool useCursor;


	// Use this for initialization
	void Start () {
		
		// Static fields keep their values across scene reloads, so every shared flag and the leash
		// are reset here.
		distMax_h_actual = distMax_h;

		// While searching, b stays put horizontally until a first comes within upDist of it.
		isSearching = true;

		myEndState = EndState.NONE;

		bUpSpeedMax = bUpSpeedMax_Norm;
		
		bSpeedMax =bSpeedMax_Norm;

		isHit = false;
		hittingInitial = false;
		hittingForcedEnd = false;

		snowEffectInitial = false;
		
		// Both bodies start sinking at full speed, that is -10 with bUpSpeedMax_Norm.
		aUpSpeed = -bUpSpeedMax;
		
		bUpSpeed = -bUpSpeedMax;

		AssignBrightnessHolders(a, aTr);
		AssignBrightnessHolders(b, bTr);
		AssignBrightnessHolders(a2, a2Tr);
		AssignBrightnessHolders(b2, b2Tr);

		// This RGB is reused for every tint SphereBrightness builds; only the alpha varies per
		// body.
		parColor = Trail[a].GetComponent<Renderer>().material.GetColor("_TintColor");

		// Each counterpart trail and core keeps its source's colour at mirrorBrightnessMod (0.3)
		// of its alpha. Both cores copy a's core tint.
		Trail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(parColor.r, parColor.g, parColor.b, parColor.a * mirrorBrightnessMod));
		Trail[b2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(parColor.r, parColor.g, parColor.b, parColor.a * mirrorBrightnessMod));

		Color parColor2 = coreRenderer[a].material.GetColor("_TintColor");
		
		coreRenderer[a2].material.SetColor("_TintColor", new Color(parColor2.r, parColor2.g, parColor2.b, parColor2.a * mirrorBrightnessMod));
		coreRenderer[b2].material.SetColor("_TintColor", new Color(parColor2.r, parColor2.g, parColor2.b, parColor2.a * mirrorBrightnessMod));

		hitSparkPar = bTr.Find("HitSpark").GetComponent<ParticleSystem>();

	}

	/// <summary>
	/// Caches the child particle systems and renderers for body i by child name. Transform.Find
	/// returns null for a missing child, so the chained GetComponent would throw.
	/// </summary>
	void AssignBrightnessHolders (int i, Transform Tr){

		SphereSpark[i] = Tr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		ShortTrail[i] = Tr.Find("ShortTrail").GetComponent<ParticleSystem>();
		CircleRenderer[i] = Tr.Find("Circle").GetComponent<Renderer>();
		Trail[i] = Tr.GetComponent<ParticleSystem>();

		ShortTrailEmissionRate[i] = ShortTrail[i].emissionRate;
		TrailEmissionRate[i] = Trail[i].emissionRate;

		coreRenderer[i] = Tr.Find("Core").GetComponent<ParticleSystem>().GetComponent<Renderer>();
	}
	
	// Update is called once per frame
	void Update () {

		// Computed once, before anything moves, so every step this frame sees the same
		// start-of-frame offset.
		xDiff = aTr.position.x - bTr.position.x; 
		zDiff =	aTr.position.z - bTr.position.z;

		dist = Vector3.Distance(aTr.position, bTr.position);

		HorizontalControl();

		VerticalMovement();

		// NPC movement starts only after a first comes within upDist horizontally, and it never
		// stops again in this class.
		if (!isSearching) {
			NPCHorizontalMovement();
		} else if (Mathf.Abs(xDiff) < upDist) {
			isSearching = false;
		}

		SphereBrightness();

		GetHit();
		

		SnowEffectManager();

		QuitAndRestart();

		EndGameManager();
	}

	/// <summary>
	/// Steps the ending sequence. FALL runs endFallingTimer (15 s) then fades out; BLACKOUT runs
	/// endBlackoutTimer (5 s), then fades in and resets positions. The timers are not reset here,
	/// so each phase times out only once.
	/// </summary>
	void EndGameManager(){

		if (myEndState == EndState.FALL) {

			// Keeps re-raising the hit while falling. GetHit consumes it on the next frame, since
			// this runs last in Update.
			if (!isHit) {
				hittingInitial = true;
			}
				
			endFallingTimer -= Time.deltaTime;
			if (endFallingTimer <= 0) {
				myEndState = EndState.BLACKOUT;

				FadeEffect.FadeOut(2, 0);
				
			}


		} else if (myEndState == EndState.BLACKOUT) {

			endBlackoutTimer -= Time.deltaTime;

			if (endBlackoutTimer <= 0) {

				myEndState = EndState.ONGROUND;

				FadeEffect.FadeIn(2, 0);

				if (!isHit) {
					hittingInitial = true;
				}

				// Stops the FloatingCheckPoint floor from forcing b upward in VerticalMovement
				// once the pair is on the ground.
				FloatingCheckPoint.minZPos = float.NegativeInfinity;

				// b keeps its x and a is placed endFallingDistance (50) to its right, both at
				// height endFallingHeight. The camera is then centred between them.
				bTr.position = new Vector3(bTr.position.x, 0, endFallingHeight);
				aTr.position = new Vector3(bTr.position.x + endFallingDistance, 0, endFallingHeight);

				Camera.main.GetComponent<Camera>().transform.position = new Vector3((aTr.position.x + bTr.position.x) / 2, Camera.main.GetComponent<Camera>().transform.position.y, endFallingHeight);

				bSpeed = 0;
				aSpeed = 0;

			}

		} else if (myEndState == EndState.ONGROUND) {
			
			if (Mathf.Abs(xDiff) < upDist) {
				
				// Ends any active hit on the next frame's GetHit call, before the flag is cleared
				// there.
				hittingForcedEnd = true;
				

				
				myEndState = EndState.RISING;
				

				
			}
			
			
		} else if (myEndState == EndState.RISING) {
			// Raises b's rise cap by 1 per second until it reaches bUpSpeedMax_End. The last step
			// can overshoot slightly.
			if (bUpSpeedMax < bUpSpeedMax_End) {
				bUpSpeedMax += 1 * Time.deltaTime;
			}
			
			bSpeedMax = Mathf.Lerp(bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate * Time.deltaTime);
			
			if (isHit) {
				hittingForcedEnd = true;
			}
			
		}

	}

	void QuitAndRestart(){

	}

	/// <summary>
	/// Starts a hit when hittingInitial is raised, and ends it after hitTime once the pair are
	/// close, or at once when hittingForcedEnd is set. During RISING, hittingInitial is left set
	/// and is not acted on.
	/// </summary>
	void GetHit() {
		
		if (hittingInitial) {
			if (myEndState != EndState.RISING) {
				hittingInitial = false;
				
				
				isHit = true;
				
				// The spark plays only during normal play, and only if the previous hit expired at
				// least 0.5 s ago. Repeated triggers reset hitTimer to 3, so a continuous trigger
				// never replays it.
				if (myEndState == EndState.NONE && hitTimer < -0.5f) {
					hitSparkPar.Play();
				}
				
				hitTimer = hitTime;

				// A hit while faint can only slow b's rise to upSpeedHitMin (5); it never raises
				// it.
				if (bUpSpeed > upSpeedHitMin) {
					if (charFaint.faintTimer > 0) {
						bUpSpeed = upSpeedHitMin;
					}
					
				}
				
				if (myEndState != EndState.NONE || isHit) {
					// Rates are snapshots: base × 0.5 × currentSnowMod at this moment. For
					// example, base 100 with snow 0.6 gives 30, held until the hit ends.
					Trail[a].emissionRate = TrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
					ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
					
					Trail[a2].emissionRate = TrailEmissionRate[a2] * hitEmissionRateMod * currentSnowMod;
					ShortTrail[a2].emissionRate = ShortTrailEmissionRate[a2] * hitEmissionRateMod * currentSnowMod;
				}else{
					Trail[a].emissionRate = TrailEmissionRate[a] * currentSnowMod;
					ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * currentSnowMod;
					
					Trail[a2].emissionRate = TrailEmissionRate[a2] * currentSnowMod;
					ShortTrail[a2].emissionRate = ShortTrailEmissionRate[a2] * currentSnowMod;
				}
					
				
				
				Trail[b].emissionRate = TrailEmissionRate[b] * hitEmissionRateMod  * currentSnowMod;
				ShortTrail[b].emissionRate = ShortTrailEmissionRate[b] * hitEmissionRateMod  * currentSnowMod;
				
				Trail[b2].emissionRate = TrailEmissionRate[b2] * hitEmissionRateMod  * currentSnowMod;
				ShortTrail[b2].emissionRate = ShortTrailEmissionRate[b2] * hitEmissionRateMod  * currentSnowMod;
				
				
			}
		}
		
		
		
		
		if (isHit) {
			// Recovery restores the plain base rates without the snow factor.
			if ((hitTimer <= 0 && Mathf.Abs(xDiff) < upDist) || hittingForcedEnd) {
				hitTimer = 0;
				isHit = false;
				
				
				
				
				Trail[a].emissionRate = TrailEmissionRate[a];
				Trail[b].emissionRate = TrailEmissionRate[b];
				
				Trail[a2].emissionRate = TrailEmissionRate[a2];
				Trail[b2].emissionRate = TrailEmissionRate[b2];
				
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a];
				ShortTrail[b].emissionRate = ShortTrailEmissionRate[b];
				
				ShortTrail[a2].emissionRate = ShortTrailEmissionRate[a2];
				ShortTrail[b2].emissionRate = ShortTrailEmissionRate[b2];
				
				
				
				
			}
		}
		
		hitTimer -= Time.deltaTime;
		
		
		
		
		// Cleared every frame, so a forced end must be raised before this runs or it acts on the
		// next call.
		hittingForcedEnd = false;
		
		
		
	}

	/// <summary>
	/// snowEffectInitial opens a snow window of snowCheckTime (0.5 s). Each new trigger restarts
	/// it. The snow factor eases toward 0.6 inside the window and back to 1 outside it.
	/// </summary>
	void SnowEffectManager(){

		if (snowEffectInitial) {
			snowEffectInitial = false;
			inSnow = true;
			snowCheckTimer = snowCheckTime;
		}
		
		if (inSnow) {  
			
			if (snowCheckTimer <= 0) {
				inSnow = false;
				snowCheckTimer = 0;
			} else {
				snowCheckTimer -= Time.deltaTime;
			}
			
			// Lerp with t = deltaTime closes that fraction of the gap each frame, for example
			// about 1.7% per frame at 60 fps.
			currentSnowMod = Mathf.Lerp(currentSnowMod, snowModSet, snowModLerpRate * Time.deltaTime);
		} else {
			currentSnowMod = Mathf.Lerp(currentSnowMod, 1, snowModLerpRate * Time.deltaTime);
		}
	}

	/// <summary>
	/// Builds per-body tint alphas from several factors: distance with a pulse, snow, hit, faint,
	/// and steering activity for a during normal play. It then writes them to circles, sparks and
	/// short trails.
	/// </summary>
	void SphereBrightness (){

		
		
		
		// Releasing any steering key dims a for controlReleasedTime (0.1 s), even if another key
		// is still held. Touch and mouse steering never count as held here.
		if (Input.GetKeyUp(leftKey) || Input.GetKeyUp(rightKey) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D)) {
			controlReleasedTimer = controlReleasedTime;
		}
		
		
		if (controlReleasedTimer <= 0 && (Input.GetKey(leftKey) || Input.GetKey(rightKey) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))) {
			
			controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, 1, controlBrightnessModLerpRate * Time.deltaTime);
			
		} else {
			controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
			
			if (controlReleasedTimer > 0) {
				controlReleasedTimer -= Time.deltaTime;
			}
		}
		
		
		// The distance fade is 1 at dist 0 and 0.5 at dist 100. A pulse between 0.7 and 1 with
		// period about 1.26 s scales it, and the result is clamped to [0.1, 1]. For example, dist
		// 100 at the pulse low gives 0.2.
		float brightnessMod = 1-(dist*0.005f);
		
		brightnessMod *= 0.7f+0.3f*Mathf.Sin(Time.time * 5);
		
		brightnessMod = LimitValue(brightnessMod, 0.1f, 1);
		

		if (isHit) {
			brightnessHitMod = Mathf.Lerp(brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed * Time.deltaTime);
		} else {
			brightnessHitMod = Mathf.Lerp(brightnessHitMod, 1, brightnessHitModLerpSpeed * Time.deltaTime);
		}

		if (inSnow) {
			brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate * Time.deltaTime);
		} else {
			brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, 1, brightnessSnowModLerpRate * Time.deltaTime);
		}

		if (charFaint.faintTimer > 0) {
			// The target scales with the remaining faint time: half of faintTime left gives 0.1 +
			// 0.9 × 0.5 = 0.55. The field starts at 0, so the visuals and b's rise cap ease in
			// from dark.
			brightnessFaintModSet = brightnessFaintMod_Min + (1 - brightnessFaintMod_Min) * (charFaint.faintTimer/charFaint.faintTime);
		} else {
			brightnessFaintModSet = brightnessFaintMod_Min;
		}
		brightnessFaintMod = Mathf.Lerp(brightnessFaintMod, brightnessFaintModSet, brightnessHitModLerpSpeed * Time.deltaTime);

		Color aColor_Wei = new Color(parColor.r, parColor.g, parColor.b,
		                        brightnessMod * brightnessSnowMod * brightnessHitMod * brightnessFaintMod);
		Color aColor_Fang = new Color(parColor.r, parColor.g, parColor.b,
		                    brightnessMod * brightnessSnowMod * controlBrightnessMod * brightnessFaintMod);
		Color aColor_Wei_Mirror = new Color(parColor.r, parColor.g, parColor.b,
		                              brightnessMod * brightnessSnowMod * brightnessHitMod * brightnessFaintMod * mirrorBrightnessMod);
		Color aColor_Fang_Mirror = new Color(parColor.r, parColor.g, parColor.b,
		                               brightnessMod * brightnessSnowMod * controlBrightnessMod * brightnessFaintMod * mirrorBrightnessMod);

		// During normal play, a's circle follows steering activity; afterwards it follows the hit
		// factor like b's.
		if (myEndState == EndState.NONE) {
			CircleRenderer[a].material.SetColor("_TintColor",aColor_Fang);
			CircleRenderer[a2].material.SetColor("_TintColor", aColor_Fang_Mirror);
			
		} else {
			CircleRenderer[a].material.SetColor("_TintColor",aColor_Wei);
			CircleRenderer[a2].material.SetColor("_TintColor", aColor_Wei_Mirror);
		}

		CircleRenderer[b].material.SetColor("_TintColor",aColor_Wei);
		CircleRenderer[b2].material.SetColor("_TintColor", aColor_Wei_Mirror);

		// Sparks and short trails use half the circle alpha before the other factors.
		float brightnessMod2 = brightnessMod * colorValue;
		
		brightnessMod2 = LimitValue(brightnessMod2, 0, 1);
		
		Color aColor2 = new Color(parColor.r, parColor.g, parColor.b,
		                          brightnessMod2 * brightnessSnowMod * brightnessHitMod * brightnessFaintMod);
		Color aColor2_Fang = new Color(parColor.r, parColor.g, parColor.b,
		                               brightnessMod2 * brightnessSnowMod * controlBrightnessMod * brightnessFaintMod);
		Color aColor2_Mirror = new Color(parColor.r, parColor.g, parColor.b,
		                                 brightnessMod2 * brightnessSnowMod * brightnessHitMod * brightnessFaintMod * mirrorBrightnessMod);
		Color aColor2_Fang_Mirror = new Color(parColor.r, parColor.g, parColor.b,
		                                      brightnessMod2 * brightnessSnowMod * controlBrightnessMod * brightnessFaintMod * mirrorBrightnessMod);

		if (myEndState == EndState.NONE){
			SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Fang);
			ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Fang);

			SphereSpark[a2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Fang_Mirror);
			ShortTrail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Fang_Mirror);
		}else {
			SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor",aColor2);
			ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2);
				
			SphereSpark[a2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Mirror);
			ShortTrail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Mirror);
		}
		
		SphereSpark[b].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2);
		ShortTrail[b].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2);
		
		SphereSpark[b2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Mirror);
		ShortTrail[b2].GetComponent<Renderer>().material.SetColor("_TintColor", aColor2_Mirror);


	}

	/// <summary>
	/// Moves b horizontally from forces that react to a: repulsion, the Z/X keys, the wind, the
	/// dance and a distance-dependent speed clamp. During RISING, b instead moves opposite to a's
	/// speed.
	/// </summary>
	void NPCHorizontalMovement(){

		if (myEndState == EndState.NONE) {
			// This is a signed inverse-square force: in NONE it pushes b away from a, and in
			// ONGROUND it pulls b toward a. For example, xDiff 10 gives -0.01. If b is moving
			// toward a, ×240 gives -2.4, and the clamp to ±bAcMax (15) leaves that unchanged.
			bAc = -1/(xDiff * Mathf.Abs(xDiff));
		} else if (myEndState == EndState.ONGROUND) {
			bAc = 1/(xDiff * Mathf.Abs(xDiff));
		}
		if (xDiff * bSpeed > 0) {
			bAc *= bDeMod;
		} else {
			bAc *= bAcMod;
		}

		if (!aojiao) {
			bAc = LimitValue(bAc, -bAcMax, bAcMax);
		}
		
		bSpeed +=  bAc * Time.deltaTime;

				// The Z/X keys push b directly, using aDe when moving toward a and aAc otherwise.
				// They also update the same direction memory that a uses.
				if (Input.GetKey(KeyCode.Z)) {
					isGoingRight = false;
					if (xDiff < 0) {
						bSpeed -=  aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
					} else {
						bSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
					}
		
				} else if (Input.GetKey(KeyCode.X)) {
					isGoingRight = true;
					if (xDiff > 0) {
						bSpeed +=  aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
					} else {
						bSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
					}
				}

		if (myEndState == EndState.NONE) {
			// Drags b's speed toward a's, more strongly when they are close. For example, a speed
			// gap of 4 at xDiff 2 gives 4 × 3 / 4 = 3, within ±10.
			windAc = (aSpeed - bSpeed) * windAcMod /(xDiff * xDiff);
			
			
			
			windAc = LimitValue(windAc, -windAcMax, windAcMax);
			
			bSpeed += windAc * Time.deltaTime;
		}
		
		
		
		
		if (!learnedDancing) {
			if (bTr.position.z > heightStartDancing) {
				learnedDancing = true;
			}
		}
		
		// After this, learnedDancing is always the negation of aojiao.
		if (aojiao) {
			learnedDancing = false;
		} else {
			learnedDancing = true;
		}
		
		
		
		if (learnedDancing &&  myEndState == EndState.NONE && !isHit) {
			
			// While a pulls away from b, b's speed is drawn toward a's and the delay resets. For
			// up to danceDelay (1 s) afterwards, b's speed is pushed away from a's instead. For
			// example, speeds 5 and 1 with xDiff 4 give 8, within ±10.
			if ((aSpeed - bSpeed) * xDiff > 0) {
				danceAc = (aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
				danceDelayTimer = danceDelay;
			} else {
				if (danceDelayTimer > 0) {
					danceDelayTimer -= Time.deltaTime;
					danceAc = -(aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
				}else{
					danceAc = 0;
				}
			}
			
			danceAc = LimitValue(danceAc, -danceAcMax, danceAcMax);
			
			bSpeed += danceAc * Time.deltaTime;
		}
		
		// Away-from-a speed allowance: bSpeedMax × (1 - |xDiff| / 72) with the full leash. For
		// example, xDiff 90 gives -5, so the bounds become [5, 20] and b must close in at 5 or
		// more.
		float speedDifModMax = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff)/(0.9f  * distMax_h_actual);
		
		
		if (xDiff > 0) {
			
			bSpeed = LimitValue(bSpeed, -speedDifModMax * currentSnowMod, bSpeedMax * currentSnowMod);
		} else {
			
			bSpeed = LimitValue(bSpeed, -bSpeedMax * currentSnowMod, speedDifModMax * currentSnowMod);
		}
		
		if (myEndState != EndState.RISING) {
			bTr.Translate(Vector3.right * bSpeed *Time.deltaTime);
		} else {
			bTr.Translate(-Vector3.right * aSpeed *Time.deltaTime);
		}
	}

	/// <summary>
	/// Applies steering to a, ends-phase pulls and anti-stall pushes, and shrinks the leash during
	/// RISING. It then clamps a's speed relative to b's and moves a.
	/// </summary>
	void HorizontalControl (){

		if (myEndState == EndState.FALL || myEndState == EndState.BLACKOUT) {
			// During FALL and BLACKOUT, steering and a's speed limits ease down to 0.3 of normal.
			endSpeedMod = Mathf.Lerp(endSpeedMod, endSpeedModSet, endSpeedModLerpRate * Time.deltaTime);
		} else {
			endSpeedMod = Mathf.Lerp(endSpeedMod, 1, endSpeedModLerpRate * Time.deltaTime);
		}

		// Steering works in every state except RISING, where it works only until b climbs within
		// loseControlPoint (300) of the end point.
		if (myEndState != EndState.RISING || bTr.position.z <= endPointTr.position.z - loseControlPoint) {

			if (Input.GetMouseButton(0)) {
				useCursor = true;
			}

			// Left takes priority over right. Touch and mouse compare against the integer screen
			// midpoint with a 1-pixel dead zone on each side.
			if ((!FadeBoundary.LeftOut&& Input.GetKey(leftKey)) || Input.GetKey(KeyCode.A) ||
			    (Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width/2-1) || (Input.mousePosition.x < Screen.width/2-1 && useCursor && isWindowsPad) ) {
				isGoingRight = false;
				
				if (xDiff > 0) {
					aSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
				} else {
					aSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
				}
				
			} else if ((!FadeBoundary.RightOut && Input.GetKey(rightKey)) || Input.GetKey(KeyCode.D) ||
			            (Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width/2+1) || (Input.mousePosition.x > Screen.width/2+1 && useCursor && isWindowsPad)) {
				isGoingRight = true;
				
				if (xDiff < 0) {
					aSpeed +=  aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
				} else {
					aSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
				}
			} 
			
		}

		if (myEndState == EndState.RISING) {
			if (xDiff > 0) {
				aSpeed -= endAttractiveAc * Time.deltaTime;
			} else {
				aSpeed += endAttractiveAc * Time.deltaTime;
			}
			
		}

		

		// When close and nearly matched in speed, a keeps drifting in its last chosen direction.
		// This stops the pair from settling side by side.
		if (Mathf.Abs(xDiff) < upDist && Mathf.Abs(aSpeed - bSpeed) < minSpeedDif) {
			if (isGoingRight) {
				aSpeed += aAc * Time.deltaTime;
			} else {
				aSpeed -= aAc * Time.deltaTime;
			}
		}

		if (myEndState == EndState.RISING) {
			if (bTr.position.z > endPointTr.position.z - rangeShrinkingStartPoint) {
				if (bTr.position.z > endPointTr.position.z - rangeMergePoint) {
					distMax_h_actual = mergeRange;
				} else {
					// The leash shrinks linearly from about 80.5 to mergeRange. For example, b at
					// 550 below the end gives 0.5 + 80 × 450 / 900 = 40.5.
					distMax_h_actual = mergeRange + distMax_h*(endPointTr.position.z - rangeMergePoint - bTr.position.z)/(rangeShrinkingStartPoint - rangeMergePoint);
				}
			}
		}



		




		// Allowance for a to outrun b while moving away from it. For example, with xDiff 40 and
		// the leash at 80 it is 15; past the leash it turns negative and forces a back toward b.
		float speedDifModMax = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / distMax_h_actual;
		
		if (xDiff > 0) {
			aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + speedDifModMax * endSpeedMod * currentSnowMod);
		} else {
			aSpeed = LimitValue(aSpeed, bSpeed - speedDifModMax * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod);
		}
		
		aTr.Translate(Vector3.right * aSpeed *Time.deltaTime);
		
		
	}

	/// <summary>
	/// Moves b vertically by checkpoint and faint rules, then moves a toward or with b, within a
	/// vertical leash of distMax_v. It runs before SphereBrightness, so b's rise cap uses the
	/// previous frame's faint factor.
	/// </summary>
	void VerticalMovement(){


		// Rising above the checkpoint ceiling raises a hit every frame while b stays there.
		if (bTr.position.z > constellationCheckpoint.maxZPos) {
			hittingInitial = true;
		}
		
		// b rises when it is close to a, not hit, below the ceiling and faint; or below a
		// checkpoint floor; or during RISING. Otherwise it sinks at bUpAc.
		if ((Mathf.Abs(xDiff) < upDist && !isHit && bTr.position.z < constellationCheckpoint.maxZPos &&
		     charFaint.faintTimer > 0) ||
		    ((myEndState == EndState.NONE && bTr.position.z < constellationCheckpoint.minZPos) ||
		     ((bTr.position.z < FloatingCheckPoint.minZPos || myEndState == EndState.RISING)))) {
			
			bUpSpeed += bUpAc * Time.deltaTime;
			
		} else {
			bUpSpeed -= bUpAc * Time.deltaTime;
		
		}

		bUpSpeed = LimitValue(bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod * brightnessFaintMod);

		// The floor check runs before this frame's move, so z can dip below 0 for one frame before
		// the bounce at jumpSpeed.
		if (bTr.position.z < 0) {
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0);
			bUpSpeed = jumpSpeed;
		}
		
		bTr.Translate(Vector3.forward * bUpSpeed * Time.deltaTime);
		

		// Steering up needs closeness or a below b. Moving toward b, whether up or down, uses
		// triple acceleration.
		if (Input.GetKey(KeyCode.UpArrow) && (Mathf.Abs(xDiff) < upDist || aTr.position.z < bTr.position.z)) {
			if (zDiff > 0) {
				aUpSpeed +=  aUpAc * Time.deltaTime;
			} else {
				aUpSpeed += 3* aUpAc * Time.deltaTime;
			}
		} else if (Input.GetKey(KeyCode.DownArrow)){
			if (zDiff < 0) {
				aUpSpeed -=  aUpAc * Time.deltaTime;
			} else {
				aUpSpeed -= 3* aUpAc * Time.deltaTime;
			}
		} else if(Mathf.Abs(xDiff) < upDist && aTr.position.z < bTr.position.z) {
			aUpSpeed +=  aUpAc * Time.deltaTime;
		} else {
			aUpSpeed -= aUpAc *Time.deltaTime;
		}

		// Vertical allowance: 1 × (1 - |zDiff| / 2). It is 0.5 at a gap of 1, reaches 0 at 2, and
		// beyond that forces a back toward b.
		float speedDifModMax = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs(zDiff)/distMax_v;

		if (zDiff > 0) {

			aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedDifMax, bUpSpeed + speedDifModMax * currentSnowMod);
		} else {

			aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - speedDifModMax, bUpSpeed + aUpSpeedDifMax * currentSnowMod);
		}

		if (aTr.position.z < 0) {
			aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0);
			aUpSpeed = jumpSpeed;
		}

		aTr.Translate(Vector3.forward * aUpSpeed * Time.deltaTime);

	}

	/// <summary>
	/// A clamp that tolerates reversed bounds by swapping them. For example, (3, 5, 1) becomes the
	/// range [1, 5] and returns 3. Callers rely on this when a computed allowance turns negative.
	/// </summary>
	float LimitValue (float val, float min, float max){
		
		if (min > max) {
			float temp = min;
			min = max;
			max = temp;
		}
		
		if (val > max) {
			val = max;
		} else if(val < min) {
			val = min;
		}
		
		return val;
	}

}
