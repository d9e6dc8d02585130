/*
 * Runs a star object through a per-frame state machine. It idles until either tracked transform
 * comes within chargeRange, brightens while recharging, then either chases the first and second
 * tracked transforms in turn before rising, or rises directly when it is a background or falling
 * star. A falling star drifts backward along z, can call CharacterManager.HitStart on contact,
 * flashes, and is moved further ahead when left behind. Moving steers a shared current direction
 * toward a per-state target and caps speed. On reaching destinationTr it marks a puzzle star or
 * light star, fades and destroys itself.
 */
using UnityEngine;

public class FallenStarRecharge : MonoBehaviour {

	//mercury
    enum STATE { NONE, FALLING, RECHARGING, FOLLOWING_1, FOLLOWING_2, RISING }
    /// <summary>
    /// Set to NONE in Start; Update dispatches on it each frame, and the state methods and
    /// ToRecharging change it.
    /// </summary>
    STATE myState;
    Transform myTr;
    /// <summary>
    /// Fixed indices 0 and 1 into playerTr; the same values are passed to CharacterManager for the
    /// matching transform.
    /// </summary>
    readonly int a = 0;
    readonly int b = 1;


    /// <summary>
    /// Distance from either tracked transform that starts recharging from NONE and, while falling,
    /// counts as a touch that starts the flash.
    /// </summary>
    float chargeRange = 6;

	public bool isFalling = false;

    bool hasHitOnce = false;

	/// <summary>
	/// Filled in Start from Utility; Start just logs a warning when either entry is null, and later
	/// methods read both positions directly.
	/// </summary>
	Transform[] playerTr = new Transform[2];

	/// <summary>
	/// Left at its default 0, so the trail is the particle system on this object; the other ids
	/// index child systems looked up by name in Start.
	/// </summary>
	int trail_id;
	int chargeParticleNum = 4;
	int shortTrail_id = 1;
	int spark_id = 2;
	int sphere_spark_id = 3;
	ParticleSystem[] chargedPartycles;
	Renderer circleRenderer;

    /// <summary>
    /// Forward push in units per second applied to both tracked transforms; UpBoost changes it by
    /// upSpeedBoostAc per second and clamps it to 0..upSpeedBoostMax, so from zero it reaches 10 in
    /// one second.
    /// </summary>
    float upSpeedBoost = 0;
    float upSpeedBoostMax = 10;
    float upSpeedBoostAc = 10;
    float upBoostRange = 10;


    /// <summary>
    /// Base emission rates read in Start, before falling stars scale them by
    /// fallingStarEmissionMod.
    /// </summary>
    float TrailEmissionRate;
    float ShortTrailEmissionRate;
    float fallingStarEmissionMod = 1f;

	/// <summary>
	/// Vibrant adds A*sin(w*time) to z every frame rather than setting an offset, so the per-frame
	/// nudge swings between -0.01 and 0.01 with a period of 2π/3, about 2.09 seconds.
	/// </summary>
	float A = 0.01f;		//振幅Amplitude
	float w = 3;		//角速度Angular speed

    float startBrightness = 0.1f;
    /// <summary>
    /// ResetFallingSpeedAndDirection multiplies this by a random factor in 0.75..1.25, so the
    /// default 10 gives 7.5 to 12.5.
    /// </summary>
    public float fallingSpeedSet = 10;
    float fallingSpeedSetRandomMod = 0.25f; //falling random
    /// <summary>
    /// A falling star leaves NONE once the second transform's z is above the star's z minus 80, and
    /// is respawned once the star is 80 below that transform.
    /// </summary>
    float fallOutRange = 80;
    float xPosRandomRange = 40;
    float fallingDirectionRandomRange = 0.7f;
    /// <summary>
    /// A touch counts as a hit when the transform's z is below the star's z plus this.
    /// </summary>
    float hitHeightOffSet = 3;
    public float hitRange = 3;
    float hitChangeDirectionRange = 1;

    //direction lerping
    public bool isBackground = false;
    public Transform destinationTr;
	/// <summary>
	/// Length of the brightness ramp in State_Recharging; Start replaces it with
	/// fallingStarRechargeTime for falling stars.
	/// </summary>
	float rechargingTime = 1;
	float fallingStarRechargeTime = 1;
    float endBrightness = 1;

    AudioContainer magicContainer;
    Color circleColor = new Color(); //original color of circle,which is _TintColor of material
    Color sparkColor = new Color();
    /// <summary>
    /// Written each frame as the alpha of both tints; recharging ramps it from 0.1 to 1, the flash
    /// moves it between 0.1 and 0.3, and disappearing lowers it by 2 per second.
    /// </summary>
    public float brightness;
    float fallingSpeed;
    Vector3 fallingDirection;
    float rechargingTimer;

    bool fallingStarIsFlashing = false;
    bool fallingStarFlashUp = true;
    float flashTimer = 0;
    float flashTime = 1.5f;
    float flashBrightness = 0.3f;

    //direction
    Vector3 direction_current = Vector3.forward;
    Vector3 direction_target;
    /// <summary>
    /// Fraction per second by which Moving blends the current direction toward the target; at 60
    /// frames per second each frame covers 0.02 of the remaining gap.
    /// </summary>
    float directionLerpRate = 1.2f;
    //direction set
    float acc = 1;
    float speed;
    /// <summary>
    /// Cap on speed times current direction length; raised from 50 to 75 when FOLLOWING_2 hands
    /// over to RISING.
    /// </summary>
    float speedMax;
    float speedMax_Norm = 50;
    float speedMax_Rising = 75;
    float followingTimer;
    float catchUpRange = 3;
    float catchUpRangeEnd = 30;
    /// <summary>
    /// Length of the current direction captured when following starts and ends; RISING without a
    /// destination aims straight forward scaled by it.
    /// </summary>
    float followingEndSpeedMod;
    float minFollowingTime = 0.5f;

    float igniteConstellationRange = 10;
    bool disappear = false;
    /// <summary>
    /// Seconds after disappear is set before the object is destroyed; falling by 2 per second, a
    /// brightness of 1 drops below zero after half a second.
    /// </summary>
    float disappearTimer = 5;
    float disappearBrightnessReduceRate = 2;
    float magicSoundDelay = 0.5f;
    // Use this for initialization
    void Start()
    {

        //mercury
        playerTr[a] = Utility.GetATr();
        playerTr[b] = Utility.GetBTr();

        if (playerTr[a] == null || playerTr[b] == null)
        {
            Debug.LogWarning("Char no found!");
        }
        // Sized by chargeParticleNum 4 to hold ids 0 through 3.
        chargedPartycles = new ParticleSystem[chargeParticleNum];


        // Does not touch myTr, so it can run before myTr is assigned.
        ResetFallingSpeedAndDirection();
        if (playerTr[a] == null || playerTr[b] == null)
			Debug.LogWarning("The playerTr of FallenStarRecharge is not assigned!");

        myTr = transform;


        speedMax = speedMax_Norm;
		brightness = startBrightness;

		//initialize particle systems
		chargedPartycles [trail_id] = myTr.GetComponent<ParticleSystem> ();
		chargedPartycles [shortTrail_id] = myTr.Find ("ShortTrail").GetComponent<ParticleSystem> ();
		chargedPartycles [spark_id] = myTr.Find ("Spark").GetComponent<ParticleSystem> ();
		chargedPartycles [sphere_spark_id] = myTr.Find ("Sphere_spark").GetComponent<ParticleSystem> ();

		circleRenderer = myTr.Find ("Circle").GetComponent<Renderer> ();
		// Tint colours are kept so Update can reuse their rgb and replace only the alpha with
		// brightness.
		circleColor =  circleRenderer.material.GetColor ("_TintColor");
        sparkColor = chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.GetColor("_TintColor");
        ShortTrailEmissionRate = chargedPartycles [shortTrail_id].emissionRate;
		TrailEmissionRate = chargedPartycles [trail_id].emissionRate;

        myState = STATE.NONE;
        // Falling stars keep the emission scaling and recharge time chosen here for their whole
        // life.
        if (isFalling)
        {
            rechargingTime = fallingStarRechargeTime;
            chargedPartycles[shortTrail_id].emissionRate = ShortTrailEmissionRate * fallingStarEmissionMod;
            chargedPartycles[trail_id].emissionRate = TrailEmissionRate * fallingStarEmissionMod;
        }

        magicContainer = myTr.Find("Container_Magic").GetComponent<AudioContainer>();
    }

    void Update()
    {
        switch (myState)
        {
            case STATE.NONE:
                State_None();
                break;
            case STATE.FALLING:
                State_Falling();
                break;
            case STATE.RECHARGING:
                State_Recharging();
                break;
            case STATE.FOLLOWING_1:
                State_Following_1();
                break;
            case STATE.FOLLOWING_2:
                State_Following_2();
                break;
            case STATE.RISING:
                Sate_Rising();
                break;
        }

        // Falling stars get brightness from the flash and never receive the forward boost.
        if (isFalling)
            FallingStarFlash();
        else
            UpBoost();

        //Change brightness of circle
        circleRenderer.material.SetColor("_TintColor", new Color(circleColor.r, circleColor.g, circleColor.b, brightness));
        chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(sparkColor.r, sparkColor.g, sparkColor.b, brightness));

        // Runs after the state step, so the wobble is added on top of that frame's movement.
        Vibrant();
    }

    void UpBoost()
    {
        // The boost grows only while the star is following or rising, both transforms are within
        // upBoostRange and the second is below constellationCheckpoint.maxZPos; every other case
        // shrinks it.
        if (myState == STATE.FOLLOWING_1 || myState == STATE.FOLLOWING_2 || myState == STATE.RISING)
        {
            if (Vector3.Distance(playerTr[a].position, myTr.position) < upBoostRange && Vector3.Distance(playerTr[b].position, myTr.position) < upBoostRange)
            {
                if (playerTr[b].position.z < constellationCheckpoint.maxZPos)
                {
                    upSpeedBoost += upSpeedBoostAc * Time.deltaTime;

                    // Called each frame the boost grows, not just once.
                    CharacterManager.HitForceEnd(a);
                }
                else
                {
                    upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
                }
            }
            else
            {
                upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
            }
        }
        else
        {
            upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
        }

        // Clamping here keeps repeated decreases from going negative; 0 and 10 bound it.
        upSpeedBoost = LimitValue(upSpeedBoost, 0, upSpeedBoostMax);

        if (upSpeedBoost > 0)
        {
            // Translate uses each transform's local forward axis.
            playerTr[a].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
            playerTr[b].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
        }
    }

    void State_None()
    {
        //Enter recharging state
        if ((Vector3.Distance(playerTr[a].position, myTr.position) < chargeRange ||
            Vector3.Distance(playerTr[b].position, myTr.position) < chargeRange))
        {
            // ToRecharging changes the state, so the falling check below is skipped in this frame.
            ToRecharging();
        }

        //Falling
        if (isFalling && myState == STATE.NONE)
            if (playerTr[b].position.z > myTr.position.z - fallOutRange)
                myState = STATE.FALLING;
    }
    void State_Falling()
    {

        //Falling
        Falling();

        //Hit
        if ((Vector3.Distance(playerTr[a].position, myTr.position) < chargeRange || Vector3.Distance(playerTr[b].position, myTr.position) < chargeRange))
        {
            // hasHitOnce lets one hit through per fall, whichever transform touches first; the
            // second one is also skipped while AIState is INTENT.
            if (Vector3.Distance(playerTr[a].position, myTr.position) < hitRange)
            {
                if (playerTr[a].position.z < myTr.position.z + hitHeightOffSet && hasHitOnce == false)//hit
                {
                    if (CharacterManager.gameStage != CharacterManager.STAGE.END)
                        CharacterManager.HitStart(a);

                    hasHitOnce = true;
                }
            }
            if (Vector3.Distance(playerTr[b].position, myTr.position) < hitRange)
            {
                if (playerTr[b].position.z < myTr.position.z + hitHeightOffSet && hasHitOnce == false)//hit
                {
                    if (CharacterManager.gameStage != CharacterManager.STAGE.END && CharacterManager.AIState != CharacterManager.AISTATE.INTENT)
                    {
                        CharacterManager.HitStart(b);
                    }

                    hasHitOnce = true;
                }
            }

            // Any touch within chargeRange restarts the flash, hit or not.
            StartFallingStarFlash();
        }
        //Reset falling point
        if (CharacterManager.gameStage == CharacterManager.STAGE.END)
        {
            // During the END stage, passing the star switches straight to RECHARGING without
            // ToRecharging, so rechargingTimer keeps its previous value.
            if (playerTr[a].position.z > myTr.position.z || playerTr[b].position.z > myTr.position.z)
            {
                myState = STATE.RECHARGING;
            }
        }
        if (myTr.position.z < playerTr[b].position.z - fallOutRange)
            ResetFallingStar();
    }
    void ResetFallingStar()
    {
        // Respawns at the two transforms' mean x plus up to ±40, same y, 160 further along z,
        // which puts it up to about 80 ahead of the second transform.
        myTr.position = new Vector3((playerTr[b].position.x + playerTr[a].position.x)/2 + Random.Range(-xPosRandomRange, xPosRandomRange),
            myTr.position.y,
            myTr.position.z + fallOutRange * 2);

        ResetFallingSpeedAndDirection();
        hasHitOnce = false;
    }
    void ToRecharging()
    {
        myState = STATE.RECHARGING;
        // The sphere spark starts here; the trail, short trail and spark start when recharging
        // ends.
        chargedPartycles[sphere_spark_id].enableEmission = true;
        rechargingTimer = rechargingTime;
    }
    void ResetFallingSpeedAndDirection()
    {
        // Any nonzero x makes this longer than 1 (about 1.22 for x 0.7), and Moving scales
        // distance by that length.
        fallingDirection = new Vector3(Random.Range(-fallingDirectionRandomRange, fallingDirectionRandomRange), 0, -1);
        fallingSpeed = fallingSpeedSet * Random.Range(1 - fallingSpeedSetRandomMod, 1 + fallingSpeedSetRandomMod);
    }
    void Falling()
    {
        // Direction and speed are reset each frame, so Moving's lerp toward back and its
        // acceleration affect that frame and do not build up.
        direction_target = Vector3.back;
        direction_current = fallingDirection;
        speed = fallingSpeed;
        Moving();
    }

    void State_Recharging()
    {
        // The timer can go below zero by up to one frame's delta before this branch runs.
        if (rechargingTimer < 0)
        {
            if (isBackground || isFalling)
                myState = STATE.RISING;
            else
                myState = STATE.FOLLOWING_1;

            chargedPartycles[shortTrail_id].enableEmission = true;//主光柱
            chargedPartycles[trail_id].enableEmission = true;
            chargedPartycles[spark_id].enableEmission = true;

            followingTimer = minFollowingTime;
            // Stored so RISING without a destination keeps the direction length the star had when
            // following began.
            followingEndSpeedMod = direction_current.magnitude;
            // PlayAudio is called by name after magicSoundDelay seconds.
            Invoke("PlayAudio", magicSoundDelay);
        }
        else
        {
            // Linear ramp: with rechargingTime 1 and the timer at 0.25, brightness is 0.1 + 0.75 *
            // 0.9 = 0.775.
            brightness = startBrightness + (rechargingTime - rechargingTimer) * (endBrightness - startBrightness) / rechargingTime;
            rechargingTimer -= Time.deltaTime;
        }
        if (isFalling)
        {
            // Slows the fall by fallingSpeedSet every rechargingTime seconds; with defaults 10 and
            // 1, a speed of 10 reaches zero in one second.
            fallingSpeed -= fallingSpeedSet / rechargingTime * Time.deltaTime;
            Falling();
        }
    }

    void StartFallingStarFlash()
    {
        fallingStarIsFlashing = true;
        fallingStarFlashUp = true;
    }
    void FallingStarFlash()
    {
        // The flash rises over flashTime, then falls back over the same time, and clears itself at
        // the end.
        if (fallingStarIsFlashing)
        {
            if (fallingStarFlashUp)
            {
                if (flashTimer <= flashTime)
                {
                    // Example: flashTimer 0.75 of 1.5 gives 0.1 + 0.2 * 0.5 = 0.2.
                    brightness = startBrightness + (flashBrightness - startBrightness) * flashTimer / flashTime;
                    flashTimer += Time.deltaTime;
                }
                else
                {
                    // Holding the timer at flashTime keeps the way down starting from the peak.
                    flashTimer = flashTime;
                    fallingStarFlashUp = false;
                }
            }
            else
            {
                if (flashTimer >= 0)
                {
                    brightness = startBrightness + (flashBrightness - startBrightness) * flashTimer / flashTime;
                    flashTimer -= Time.deltaTime;
                }
                else
                {
                    fallingStarFlashUp = true;
                    flashTimer = 0;
                    fallingStarIsFlashing = false;
                }
            }
        }
    }

    void PlayAudio()
    {
        magicContainer.PlayRandomWithoutRepeat();
    }

    void State_Following_1()
    {
        direction_target = playerTr[a].position - myTr.position;
        Moving();
        // followingTimer makes the star chase for at least minFollowingTime even if it starts
        // within catchUpRange.
        if (Vector3.Distance(myTr.position, playerTr[a].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.FOLLOWING_2;
            followingTimer = minFollowingTime;

            // Ends the hit state of the first transform as soon as the star reaches it.
            CharacterManager.HitForceEnd(a);
        }
        followingTimer -= Time.deltaTime;
    }
    void State_Following_2()
    {
        direction_target = playerTr[b].position - myTr.position;
        Moving();
        if (Vector3.Distance(myTr.position, playerTr[b].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.RISING;
            // Raising the cap lets the rising leg move faster than the chase.
            speedMax = speedMax_Rising;
            followingEndSpeedMod = direction_current.magnitude;

            CharacterManager.HitForceEnd(b);
        }
        followingTimer -= Time.deltaTime;
    }
    void EndGameRisingSkipFollowingStep()
    {
    }
    /// <summary>
    /// Heads forward or toward destinationTr, ignites it when within igniteConstellationRange or
    /// below y -50, then fades and destroys the object while still moving.
    /// </summary>
    void Sate_Rising()
    {
        if (destinationTr == null)
        {
            direction_target = Vector3.forward * followingEndSpeedMod;
        }
        else
        {
            // Halving the offset makes the target shorter as the star closes in, and Moving's cap
            // scales with that length.
            direction_target = (destinationTr.position - myTr.position) * 0.5f;
        }

        if (destinationTr != null)
            if (Vector3.Distance(myTr.position, destinationTr.position) < igniteConstellationRange || myTr.position.y < -50)
            {
                // The destination may carry either component; each present one is updated, and a
                // LightStar changes only from NONE to DARK.
                constellationPuzzleStar puzzleStar = destinationTr.GetComponent<constellationPuzzleStar>();
                if (puzzleStar != null)
                {
                    puzzleStar.isIgnited = true;
                }
                LightStar lightStar = destinationTr.GetComponent<LightStar>();
                if (lightStar != null && lightStar.myState == LightStar.STATE.NONE)
                {
                    lightStar.myState = LightStar.STATE.DARK;
                }


                // Set every frame while in range; the timer and fade below keep running once it is
                // true.
                disappear = true;
                chargedPartycles[trail_id].enableEmission = false;//主光柱
                chargedPartycles[shortTrail_id].enableEmission = false;
                chargedPartycles[spark_id].enableEmission = false;
                chargedPartycles[sphere_spark_id].enableEmission = false;
                myTr.Find("Core").GetComponent<ParticleSystem>().enableEmission = false;
            }

        if (disappear)
        {
            disappearTimer -= Time.deltaTime;
            brightness -= disappearBrightnessReduceRate * Time.deltaTime;
            if (disappearTimer < 0)
                Destroy(this.gameObject);
        }
        // Still called after the fade starts, so the star keeps moving until it is destroyed.
        Moving();
    }


    void Moving()
    {
        // Changes the shared current direction, so later states start from wherever the last one
        // left it.
        direction_current = Vector3.Lerp(direction_current, direction_target, directionLerpRate * Time.deltaTime);
        float dirctionMod = direction_current.magnitude;

        // Caps speed times direction length: with speedMax 50 and length 1.22, speed is cut to
        // about 41; below the cap it grows by acc per second.
        if (speed * dirctionMod < speedMax)
            speed += acc * Time.deltaTime;
        else if (speed * dirctionMod > speedMax)
            speed = speedMax / dirctionMod;

        // Step length per frame is direction length times speed times delta time.
        myTr.position += direction_current * speed * Time.deltaTime;
    }

    /// <summary>
    /// Adds to z rather than setting it, so the motion is a cumulative sine nudge.
    /// </summary>
    void Vibrant()
    {
        myTr.position = new Vector3(myTr.position.x,
            myTr.position.y,
            myTr.position.z + A * Mathf.Sin(w * Time.time));
    }

    float LimitValue(float val, float min, float max)
    {
        // Swaps reversed bounds so the clamp still works when min is above max.
        if (min > max)
        {
            float c = min;
            min = max;
            max = c;
        }

        if (val > max)
            val = max;
        else if (val < min)
            val = min;
        return val;
    }
}
