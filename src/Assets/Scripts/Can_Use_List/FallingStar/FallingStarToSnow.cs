/*
 Class for falling stars for Christmas scene to transfer to snow
 */ 
using UnityEngine;

/// <summary>
/// Each instance runs one star through a per-frame state machine. A falling star drops along -z and
/// turns into snow on its first hit. A resting star brightens when a player comes close, chases
/// playerTr[_1P], then playerTr[_2P], then rises toward destinationTr and destroys itself. Update
/// also pushes both players forward while they stay near a chasing star, and fades the emitters
/// once the star's z is below ToSnowHeight.
/// </summary>
public class FallingStarToSnow : MonoBehaviour {
    // for all falling star to control 
    // state
    enum STATE
    {
        /// <summary>
        /// Update dispatches on this value. Start sets NONE, and every other state is entered only
        /// from the State_ methods and ToRecharging.
        /// </summary>
        NONE,FALLING,RECHARGING,FOLLOWING_1,FOLLOWING_2,RISING
    }
    private STATE myState;
    // original position
    private Transform myTr;
    // character
    public Transform[] playerTr= new Transform[2];
    /// <summary>
    /// Index into playerTr. The state methods and UpBoost read both entries, so both must be
    /// assigned.
    /// </summary>
    readonly int _1P = 0;
    readonly int _2P = 1;
    // charge range
    private float chargeRange = 6f; // [check] charge range
    // emitters
    private int chargeParticleNum = 4; // [check] equal to number of charged emitter type

    /// <summary>
    /// Slots in chargedPartycles. The four ids must stay distinct and below chargeParticleNum, or
    /// Start overwrites or overruns the array.
    /// </summary>
    private int trail_id = 0;
    private int shortTrail_id = 1;
    private int spark_id = 2;
    private int sphere_spark_id= 3;
    private ParticleSystem[] chargedPartycles;
    private ParticleSystem mySnow;
    private ParticleSystem mySnowTrail;

    private Renderer circleRenderer;
    /// <summary>
    /// Forward speed that UpBoost adds to both players. It is kept between 0 and upSpeedBoostMax
    /// and changes by upSpeedBoostAc per second.
    /// </summary>
    private float upSpeedBoost;
    private float upSpeedBoostMax = 10f;
    private float upSpeedBoostAc = 10f;
    private float upBoostRange = 10f;

    /// <summary>
    /// Read in Start before any scaling, so the falling-star multiplier applies to the authored
    /// rates.
    /// </summary>
    private float TrailEmissionRate;
    private float ShortTrailEmissionRate;
    private float fallingStarEmissionMod = 1f;

    public Transform destinationTr;
    // star from falling star
    public bool isFalling;
    public bool isBackground; // if falling star's origin is background star
    // if fallingstar is hitting player
    private bool hasHitOnce;
    public float ToSnowHeight = 2250f;
    public float particleDecreaseSpeed = 10f;
    AudioContainer magicContainer;

    // float vibration
    private float A=0.01f; // Amp
    private float w=3f; // Omega
    // brightness of sparkle
    // charged falling star for christmas
    private float startBrightness=0.1f,rechargingTime=1f,fallingStarRechargeTime=1f,endBrightness=1f;
    /// <summary>
    /// Written as the alpha of the circle and sphere-spark tint every Update. Recharging, flashing
    /// and disappearing each overwrite it.
    /// </summary>
    public float brightness;
    // falling
    private float fallingSpeed,fallingSpeedSet=10f,fallingSpeedSetRandomMod=0.25f;
    private Vector3 fallingDirection;
    /// <summary>
    /// Also serves as the look-ahead: State_None starts the fall once playerTr[_2P] is less than
    /// this distance below the star.
    /// </summary>
    private float fallOutRange=80; // if star is behind this distance, relocate it
    private float xPosRandomRange=40f;
    private float fallingDirectionRandomRange=0.7f;
    // recharging
    private Color circleColor,sparkColor;
    private float rechargingTimer;
    /// <summary>
    /// A hit counts only while the player's z is below the star's z plus this offset.
    /// </summary>
    private float hitHeightOffSet=3.0f;
    // falling star flash
    private bool fallingStarIsFlashing;
    private bool fallingStarFlashUp=true;
    /// <summary>
    /// A flash ramps brightness from startBrightness up to flashBrightness over flashTime seconds,
    /// then back down.
    /// </summary>
    private float flashTime=1.5f;
    private float flashTimer;
    private float flashBrightness=0.3f;

    // hit
    private float hitRange=6f;


    // following/rising
    Vector3 direction_current = Vector3.forward;
    /// <summary>
    /// direction_current is both heading and speed scale. Moving multiplies speed by its length, so
    /// it is not normalized.
    /// </summary>
    Vector3 direction_target;
    float directionLerpRate = 1.2f;
    float speed;
    float acc = 1f;
    /// <summary>
    /// Cap on actual travel speed, which is speed times heading length. It is raised to
    /// speedMax_Rising only on leaving FOLLOWING_2, so a background star that rises straight from
    /// recharging keeps the normal cap.
    /// </summary>
    float speedMax;
    float speedMax_Norm = 50f;
    float speedMax_Rising = 75f;
    float catchUpRange=3f;
    float catchUpRangeEnd = 30f;
    float followingTimer;
    /// <summary>
    /// Minimum seconds spent chasing each player before a catch-up counts, so a star already inside
    /// catchUpRange cannot skip a step at once.
    /// </summary>
    float minFollowingTime=0.5f;
    /// <summary>
    /// Heading length saved when rising begins. With no destinationTr, the rise target keeps this
    /// length.
    /// </summary>
    float followingEndSpeedMod;
    float igniteConstellationRange = 10.0f;
    bool disappear;
    float disappearTimer = 5.0f;
    float disappearBrightnessReduceRate = 2.0f;

    private float magicSoundDelay = 0.5f;

    // Use this for initialization
    void Start () {
        // initialize partycles
        chargedPartycles = new ParticleSystem[chargeParticleNum];

        // initialize falling speed and speed
        ResetFallingSpeedAndDirection();
        if (playerTr[_1P] == null || playerTr[_2P] == null)
        {
            Debug.LogWarning("The playerTr of FallenStarRecharge is not assigned!");
        }

        // myTr
        myTr = transform;
        speedMax = speedMax_Norm;
        // brightness
        brightness = startBrightness;

        // emitters
        chargedPartycles[trail_id] = myTr.GetComponent<ParticleSystem>();
        // Transform.Find returns null for a missing child, so each named child must exist or
        // GetComponent throws here.
        chargedPartycles[shortTrail_id] = myTr.Find("ShortTrail").GetComponent<ParticleSystem>();
        chargedPartycles[spark_id] = myTr.Find("Spark").GetComponent<ParticleSystem>();
        chargedPartycles[sphere_spark_id] = myTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
        mySnow = myTr.Find("Snow").GetComponent<ParticleSystem>();
        mySnowTrail = myTr.Find("SnowTrail").GetComponent<ParticleSystem>();
        // Snow stays off until BecomeSnow enables it after a hit.
        mySnow.enableEmission = false;

        // render
        circleRenderer = myTr.Find("Circle").GetComponent<Renderer>();
        // The original tint colours are kept so Update can rewrite only the alpha.
        circleColor = circleRenderer.material.GetColor("_TintColor");
        sparkColor = chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.GetColor("_TintColor");

        // get original emission rate
        ShortTrailEmissionRate = chargedPartycles[shortTrail_id].emissionRate;
        TrailEmissionRate = chargedPartycles[trail_id].emissionRate;

        // initialize state
        myState = STATE.NONE;;
        // Falling stars use fallingStarRechargeTime and scaled trail rates. With the defaults of 1
        // for both, the values are unchanged.
        if (isFalling)
        {
            rechargingTime = fallingStarRechargeTime;
            chargedPartycles[shortTrail_id].emissionRate = ShortTrailEmissionRate * fallingStarEmissionMod;
            chargedPartycles[trail_id].emissionRate = TrailEmissionRate * fallingStarEmissionMod;
        }
        // The Container_Magic child is required; PlayAudio plays its AudioContainer after
        // recharging.
        magicContainer = myTr.Find("Container_Magic").GetComponent<AudioContainer>();
    }
	
	// Update is called once per frame
	void Update () {
        // state machine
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
        // Runs after the state step, so a flash started this frame takes effect immediately.
        if (isFalling) { FallingStarFlash();}
        // Runs in every state, so the boost can decay back to zero after chasing ends.
        UpBoost();

        // Applied after the state step and the flash, so whichever of them wrote brightness last
        // this frame is what gets shown.
        circleRenderer.material.SetColor("_TintColor", new Color(circleColor.r, circleColor.g, circleColor.b, brightness));
        chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(sparkColor.r, sparkColor.g, sparkColor.b, brightness));
        // Runs after movement and nudges z a little every frame.
        Vibrant();
        // Checked in every state. Below ToSnowHeight, ToSnow lowers the emission rates again on
        // each frame.
        if (myTr.position.z < ToSnowHeight)
        {
            ToSnow();
        }
    }
    /************************************************************
     Character state
    *************************************************************/
    void UpBoost() // boost when two of the characters
    {
        // The boost builds only while the star chases or rises, both players are within
        // upBoostRange of it, and playerTr[_2P] is below constellationCheckpoint.maxZPos. In every
        // other case it decays at the same rate.
        if (myState==STATE.FOLLOWING_1 || myState == STATE.FOLLOWING_2 || myState==STATE.RISING)
        {
            if (Vector3.Distance(playerTr[_1P].position, myTr.position) < upBoostRange && Vector3.Distance(playerTr[_2P].position, myTr.position) < upBoostRange)
            {
                if(playerTr[_2P].position.z < constellationCheckpoint.maxZPos)
                {
                    upSpeedBoost += upSpeedBoostAc * Time.deltaTime;
                    // Called on every boosting frame, not just once.
                    CharacterManager.HitForceEnd(_1P);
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
        // Clamped to [0, upSpeedBoostMax]. For example, 0.5 s of boosting from zero gives 5, which
        // moves each player 5 units per second.
        upSpeedBoost = LimitValue(upSpeedBoost, 0, upSpeedBoostMax);
        if(upSpeedBoost > 0)
        {
            // Transform.Translate defaults to local space, so each player moves along its own
            // forward axis.
            playerTr[_1P].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
            playerTr[_2P].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
        }
    }
    void State_None()
    {
        // The range check comes first, so a star that is both in range and eligible to fall starts
        // recharging instead of falling.
        if (Vector3.Distance(playerTr[_1P].position, myTr.position) < chargeRange || Vector3.Distance(playerTr[_2P].position, myTr.position) < chargeRange)
        {
            ToRecharging();
        }
        // A resting falling star starts to fall once playerTr[_2P] passes the star's z minus
        // fallOutRange. A star at z 500 starts when that player passes 420.
        if (isFalling && myState == STATE.NONE)
        {
            if (playerTr[_2P].position.z > myTr.position.z - fallOutRange)
            {
                myState = STATE.FALLING;
            }
        }
    }
    void State_Falling()
    {
        Falling();
        // A falling star never enters RECHARGING. Since chargeRange and hitRange are both 6, the
        // first player inside that range and below the height offset triggers HitStart, and the
        // star turns to snow.
        if(Vector3.Distance(playerTr[_1P].position,myTr.position) < chargeRange || Vector3.Distance(playerTr[_2P].position, myTr.position) < chargeRange)
        {
            if (Vector3.Distance(playerTr[_1P].position, myTr.position) < hitRange)
            {
                if (playerTr[_1P].position.z < myTr.position.z + hitHeightOffSet)
                {
                    // Only ResetFallingStar clears hasHitOnce. If both players are in range at
                    // once, only playerTr[_1P] is registered.
                    if (!hasHitOnce)
                    {
                        CharacterManager.HitStart(_1P);
                        hasHitOnce = true;
                        BecomeSnow();
                    }
                }
            }
            if (Vector3.Distance(playerTr[_2P].position, myTr.position) < hitRange)
            {
                if (playerTr[_2P].position.z < myTr.position.z + hitHeightOffSet)
                {
                    if (!hasHitOnce)
                    {
                        CharacterManager.HitStart(_2P);
                        hasHitOnce = true;
                        BecomeSnow();
                    }
                }
            }
            // Called every frame while a player is in range. This re-raises the ramp-up flag, so
            // brightness holds near flashBrightness until both players leave.
            StartFallingStarFlash();
        }
        
        // Once the star is more than fallOutRange below playerTr[_2P], it is moved back above the
        // players for another pass.
        if (myTr.position.z < playerTr[_2P].position.z - fallOutRange)
        {
            ResetFallingStar();
        }
    }
    void ResetFallingStar()
    {
        // The new x is the players' midpoint plus up to ±xPosRandomRange, and z rises by twice
        // fallOutRange. With playerTr[_2P] at 100, a star at 19 moves to 179, about 80 above that
        // player.
        myTr.position = new Vector3((playerTr[_2P].position.x + playerTr[_1P].position.x) / 2 + UnityEngine.Random.Range(-xPosRandomRange, xPosRandomRange), myTr.position.y, myTr.position.z + fallOutRange * 2);
        ResetFallingSpeedAndDirection();
        hasHitOnce = false;
    }
    void ToRecharging()
    {
        myState = STATE.RECHARGING;
        // The sphere spark shows while charging; the trail emitters are enabled only when
        // recharging ends.
        chargedPartycles[sphere_spark_id].enableEmission = true;
        rechargingTimer = rechargingTime;
    }

    void ResetFallingSpeedAndDirection()
    {
        // Heading is -z with a random sideways x in ±0.7, so its length runs from 1 to about 1.22
        // and scales travel speed in Moving.
        fallingDirection = new Vector3(UnityEngine.Random.Range(-fallingDirectionRandomRange, fallingDirectionRandomRange), 0, -1);
        fallingSpeed = fallingSpeedSet * UnityEngine.Random.Range(1 - fallingSpeedSetRandomMod, 1 + fallingSpeedSetRandomMod);
    }
    void Falling()
    {
        // Resetting direction_current and speed each frame keeps the fall on a fixed path. Moving
        // only lerps one frame toward straight back and adds one frame of acceleration.
        direction_target = Vector3.back;
        direction_current = fallingDirection;
        speed = fallingSpeed;
        Moving();
    }
    void State_Recharging()
    {
        // After rechargingTime seconds the star leaves: background stars rise directly, and the
        // others first chase both players.
        if (rechargingTimer < 0)
        {
            if (isBackground)
            {
                myState = STATE.RISING;
            }
            else
            {
                myState = STATE.FOLLOWING_1;
            }
            chargedPartycles[shortTrail_id].enableEmission = true;
            chargedPartycles[trail_id].enableEmission = true;
            chargedPartycles[spark_id].enableEmission = true;

            // Captured for background stars that rise right away; chasing stars capture it again
            // in State_Following_2.
            followingTimer = minFollowingTime;
            followingEndSpeedMod = direction_current.magnitude;
            // Invoke finds the method by name, so renaming PlayAudio stops the sound without any
            // error.
            Invoke("PlayAudio", magicSoundDelay);
        }
        else
        {
            // Linear ramp from startBrightness to endBrightness. With 0.1, 1 and rechargingTime 1,
            // a timer of 0.5 gives 0.1 + 0.5 × 0.9 = 0.55.
            brightness = startBrightness + (rechargingTime - rechargingTimer) * (endBrightness - startBrightness) / rechargingTime;
            rechargingTimer -= Time.deltaTime;

        }
        if (isFalling)
        {
            // A falling star keeps moving while it charges and loses fallingSpeedSet over
            // rechargingTime, which is 10 per second by default.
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
        // The same linear formula applies both ways. At flashTimer 0.75 it gives 0.1 + 0.2 × 0.5 =
        // 0.2.
        if (fallingStarIsFlashing)
        {
            if (fallingStarFlashUp)
            {
                if (flashTimer <= flashTime)
                {
                    brightness =  startBrightness + (flashBrightness - startBrightness) * flashTimer / flashTime;
                    flashTimer += Time.deltaTime;
                }
                else
                {
                    // Pinned to the peak, so the way down starts from exactly flashBrightness.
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
                    // Reset so the next StartFallingStarFlash ramps up from zero.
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
        // The target is the raw offset, so heading length, and with it travel speed, drops as the
        // star closes in.
        direction_target = playerTr[_1P].position - myTr.position;
        Moving();
        // Catching up needs the star within catchUpRange and at least minFollowingTime spent in
        // this state.
        if (Vector3.Distance(myTr.position, playerTr[_1P].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.FOLLOWING_2;
            followingTimer = minFollowingTime;
            CharacterManager.HitForceEnd(_1P);
        }
        followingTimer -= Time.deltaTime;
    }
    void State_Following_2()
    {
        direction_target = playerTr[_2P].position - myTr.position;
        Moving();
        if (Vector3.Distance(myTr.position, playerTr[_2P].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.RISING;
            // Rising gets the higher speed cap, and the heading length at catch-up is saved for a
            // rise with no destination.
            speedMax = speedMax_Rising;
            followingEndSpeedMod = direction_current.magnitude;
            CharacterManager.HitForceEnd(_2P);
        }
        followingTimer -= Time.deltaTime;

    }
    void EndGameRisingSkipFollowingStep()
    {
    }
    void Sate_Rising()
    {
        // With no destination, the star drifts toward +z at the saved length and never reaches the
        // disappear branch.
        if (destinationTr == null)
        {
            direction_target = Vector3.forward * followingEndSpeedMod;
        }
        else
        {
            // The target is half the offset, so travel speed falls as the star nears
            // destinationTr.
            direction_target = (destinationTr.position - myTr.position)*0.5f;
            // On arrival within igniteConstellationRange, or below y -50, whichever component the
            // destination carries is lit: a constellationPuzzleStar is ignited, and a LightStar
            // still in NONE moves to DARK.
            if (Vector3.Distance(myTr.position, destinationTr.position) < igniteConstellationRange || myTr.position.y < -50)
            {
                var myConstellationStar = destinationTr.GetComponent<constellationPuzzleStar>();
                if(myConstellationStar != null)
                {
                    myConstellationStar.isIgnited = true;
                }
                var myLightStar = destinationTr.GetComponent<LightStar>();
                if(myLightStar != null && myLightStar.myState == LightStar.STATE.NONE) { myLightStar.myState = LightStar.STATE.DARK; }
                // This branch repeats every frame while in range; only the countdown below
                // advances.
                disappear = true;
                chargedPartycles[trail_id].enableEmission = false;
                chargedPartycles[shortTrail_id].enableEmission = false;
                chargedPartycles[spark_id].enableEmission = false;
                chargedPartycles[sphere_spark_id].enableEmission = false;
                myTr.Find("Core").GetComponent<ParticleSystem>().enableEmission = false;
            }
        }
        if (disappear)
        {
            disappearTimer -= Time.deltaTime;
            // Alpha falls by 2 per second, so from 1 it reaches zero in half a second, long before
            // the 5-second timer destroys the object.
            brightness -= disappearBrightnessReduceRate * Time.deltaTime;
            if (disappearTimer < 0)
            {
                Destroy(gameObject);
            }
        }
        Moving();
    }
    // basic moving algorism
    void Moving()
    {
        // The lerp factor is 1.2 × deltaTime, so at 60 fps the heading moves about 2% of the way
        // to the target each frame.
        direction_current = Vector3.Lerp(direction_current, direction_target, directionLerpRate * Time.deltaTime);
        float direction_current_magnitude = direction_current.magnitude;
        // Travel speed is speed × heading length. Below speedMax, speed grows by acc per second;
        // above it, speed is cut so the product equals speedMax. Heading length 10 and speed 6
        // give 60 > 50, so speed becomes 5.
        if (speed * direction_current_magnitude < speedMax)
        {
            speed += acc * Time.deltaTime;
        }
        else if (speed * direction_current_magnitude > speedMax)
        {
            speed = speedMax / direction_current_magnitude;
        }
        myTr.position += direction_current * speed * Time.deltaTime;

    }
    // float
    void Vibrant()
    {
        // Adds an offset instead of setting one, so each frame shifts z by A·sin(w·t), at most
        // 0.01.
        myTr.position = new Vector3(myTr.position.x, myTr.position.y, myTr.position.z + A * Mathf.Sin(w * Time.time));
    }
    void ToSnow()
    {
        // While below ToSnowHeight, each of the four emitters loses particleDecreaseSpeed per
        // second.
        chargedPartycles[trail_id].emissionRate -= Time.deltaTime * particleDecreaseSpeed;
        chargedPartycles[shortTrail_id].emissionRate -= Time.deltaTime * particleDecreaseSpeed;
        chargedPartycles[spark_id].emissionRate -= Time.deltaTime * particleDecreaseSpeed;
        chargedPartycles[sphere_spark_id].emissionRate -= Time.deltaTime * particleDecreaseSpeed;

        // The sphere spark's rate gates the snow trail, which starts once that rate has dropped to
        // 0.1 or less.
        if(chargedPartycles[sphere_spark_id].emissionRate <= 0.1f)
        {
            mySnowTrail.GetComponent<ParticleSystem>().enableEmission = true;
        }
    }
    void BecomeSnow()
    {
        // Stops every star emitter and the circle, then starts the snow.
        chargedPartycles[trail_id].GetComponent<ParticleSystem>().enableEmission = false;
        chargedPartycles[shortTrail_id].GetComponent<ParticleSystem>().enableEmission = false;
        chargedPartycles[spark_id].GetComponent<ParticleSystem>().enableEmission = false;
        chargedPartycles[sphere_spark_id].GetComponent<ParticleSystem>().enableEmission = false;
        GetComponent<ParticleSystem>().enableEmission = false;
        circleRenderer.enabled = false;
        myTr.Find("Core").GetComponent<ParticleSystem>().enableEmission = false;
        mySnow.enableEmission = true;
    }
    // clamping
    float LimitValue(float val, float min, float max)
    {
        // Reversed bounds are swapped, so LimitValue(v, 10, 0) clamps the same way as
        // LimitValue(v, 0, 10).
        if (min > max)
        {
            float tmp = min;
            min = max;
            max = tmp;
        }
        if (val > max)
        {
            val = max;
        }
        else if (val < min)
        {
            val = min;
        }
        return val;
    }
}
