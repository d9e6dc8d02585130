using UnityEngine;

/// <summary>
/// Drives A from the keys and B by a pull toward A along x, moves both vertically along z, and runs
/// the hit, snow and ending effects. In every two-slot array, index a is A and b is B.
/// </summary>
public class NewControl : MonoBehaviour {

	#region References
	public static bool isHit;
	/// <summary>
	/// hittingInitial, hittingForcedEnd and snowEffectInitial are one-shot requests. The method
	/// that reads each one also clears it.
	/// </summary>
	public static bool hittingInitial;

	public Transform aTr;
	public Transform bTr;
	#endregion

	#region Fields
	// The key that we need to press to move his character in char control.
	KeyCode leftKey = KeyCode.LeftArrow;
	KeyCode rightKey = KeyCode.RightArrow;
	// Character control "A"
	float aSpeedDifMax = 20;        // A's speed should not beyond B's speed by this max amount

	// Character control "B"
	
	float bSpeedMax_Norm = 20;
	float bSpeedMax_End;
	float bSpeedMax;

	float aAc = 20;      // Acceleration
	float aDe = 40;      // Deceleration

	float aSpeed;
	float bSpeed;
	
	float bAc;  //负责控制B往正方向的加速度值
	float bAcMod = 120;
	float bDeMod = 240;
	float bAcMax = 15;         
	
	float windAc;
	float windAcMax = 10;
	float windAcFactor = 3;
	
	// Character control "A + B" Directional key
	
	Renderer[] CircleRenderer = new Renderer[2];
	Renderer[] SphereRenderer = new Renderer[2];

	ParticleSystem[] SphereParSys = new ParticleSystem[2];

	Transform[] SphereTr = new Transform[2];

	float upDist = 5; // maximum distance of vertical catching

	// Character control "A + B" Vertical movement
	
	float aUpSpeed;
	float bUpSpeed;
	
	float aUpSpeedDifMax = 1;
	
	float bUpSpeedMax_Norm = 10;
	float bUpSpeedMax_End = 30;
	float bUpSpeedMax;
	
	float aUpAc = 10;
	float bUpAc = 15;

	float upSpeedHitMin = 5;
	float jumpSpeed = 5;

	private ParticleSystem[] SphereSpark = new ParticleSystem[2];
	private ParticleSystem[] ShortTrail = new ParticleSystem[2];
	private ParticleSystem[] Trail = new ParticleSystem[2];

	private float xDiff, zDiff;

	float dist; // distance between A and B
	private float sphereEmissionMax = 1500;
	private float sphereEmissionMin = 300;

	private float[] TrailEmissionRate = new float[2]; // store the original emission rate
	private float[] ShortTrailEmissionRate = new float[2]; // store the original emission rate

	private float hitEmissionRateMod = 0.5f; // reduce the emission rate by factor of this when hit by cloud
	public enum EndState {NONE, FALL, BLACKOUT, ONGROUND, RISING};
	public static EndState myEndState;
	private float endFallingTimer = 15;
	private float endBlackoutTimer = 5;
	private float endFallingHeight = 30;
	private float endFallingDistance = 50;

	private float endbSpeedMaxLerpRate = 1;

	private float hitTimer;
	// Hit by cloud
	private float hitTime = 3; // the sphere will flicker for this period of time
	public static bool hittingForcedEnd = false; // indicate special conditions that force hittingInitail to false in the ascending route
	public static bool snowEffectInitial = false; // indicate that this player has stepped on the ground
	private bool inSnow;
	private float snowCheckTimer;
	private float snowCheckTime = 0.5f; // player will be slowed down the this amount of time when steped in snow ground
	private float currentSnowMod = 1;
	private readonly float snowModSet = 0.3f; // higher value of special modifier decreases the changing rate of all speed
	private readonly float snowModLerpRate = 1f;
	
	private float brightnessHitMod = 1;
	private float brightnessHitModSet = 0.1f;
	private readonly float brightnessHitModLerpSpeed = 1;
	private float brightnessSnowMod = 1;
	private readonly float brightnessSnowModSet = 0.5f;
	private readonly float brightnessSnowModLerpRate = 1;
	private readonly float colorValue = 0.5f;

	// for slowing down the player one at an ending scene

	private float endSpeedModSet = 0.3f;
	private float endSpeedMod = 1; 
	private float endSpeedModLerpRate = 1;

	private float minSpeedDif = 2;
	private bool isGoingRight;
	#endregion

	#region Game Mechanics Constants
	public static readonly float distMax_h = 80; // maximum catching distance horizontal
	private float distMax_v = 1;    // vertical distance has a max of 1. When the vertical distance
									// is beyond this, the spheres will stop moving towards each other

	const float bUpSpeedMax_v = 10;
	#endregion

	#region Constants
	readonly int a = 0;
	readonly int b = 1;
	#endregion

	void Start () {
		// Statics survive Application.LoadLevel, so a restart with R would otherwise inherit the
		// last run's end state and pending flags.
		myEndState = EndState.NONE;

		bUpSpeedMax = bUpSpeedMax_Norm;
		bSpeedMax = bSpeedMax_Norm;

		isHit = false;
		hittingInitial = false;
		hittingForcedEnd = false;
		snowEffectInitial = false;

		// bUpSpeedMax must be set first. Both characters start falling at full speed.
		aUpSpeed = -bUpSpeedMax;
		bUpSpeed = -bUpSpeedMax;

		SphereTr[a] = aTr.Find("Sphere");
		SphereParSys[a] = SphereTr[a].GetComponent<ParticleSystem>();
		
		SphereTr[b] = bTr.Find("Sphere");
		SphereParSys[b] = SphereTr[b].GetComponent<ParticleSystem>();

		SphereSpark[a] = aTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		SphereSpark[b] = bTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
		ShortTrail[a] = aTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		ShortTrail[b] = bTr.Find("ShortTrail").GetComponent<ParticleSystem>();
		CircleRenderer[a] = aTr.Find ("Circle").GetComponent<Renderer>();
		CircleRenderer[b] = bTr.Find("Circle").GetComponent<Renderer>();
		
		Trail[a] = aTr.GetComponent<ParticleSystem>();
		Trail[b] = bTr.GetComponent<ParticleSystem>();

		// The original rates are saved before any hit can scale them, because HitByCloud restores
		// from these values.
		ShortTrailEmissionRate[a] = ShortTrail[a].emissionRate;
		ShortTrailEmissionRate[b] = ShortTrail[b].emissionRate;

		TrailEmissionRate[a] = Trail[a].emissionRate;
		TrailEmissionRate[b] = Trail[b].emissionRate;
	}
	
	void Update () {
		// The gaps are measured once, before anything moves, so every step this frame works from
		// the start-of-frame positions. xDiff > 0 means A is to the right of B.
		xDiff = aTr.position.x - bTr.position.x;
		zDiff = aTr.position.z - bTr.position.z;
		// get the distance from A to B for use
		dist = Vector3.Distance(aTr.position, bTr.position);

		// decrease sphere brightness as the distance goes up

		HorizontalControl();
		// Order matters. NPCHorizontalMovement reads the aSpeed set this frame, while
		// HorizontalControl clamps against last frame's bSpeed. EndGameManager runs last, so flags
		// it raises are handled by HitByCloud on the next frame.
		VerticalMovement();
		NPCHorizontalMovement();
		SphereBrightness(); // manage the brightness of the sphere according to hit conndition etc.
		HitByCloud();
		SnowEffectManager();

		QuitAndRestart();
		EndGameManager();
	}

	// =====Function field=======

	void EndGameManager() {
		
		if (myEndState == EndState.FALL) {
			// This is raised every frame, so the hit state restarts with a full hitTimer
			// throughout the fall.
			hittingInitial = true;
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
				// This starts one more hit flicker after the landing.
				hittingInitial = true;
				// reset some of the parameters
				FloatingCheckPoint.minZPos = float.NegativeInfinity;
				// B is placed at height 30 and A 50 units to its right, outside upDist. The camera
				// is centred between them.
				bTr.position = new Vector3(bTr.position.x, 0, endFallingHeight);
				aTr.position = new Vector3(bTr.position.x + endFallingDistance, 0, endFallingHeight);
				Camera.main.transform.position = new Vector3((aTr.position.x + bTr.position.x) / 2, Camera.main.transform.position.y, endFallingHeight);
				bSpeed = 0;
				aSpeed = 0;
			}
		} else if (myEndState == EndState.ONGROUND) {
			// Once A is within upDist of B, the flicker is ended and the final rise begins.
			if (Mathf.Abs(xDiff) < upDist) {
				hittingForcedEnd = true;
				myEndState = EndState.RISING;
			}
		} else if (myEndState == EndState.RISING) {
			if (bUpSpeedMax < bUpSpeedMax_End) {
				// This climbs by 1 per second, e.g. from 10 to 30 in about 20 s. VerticalMovement
				// overwrites it while the gap is under 5.
				bUpSpeedMax += 1 * Time.deltaTime;
			}
			bSpeedMax = Mathf.Lerp(bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate * Time.deltaTime);
			// During the rise, any hit is ended on the next frame.
			if (isHit) {
				hittingForcedEnd = true;
			}
			
		}
	}

	void QuitAndRestart() {
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		} else if (Input.GetKey(KeyCode.R)) {
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	// =====Struct field=======

	// manage the swithc and flickering of the hit effect of the player
	void HitByCloud() {
		// Requests made during RISING are left pending rather than consumed.
		if (hittingInitial && myEndState != EndState.RISING) {			// This is also the same condition required for monitoring landing of the players
			hittingInitial = false;
			isHit = true;
			
			hitTimer = hitTime;

			// A hit caps B's climb at upSpeedHitMin but leaves a faster fall alone.
			if (bUpSpeed > upSpeedHitMin) {
				bUpSpeed = upSpeedHitMin;
			}

			// Adjust the emission rate
			if (myEndState != EndState.NONE) { // Let both characters blink once the ending has begun
				Trail[a].emissionRate = TrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
			} else { // Let only B blink during normal play
				Trail[a].emissionRate = TrailEmissionRate[a] * currentSnowMod;
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * currentSnowMod;
			}
			Trail[b].emissionRate = TrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
			ShortTrail[b].emissionRate = ShortTrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
		}

		// Check counter for each sphere and see if the the end of this flicker stage is reached
		if (isHit) {
			// The flicker outlasts hitTime until A is back within upDist of B, unless a forced end
			// is raised.
			if ((hitTimer <= 0 && Mathf.Abs(xDiff) < upDist) || hittingForcedEnd) {
				hitTimer = 0;
				isHit = false;

				// Back to normal size and emission rate
				Trail[a].emissionRate = TrailEmissionRate[a];
				Trail[b].emissionRate = TrailEmissionRate[b];
				ShortTrail[a].emissionRate = ShortTrailEmissionRate[a];
				ShortTrail[b].emissionRate = ShortTrailEmissionRate[b];
			} else {
				hitTimer -= Time.deltaTime;
			}
		}
		// This is cleared on every call, so a forced end only counts if it is raised before this
		// runs.
		hittingForcedEnd = false;
	}

	void SnowEffectManager() {
		// Each new step on snow restarts the 0.5 s window. Afterwards currentSnowMod eases back to
		// 1.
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
			// Lerp by rate*deltaTime approaches the target exponentially. currentSnowMod scales
			// the speed caps, so 0.3 allows about 30% of normal speed.
			currentSnowMod = Mathf.Lerp(currentSnowMod, snowModSet, snowModLerpRate * Time.deltaTime);
		} else {
			currentSnowMod = Mathf.Lerp(currentSnowMod, 1, snowModLerpRate * Time.deltaTime);
		}
	}
	
	void SphereBrightness(){
		// The value is 1 at zero distance, 0.5 at 100 and 0.1 at 180.
		float colorVal = 1 - dist * 0.005f; // linear growth
		
		// The pulse factor runs from 0.5 to 1.1 with a period of about 1.26 s.
		colorVal *= 0.8f + 0.3f * Mathf.Sin(Time.time * 5);
		colorVal = LimitValue(colorVal, 0.1f, 1); // Can't be brighter than the color itself. Can't be as dark as the flame
		
		if (isHit) {
			brightnessHitMod = Mathf.Lerp(brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed * Time.deltaTime);
		} else {
			brightnessHitMod = Mathf.Lerp(brightnessHitMod, 1, brightnessHitModLerpSpeed * Time.deltaTime);
		}
		if (inSnow) {
			brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate * Time.deltaTime);
		} else {
			brightnessSnowMod = Mathf.Lerp (brightnessSnowMod, 1, brightnessSnowModLerpRate * Time.deltaTime);
		}
		// have different color struct different characters
		Color colorCir = new Color (colorValue, colorValue, colorValue, colorVal * brightnessSnowMod * brightnessHitMod);
		Color colorCirNorm = new Color (colorValue, colorValue, colorValue, colorVal * brightnessSnowMod);

		// In normal play A ignores hit dimming, matching the emission logic in HitByCloud.
		if (myEndState == EndState.NONE) {
			CircleRenderer [a].material.SetColor ("_TintColor", colorCirNorm); // the circle
		} else {
			CircleRenderer [a].material.SetColor ("_TintColor", colorCir); // the circle
		}
		CircleRenderer [b].material.SetColor ("_TintColor", colorCir);
		
		
		float colorSph = colorVal * .5f;
		colorSph = LimitValue (colorSph, 0, 1); // Can't be brighter than the sphere itself with color overlay.

		Color colorSpark = new Color (colorValue, colorValue, colorValue, colorSph * brightnessSnowMod * brightnessHitMod);
		Color colorSparkNorm = new Color (colorValue, colorValue, colorValue, colorSph * brightnessSnowMod);

		if (myEndState == EndState.NONE) {
			SphereSpark [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSparkNorm); // shine around sphere
			ShortTrail [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSparkNorm); // the trail
		} else {
			SphereSpark [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSpark); // shine around sphere
			ShortTrail [a].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSpark); // the trail
		}
		SphereSpark [b].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSpark); // shine around sphere
		ShortTrail [b].GetComponent<Renderer> ().material.SetColor ("_TintColor", colorSpark); // the trail
	}
	
	void NPCHorizontalMovement() {
		if (myEndState == EndState.NONE) {
			// This is a signed inverse square pointing from B toward A. For example, xDiff 10
			// gives 0.01, times 120 = 1.2, while xDiff 2 gives 0.25, times 120 = 30, clamped to
			// 15. In FALL, BLACKOUT and RISING it is not recomputed, so the last value is rescaled
			// every frame and quickly sits at the clamp.
			bAc = 1 / ((xDiff) * Mathf.Abs(xDiff)); // control how the B character accelerate to reach the object
		} else if (myEndState == EndState.ONGROUND) {
			bAc = 1 / ((xDiff) * Mathf.Abs(xDiff)); // control how the B character accelerate to reach the object
		}
		// When B already moves toward A, the larger bDeMod is used instead of bAcMod.
		if ((xDiff) * bSpeed > 0) {
			bAc *= bDeMod;
		} else {
			bAc *= bAcMod;
		}
		bAc = LimitValue (bAc, -bAcMax, bAcMax);
		
		bSpeed += bAc * Time.deltaTime;

		// This pulls B's speed toward A's, more strongly as the gap closes. A speed gap of 4 at
		// xDiff 2 gives 4*3/4 = 3.
		windAc = (aSpeed - bSpeed) * windAcFactor / (xDiff * xDiff); // the catching force on A when A and B are gettig close to each other
		windAc = LimitValue (windAc, -windAcMax, windAcMax);
		
		bSpeed += windAc * Time.deltaTime;
		
		// B's speed away from A shrinks as the gap grows. With bSpeedMax 20, xDiff 36 gives 10 and
		// 72 gives 0. Past 72 the value turns negative, so B is forced back toward A.
		float bSpeedMaxChange = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff) / (0.9f * distMax_h);
		
		if (xDiff > 0) {
			bSpeed = LimitValue(bSpeed, -bSpeedMaxChange * currentSnowMod, bSpeedMax * currentSnowMod);
		} else {
			bSpeed = LimitValue(bSpeed, -bSpeedMax * currentSnowMod, bSpeedMaxChange * currentSnowMod);
		}
		bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
	}
	
	void HorizontalControl() {
		if (myEndState == EndState.FALL || myEndState == EndState.BLACKOUT) {
			// During FALL and BLACKOUT, A's acceleration and speed caps ease toward 30%.
			endSpeedMod = Mathf.Lerp(endSpeedMod, endSpeedModSet, endSpeedModLerpRate * Time.deltaTime);
		} else {
			endSpeedMod = Mathf.Lerp(endSpeedMod, 1, endSpeedModLerpRate * Time.deltaTime);
		}
		
		// Left wins when both directions are held. Turning toward B uses the larger aDe.
		if (Input.GetKey (leftKey) || Input.GetKey(KeyCode.A)) {
			isGoingRight = false;
			if (xDiff > 0) {
				aSpeed -= aDe * Time.deltaTime * endSpeedMod;
			} else {
				aSpeed -= aAc * Time.deltaTime * endSpeedMod;
			}
		} else if (Input.GetKey (rightKey) || Input.GetKey(KeyCode.D)) {
			isGoingRight = true;
			if (xDiff < 0) {
				aSpeed += aDe * Time.deltaTime * endSpeedMod;
			} else {
				aSpeed += aAc * Time.deltaTime * endSpeedMod;
			}
		}
		
		// This keeps A from locking to B's speed. Within 2 units, A is nudged on in the last
		// pressed direction at full aAc, regardless of endSpeedMod. isGoingRight keeps the last
		// direction while no key is held.
		if (Mathf.Abs(aSpeed - bSpeed) < minSpeedDif) {
			if (isGoingRight) {
				aSpeed += aAc * Time.deltaTime;
			} else {
				aSpeed -= aAc * Time.deltaTime;
			}
		}

		// The cap is 20 with no gap, 10 at 40 and 0 at 80. Beyond 80 it turns negative, and the
		// clamp forces A's speed to close the gap.
		float aSpeedDifMaxChange = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / distMax_h;
		
		if (xDiff > 0) {
			aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMaxChange * endSpeedMod * currentSnowMod);
		} else {
			aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMaxChange * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod);
		}
		aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
	}
	
	void VerticalMovement() {
		Debug.Log (bUpSpeedMax);
		// Here z is height. B climbs when it is within upDist of A and not hit, when it is below
		// FloatingCheckPoint.minZPos, or during RISING. Otherwise it sinks.
		if ((Mathf.Abs(xDiff) < upDist && !isHit) || bTr.position.z < FloatingCheckPoint.minZPos || myEndState == EndState.RISING) {
			bUpSpeed += bUpAc * Time.deltaTime;
		} else {
			bUpSpeed -= bUpAc * Time.deltaTime;
		}
		if (Mathf.Abs(xDiff) < 5) {
			// The cap is 10 plus 2 per unit of closeness, so xDiff 1 gives 18 and xDiff 0 gives
			// 20. The value is kept after the gap widens.
			bUpSpeedMax = bUpSpeedMax_v + 2*(5 - Mathf.Abs(xDiff));
		}

		// Snow only slows climbing, not falling.
		bUpSpeed = LimitValue(bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod);
		
		//underground bouncing for B!
		if (bTr.position.z < 0) {
			// B is snapped to the ground before the move and bounced up at jumpSpeed.
			bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0);
			bUpSpeed = jumpSpeed;
		}
		
		bTr.Translate(Vector3.forward * bUpSpeed * Time.deltaTime);
		
		// A will continue to accelerate until aSpeed reaches the max and waits for B to move up or down
		if (Input.GetKey(KeyCode.UpArrow) && ( Mathf.Abs(xDiff) < upDist || ( aTr.position.z < bTr.position.z))) {
			if (zDiff > 0) {
				aUpSpeed += aUpAc * Time.deltaTime;
			} else {
				aUpSpeed += 3 * aUpAc * Time.deltaTime;
			}
		} else if (Input.GetKey(KeyCode.DownArrow)) {
			if (zDiff < 0) {
				aUpSpeed -= aUpAc * Time.deltaTime;
			} else {
				aUpSpeed -= 3 * aUpAc * Time.deltaTime;
			}
		} else {
			// With no key held, A drifts up only when it is close to and below B.
			if (Mathf.Abs(xDiff) < upDist && aTr.position.z < bTr.position.z) {
				aUpSpeed += aUpAc * Time.deltaTime;
			} else {
				aUpSpeed -= aUpAc * Time.deltaTime;
			}
		}
		
		// The value is 1 with no vertical gap, 0.5 at 0.5, and 0 at 1, going negative beyond that.
		// This keeps A within about one unit of B's height.
		float aSpeedDifMaxChange = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs(zDiff)/distMax_v;
		
		if (zDiff > 0) {
			aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedDifMax, bUpSpeed + aSpeedDifMaxChange * currentSnowMod);
		} else {
			aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aSpeedDifMaxChange, bUpSpeed + aUpSpeedDifMax * currentSnowMod);
		}
		
		//underground bouncing from characterA contol
		if (aTr.position.z < 0) {
			aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0);
			aUpSpeed = jumpSpeed;
		}
		
		aTr.Translate(Vector3.forward * aUpSpeed * Time.deltaTime);
	}
	
	/// <summary>
	/// Reversed bounds are swapped, so callers may pass caps whose derived side has gone negative.
	/// </summary>
	float LimitValue(float val, float min, float max) {
		if (min > max) {
			float temp;
			temp = min;
			min = max;
			max = temp;
		}
		if (val > max) {
			val = max;
		} else if (val < min) {
			val = min;
		}
		return val;
	}
}
