/*
 * Drives a collectible star through a state machine. Update dispatches on myState each frame. The
 * path is NONE (optionally FALLING) to RECHARGING, then FOLLOWING_1 to FOLLOWING_2 to RISING, or
 * straight to RISING when notFollow is set. Movement in every moving state goes through Moving,
 * which steers direction_current toward direction_target under a speed cap. The brightness field
 * set by the states is written into the tint alpha of the circle and sphere-spark materials after
 * dispatch. The star reads and sets static state on CharControl_upanddown2 (myEndState, isHit,
 * hittingInitial, hittingForcedEnd), and Start requires child objects named ShortTrail, Spark,
 * Sphere_spark, Core and Circle plus a scene object named SoundManager.
 */
using UnityEngine;

public class FallenStarAuto : MonoBehaviour {

	#region--設定項目--
	#endregion
	/// <summary>
	/// Vibrant adds A·sin(w·t) to z every frame, so each frame's nudge is at most 0.01 units and
	/// alternates sign with a period of 2π/3, about 2.1 s.
	/// </summary>
	float A = 0.01f;
	float w = 3f;

	#region--受影響的值--
	public enum STATE {NONE, FALLING, RECHARGING, FOLLOWING_1, FOLLOWING_2, RISING};
	public STATE myState;
	#endregion

	#region--後置--
	private Transform myTr;
	#endregion

	#region--前置--
	readonly int a = 0;
	readonly int b = 1;
	#endregion

	#region--初始化宣告
	//////////////////////以下為初始宣告/////////////////////////////
	//要充電的元件
	public bool isFalling;
	/// <summary>
	/// Indexes into chargedPartycles; chargeParticleNum is the array size and must stay one above
	/// the largest index.
	/// </summary>
	int trail_id = 0 ;
	int shortTrail_id = 1;
	int spark_id = 2;
	int sphere_spark_id = 3;
	int core_id = 4;
	int chargeParticleNum = 5;
	private ParticleSystem[] chargedPartycles;
	private Renderer circleRenderer;
	//狀態轉換
	private readonly float chargeRange = 6f;
	//小星星亮度
	[HideInInspector]public float brightness = 0.0f;//讓她的值變成可宣告的值
	float startBrightness = 0.1f;
	/// <summary>
	/// Ramps by upSpeedBoostAc per second and is clamped to 0..upSpeedBoostMax, so with 10 and 10
	/// it reaches the maximum in 1 s.
	/// </summary>
	private float upSpeedBoost = 0f;
	float upSpeedBoostMax = 10f;//最多是upBoostRange的範圍-playerTr/2
	float upSpeedBoostAc = 10f;//多久可以達到upSpeedBoostMax
	float upBoostRange = 10f;
	//Falling State
	float fallingSpeedSet = 10f;//fallingSpeed的初始值是fallingSpeedSet
	/// <summary>
	/// fallingSpeed becomes fallingSpeedSet times a random factor in [0.75, 1.25], which gives 7.5
	/// to 12.5 with the defaults.
	/// </summary>
	float fallingSpeedSetRandomMod = 0.25f;//spawn時候的fallingSpeedSet的隨機變動的倍率
	float fallingSpeed;
	public bool notFollow = true;
	float fallOutRange = 80;//當碰到玩家超過這個Z的時候，就會重設fallingSpeed,fallingDirection,xPos
	float xPosRandomRange = 40;//fallOutRange時，重設位置的x
	Vector3 fallingDirection;
	float fallingDirectionRandomRange = 0.7f;
	float fallingStarEmissionMod = 1f;//移動出來後，emissionRate成倍增加
	//Recharging State
	float rechargingTime = 1f;
	/// <summary>
	/// Counts down from rechargingTime; RECHARGING ends on the first frame it is below zero.
	/// </summary>
	float rechargingTimer;
	float fallingStarRechargeTime = 1f;
	float endBrightness = 1;
	bool fallingStarFlashUp = true;
	float flashTime = 1.5f;//當fallingStar碰到角色時間時，閃爍的時間
	float flashBrightness = 0.3f;//當fallingStar碰到角色時間時，閃爍的亮度
	bool fallingStarIsFlashing = false;
	/// <summary>
	/// Runs up from 0 to flashTime and back down during one flash.
	/// </summary>
	float flashTimer;
	float magicSoundDelay = 0.5f;
	//Stars
	Vector3 direction_current = Vector3.forward ;
	Vector3 direction_target;
	float directionLerpRate = 1.2f;
	//1.2f already fast
	float acc = 1f;
	float speed;
	float speedMax_Norm = 50;
	float speedMax_Rising = 75;
	float speedMax;
	/// <summary>
	/// Distance at which a following star hands over to the next target; Update widens it to
	/// catchUpRangeEnd once the ending rising phase begins.
	/// </summary>
	float catchUpRange = 10f;
	float catchUpRangeEnd = 30f;
	float minFollowingTime = 0.5f;
	float followingTimer;
	float igniteConstellationRange = 10f;
	bool disappear = false;
	float disappearTimer = 5f;
	float disappearBrightnessReduceRate = 2f;
	/// <summary>
	/// Length of direction_current when the star leaves RECHARGING or FOLLOWING_2; with no
	/// destination it sets how long the forward rising target vector is.
	/// </summary>
	float followingEndSpeedMod;
	/// <summary>
	/// Overwritten in Start from Utility, so Inspector values for this array are replaced.
	/// </summary>
	public Transform[] playerTr = new Transform[2];	//player, werewolf

	public Transform destinationTr;

	AudioContainer magicContainer;
	Color circleColor;
	Color sparkColor;
	public GameObject mybubble;
	public bool bubbleStar;
	public bool ArchitechStar = false;
	public bool Archactivated = false;

	public NewSoundManager mySoundManager;
	#endregion

	void Start () {
		chargedPartycles = new ParticleSystem[chargeParticleNum];
		// Gives falling stars a random direction and speed before their first FALLING frame.
		ResetFallingSpeedAndDirection ();
		playerTr [a] = Utility.GetATr();
		playerTr [b] = Utility.GetBTr();
		if(playerTr [a] == null || playerTr [b] == null )
			Debug.LogWarning("The playerTr of FallenStarRecharge is not assigned!");
		//以下為匯入
		myTr = transform;
		speedMax = speedMax_Norm;
		brightness = startBrightness;
		chargedPartycles [trail_id] = myTr.GetComponent<ParticleSystem> ();
		chargedPartycles [shortTrail_id] = myTr.Find ("ShortTrail").GetComponent<ParticleSystem> ();
		chargedPartycles [spark_id] = myTr.Find ("Spark").GetComponent<ParticleSystem> ();
		chargedPartycles [sphere_spark_id] = myTr.Find ("Sphere_spark").GetComponent<ParticleSystem> ();
		chargedPartycles [core_id] = myTr.Find ("Core").GetComponent<ParticleSystem> ();
		circleRenderer = myTr.Find ("Circle").GetComponent<Renderer> ();
		circleColor = circleRenderer.material.GetColor ("_TintColor");
		sparkColor = chargedPartycles [sphere_spark_id].GetComponent<Renderer> ().material.GetColor ("_TintColor");
		// The base emission rates are read before the falling-star multiplier is applied to the
		// systems.
		ShortTrailEmissionRate = chargedPartycles [shortTrail_id].emissionRate;
		TrailEmissionRate = chargedPartycles [trail_id].emissionRate;
		myState = STATE.NONE;
		if (isFalling) {
			rechargingTime = fallingStarRechargeTime;
			chargedPartycles [shortTrail_id].emissionRate = ShortTrailEmissionRate * fallingStarEmissionMod;
			chargedPartycles [trail_id].emissionRate = TrailEmissionRate * fallingStarEmissionMod;
		}
		
		// Architect stars start fully hidden; State_None turns the visuals back on once
		// Archactivated is set.
		if (ArchitechStar) {
			circleRenderer.enabled = false;
			chargedPartycles [trail_id].enableEmission = false;
			chargedPartycles [shortTrail_id].enableEmission = false;
			chargedPartycles [spark_id].enableEmission = false;
			chargedPartycles [sphere_spark_id].enableEmission = false;
			chargedPartycles [core_id].enableEmission = false;
		}
		mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
	}
	
	void Update () {
		//保險轉換
		if (catchUpRange != catchUpRangeEnd && CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.RISING) {
			catchUpRange = catchUpRangeEnd;
		}
		//狀態+++++++++++
		switch (myState) {
		case STATE.NONE:
			State_None ();
			break;		
		case STATE.FALLING:
			State_Falling ();
			break;
		case STATE.RECHARGING:
			State_Recharging ();
			break;
		case STATE.FOLLOWING_1:
			State_Following_1 ();
			break;
		case STATE.FOLLOWING_2:
			State_Following_2 ();
			break;
		case STATE.RISING:
			Sate_Rising();
			break;
		}
		if (isFalling)
			FallingStarFlash ();
		UpBoost ();
		// Runs after the state update and the flash, so this frame's brightness is what gets
		// drawn.
		circleRenderer.material.SetColor ("_TintColor", new Color(circleColor.r, circleColor.g, circleColor.b, brightness));
		chargedPartycles [sphere_spark_id].GetComponent<Renderer>().material.SetColor ("_TintColor",  new Color (sparkColor.r, sparkColor.g, sparkColor.b, brightness));
		Vibrant ();

	}
	/// <summary>
	/// Pushes both players forward while this star is following or rising and both players are
	/// within upBoostRange of it. Translate uses each player's own forward axis. The boost only
	/// builds while the second player's z is below constellationCheckpoint.maxZPos, and building it
	/// also raises hittingForcedEnd. In every other case the boost decays at the same rate.
	/// </summary>
	void UpBoost(){
		if (myState == STATE.FOLLOWING_1 || myState == STATE.FOLLOWING_2 || myState == STATE.RISING) {
			if (Vector3.Distance (playerTr [a].position, myTr.position) < upBoostRange && Vector3.Distance (playerTr [b].position, myTr.position) < upBoostRange) {
				if (playerTr [b].position.z < constellationCheckpoint.maxZPos) {
					upSpeedBoost += upSpeedBoostAc * Time.deltaTime;
					CharControl_upanddown2.hittingForcedEnd = true;

				} else {
					upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
				}
			} else {
				upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
			}
		} else {
			upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
		}
		upSpeedBoost = LimitValue (upSpeedBoost, 0f, upSpeedBoostMax);
		// No push while the end state is FALL, even if boost remains.
		if (upSpeedBoost > 0f && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.FALL) {
			playerTr [a].Translate (Vector3.forward * upSpeedBoost * Time.deltaTime);
			playerTr [b].Translate (Vector3.forward * upSpeedBoost * Time.deltaTime);
		}
	}
	/// <summary>
	/// Waits for a trigger to start recharging: a player coming within chargeRange (only before the
	/// ending and never for architect stars), the bubble's renderer being turned off, or
	/// Archactivated. A falling star instead starts FALLING once the second player's z passes its
	/// own z minus fallOutRange.
	/// </summary>
	void State_None(){//state none intend to wait for value change
		EndGameRisingFullScreenCharging ();

        if (!ArchitechStar)
        {
            if (Vector3.Distance(playerTr[a].position, myTr.position) < chargeRange || Vector3.Distance(playerTr[b].position, myTr.position) < chargeRange)
            {
                if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE)
                {
                    ToRecharging();
                }
            }
        }
		
		if (bubbleStar == true) {
			if (mybubble.GetComponent<Renderer> ().enabled == false)
				ToRecharging ();
		}
		else if (Archactivated == true) {
			// Re-enables the audio and every visual that Start hid for architect stars.
			this.GetComponent<AudioSource>().enabled = true;
			ToRecharging ();
			circleRenderer.enabled = true;
			chargedPartycles [trail_id].enableEmission = true;
			chargedPartycles [shortTrail_id].enableEmission = true;
			chargedPartycles [spark_id].enableEmission = true;
			chargedPartycles [sphere_spark_id].enableEmission = true;
			chargedPartycles [core_id].enableEmission = true;
		}

		// The state check stops a star that has just begun recharging this frame from being sent
		// to FALLING.
		if (isFalling && myState == STATE.NONE) {
			if(playerTr[b].position.z > myTr.position.z - fallOutRange){
				myState = STATE.FALLING;
			}
		}
	}
	/// <summary>
	/// Moves the star along its falling path. Contact with either player starts a flash; contact
	/// with the second player also sets hittingInitial unless that player is already hit.
	/// </summary>
	void State_Falling(){
		EndGameRisingFullScreenCharging ();
		Falling ();
		if (Vector3.Distance (playerTr [a].position, myTr.position) < chargeRange || Vector3.Distance (playerTr [b].position, myTr.position) < chargeRange) {
			//gettingShot
			if (Vector3.Distance (playerTr [b].position, myTr.position) < chargeRange && !CharControl_upanddown2.isHit)
				CharControl_upanddown2.hittingInitial = true;
			StartFallingStarFlash ();
		}
		// Recycles a star that has fallen fallOutRange behind the second player. Example: with the
		// player at z = 100, a star at z = 19 jumps to z = 179, with x near the players' midpoint
		// ±40.
		if (myTr.position.z < playerTr [b].position.z - fallOutRange) {
			myTr.position = new Vector3 ((playerTr [b].position.x + playerTr [a].position.x) / 2 + Random.Range (-xPosRandomRange, xPosRandomRange), myTr.position.y , myTr.position.z + fallOutRange * 2);
			ResetFallingSpeedAndDirection ();
		}

	}
	/// <summary>
	/// Restarts the recharge countdown and sends an energy flow from whichever player is nearer; on
	/// a tie the first player is used.
	/// </summary>
	void ToRecharging(){
		myState = STATE.RECHARGING;
	
		chargedPartycles [sphere_spark_id].enableEmission = true;
		rechargingTimer = rechargingTime;

		if (Vector3.Distance (myTr.position, playerTr [a].position) <= Vector3.Distance (myTr.position, playerTr [b].position))
			EmitEnergyFlow.Emit (playerTr [a], myTr, 135, 15, 1, 1);
		else
			EmitEnergyFlow.Emit (playerTr [b], myTr, 135, 15, 1, 1);

	}
	/// <summary>
	/// During the ending rise, any star the second player has reached or passed in z starts
	/// recharging.
	/// </summary>
	void EndGameRisingFullScreenCharging(){//當在ending時候 當werewolf的位置是此當下fallingStar的位置高的時候，就會進行recharging
		if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.RISING) {
				if (playerTr [b].position.z >= myTr.position.z) {
					ToRecharging () ;//因為in ending game他的rising速度有在set value不會讓客流執行reecharging ，所以把這行call到這裡
				}

		}
	}
	//fallingSatrFucntion
	void ResetFallingSpeedAndDirection(){//當正常percieve，outrange之後跑的function
		// x is random in [−0.7, 0.7] with z fixed at −1, so stars fall backward in z with a
		// sideways drift.
		fallingDirection = new Vector3 (Random.Range(-fallingDirectionRandomRange, fallingDirectionRandomRange), 0f, -1f);
		fallingSpeed = fallingSpeedSet * Random.Range (1 - fallingSpeedSetRandomMod, 1 + fallingSpeedSetRandomMod);
	}
	void Falling(){
		direction_target = Vector3.back;
		// Resetting direction_current and speed every frame means Moving only blends one frame's
		// worth toward Vector3.back and adds one frame of acceleration; neither builds up over
		// time.
		direction_current = fallingDirection;
		speed = fallingSpeed;

		Moving ();
	}
	/// <summary>
	/// Brightness climbs linearly from startBrightness to endBrightness over rechargingTime, then
	/// the star moves to FOLLOWING_1 or to RISING. Example: with rechargingTime 1 and 0.4 s left,
	/// brightness is 0.1 + 0.6 · 0.9 = 0.64.
	/// </summary>
	void State_Recharging(){//state recharging的意思是Moving，並且該table亮起的functino
		//等待一定時間回到flollowing狀態

		if (rechargingTimer < 0) {
			if (notFollow) {
				myState = STATE.RISING;
			}else
				myState = STATE.FOLLOWING_1;
			chargedPartycles [shortTrail_id].enableEmission =  true;
			chargedPartycles [trail_id].enableEmission = true;
			chargedPartycles [spark_id].enableEmission = true;
			// Gives the following state a minimum of minFollowingTime before it can hand over,
			// even if the player is already close.
			followingTimer = minFollowingTime;//to make star followingabriantle first
			followingEndSpeedMod = direction_current.magnitude;
		} else {
			brightness = startBrightness + (rechargingTime - rechargingTimer ) * (endBrightness - startBrightness) / rechargingTime;
			rechargingTimer -= Time.deltaTime;
		}

		if (isFalling) {
			// A falling star slows by fallingSpeedSet every rechargingTime seconds while it
			// recharges.
			fallingSpeed -= fallingSpeedSet / rechargingTime * Time.deltaTime;
			Falling ();
		}
	}

	void StartFallingStarFlash(){
		fallingStarIsFlashing = true;
		fallingStarFlashUp = true;
	}
	/// <summary>
	/// Brightness rises linearly from startBrightness to flashBrightness over flashTime and then
	/// falls back at the same rate. It overrides any other brightness change while the flash runs.
	/// A new StartFallingStarFlash during a flash only turns the direction back upward and keeps
	/// the current flashTimer.
	/// </summary>
	void FallingStarFlash(){
		if (fallingStarIsFlashing) {
			if (fallingStarFlashUp) {
				if (flashTimer <= flashTime) {
					brightness = startBrightness + (flashBrightness - startBrightness) * flashTimer / flashTime;
					flashTimer += Time.deltaTime;
				} else {
					flashTimer = flashTime;
					fallingStarFlashUp = false;

				}
			} else {
				if (flashTimer >= 0) {
					brightness = startBrightness + (flashBrightness - startBrightness) * flashTimer / flashTime;
					flashTimer -= Time.deltaTime;
				} else {
					fallingStarFlashUp = true;
					flashTimer = 0;
					fallingStarIsFlashing = false;
				}
			}
		}
	}
	void PlayAudio(){//we need to separate it from recharging
	}
	/// <summary>
	/// direction_target is the raw offset to the first player rather than a unit vector; Moving
	/// caps speed times its length, so the actual velocity still stays within speedMax.
	/// </summary>
	void State_Following_1(){//以亞伯價為目標
		direction_target = playerTr [a].position - myTr.position;

		Moving ();
		if (Vector3.Distance (myTr.position, playerTr [a].position) < catchUpRange && followingTimer <= 0) {
			myState = STATE.FOLLOWING_2;
			followingTimer = minFollowingTime;
			// Hands over to the second player only once it is within catchUpRange and
			// followingTimer has run out.
			CharControl_upanddown2.hittingForcedEnd = true;
		}
		followingTimer -= Time.deltaTime;
	}
	void State_Following_2(){//以狼價為目標

		direction_target = playerTr [b].position - myTr.position;

		Moving ();
		// Reaching the second player switches to RISING with the higher speed cap and records the
		// current direction length for a destination-less rise.
		if (Vector3.Distance (myTr.position, playerTr [b].position) <  catchUpRange && followingTimer <= 0) {
			myState = STATE.RISING;
			speedMax = speedMax_Rising;
			followingEndSpeedMod = direction_current.magnitude;
			CharControl_upanddown2.hittingForcedEnd = true;
			CameraManager.ZoomOut (10);
		}
		followingTimer -= Time.deltaTime;
	}
	void EndGameRisingSkipFollowingStep(){//當正式要在ending起飛時候，所有missiona的star transition state from recharging to rising
		if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.RISING) {
			myState = STATE.FOLLOWING_2;
		}
	}
	/// <summary>
	/// Rises forward, or steers toward destinationTr at half the offset. Within
	/// igniteConstellationRange of it, or below y = −160, the star ignites any puzzle star and a
	/// NONE LightStar, then begins to disappear. The LightStar state check limits the sound to the
	/// first such frame. Brightness then drops by 2 per second, and the object is destroyed after
	/// disappearTimer seconds.
	/// </summary>
	void Sate_Rising(){
		if (destinationTr == null) {
			direction_target = Vector3.forward * followingEndSpeedMod;
		} else {

			direction_target = (destinationTr.position - myTr.position) * 0.5f;
			if (Vector3.Distance (myTr.position, destinationTr.position) < igniteConstellationRange || myTr.position.y < - 160 ) {
				constellationPuzzleStar cPuzzleStar = destinationTr.GetComponent<constellationPuzzleStar>();
				if(cPuzzleStar != null){
					cPuzzleStar.isIgnited = true;
				}
				LightStar lightStar = destinationTr.GetComponent<LightStar>();
				if(lightStar != null && lightStar.myState == LightStar.STATE.NONE){
					lightStar.myState = LightStar.STATE.DARK;
					mySoundManager.PlayLv1Lv2Sounds(this.GetComponent<AudioSource>());
				}
				disappear = true;
				chargedPartycles [trail_id].enableEmission = false;
				chargedPartycles [shortTrail_id].enableEmission = false;
				chargedPartycles [spark_id].enableEmission = false;
				chargedPartycles [sphere_spark_id].enableEmission = false;
				myTr.Find ("Core").GetComponent<ParticleSystem>().enableEmission = false;
			}
		}

		if (disappear) {
			disappearTimer -= Time.deltaTime;
			brightness -= disappearBrightnessReduceRate * Time.deltaTime;
			if (disappearTimer < 0)
				Destroy (gameObject);
		}
		Moving ();
	}
	void Moving(){
		// Lerp with factor directionLerpRate·dt moves about 1.2 × dt of the way to the target each
		// frame.
		direction_current = Vector3.Lerp (direction_current, direction_target, directionLerpRate * Time.deltaTime);
		float direction_magnitude = direction_current.magnitude;
		// Caps speed × direction length at speedMax. Example: speedMax 50, direction length 2 and
		// speed 30 give 60 > 50, so speed becomes 25 and the velocity is 50. Below the cap, speed
		// grows by acc per second.
		if (speed * direction_magnitude < speedMax) {
			speed += acc * Time.deltaTime;
		}else if(speed * direction_magnitude > speedMax ){
			speed = speedMax / direction_magnitude;
		}

		myTr.position += direction_current * speed * Time.deltaTime;
    }

	//Falling Stuff

	float TrailEmissionRate;
	float ShortTrailEmissionRate;
	void Vibrant(){
		myTr.position = new Vector3 (myTr.position.x , myTr.position.y , myTr.position.z + A * Mathf.Sin(w * Time.time));
	}

	/// <summary>
	/// Clamps val into the range, swapping min and max first if they are given in reverse order.
	/// </summary>
	float LimitValue(float val, float min, float max){
		if (min > max) {
			float temp = min;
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
