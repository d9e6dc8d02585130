/*
 * Runs a star through a state machine driven from Update: it waits, starts recharging when a
 * player comes near, its bubble is hidden or its architecture piece is activated, brightens over
 * one second, then chases player A and then player B, and finally rises toward destinationTr or
 * straight forward. On reaching the destination it ignites a constellationPuzzleStar or lights a
 * dark LightStar, fades out and destroys itself. All movement goes through Moving, which steers
 * direction_current toward direction_target and caps the resulting speed.
 */
using UnityEngine; 

public class SymbolActivateStar : MonoBehaviour {

    //The Debuging States of the Symbol Activation Star

    //Main identifier which indicates the possible actions of the star.

    public enum STATE
    {
        NONE = 0,       //Unpowered, Sleep state
        /// <summary>
        /// Update has no case for this state, so a falling star only gets the tint and the sine
        /// offset each frame.
        /// </summary>
        FALLING,        //Falling from the sky
        RECHARGING,     //Charging the star
        FOLLOWING_1,        //Reunion
        FOLLOWING_2,
        RISING          //Rising Up
    }

    public SymbolActivateStar.STATE myState;

    public Transform[] playerTr = new Transform[2];
    readonly int A = 0, B = 1;

    /// <summary>
    /// Distance from either player that starts recharging from NONE.
    /// </summary>
    float chargeRange = 6.0f;

    Transform myTr;

    //Particle Type note : Use in  ------State_Rising()------
    readonly int trail_id = 0;
    readonly int shortTrail_id = 1;
    readonly int spark_id = 2;
    readonly int sphere_spark_id = 3;
    readonly int core_id = 4;
   
    private int chargeParticleNum = 5;

    //Move Behavior
    float upSpeedBoostMax = 10.0f;//unused
    float upSpeedBoostAc = 10.0f;//unused
    float upBoostRange = 10.0f; // unused
    float fallingStarEmissionMod = 1.0f;
    /// <summary>
    /// Cap on speed times the magnitude of direction_current, which is the real distance moved per
    /// second.
    /// </summary>
    float speedMax_Norm = 50.0f;
    float speedMax_Rising = 75.0f; //unused
    float acc = 1.0f;
    /// <summary>
    /// Widened to catchUpRangeEnd once CharControl_upanddown2 reaches its RISING end state, letting
    /// the chase states hand off from further away.
    /// </summary>
    float catchUpRange = 10.0f;
    float catchUpRangeEnd = 30.0f;
    public bool isFalling;
    /// <summary>
    /// Amplitude and angular frequency of the sine term Vibrant adds to z.
    /// </summary>
    float A_Vibrant = 0.01f, w = 3.0f;
    float startBrightness = 0.1f;
    /// <summary>
    /// When isFalling, the star switches to FALLING once player B's z is within this distance
    /// behind it.
    /// </summary>
    float fallOutRange = 80.0f;
    float xPosRandomRange = 40.0f;
    float directionLerpRate = 1.2f;
    float rechargingTime = 1.0f;
    float fallingStarRechargeTime = 1.0f;
    float endBrightness = 1.0f;//use
    float minFollowingTime = 0.5f;
    float igniteConstellationRange = 10.0f;
    float disappearTimer = 5.0f;
    float disappearBrightnessReduceRate = 2.0f;

    //Trail Particle
    ParticleSystem[] chargedPartycles;
    Renderer circleRenderer;//=CircleRenderer
    float upSpeedBoost;

    //Control Variables
    float TrailEmissionRate;
    public bool notFollow;

    //Control Variables2
    float ShortTrailEmissionRate;
    public Transform destinationTr;

    //Move Control
    float speedMax;

    /// <summary>
    /// Starts with magnitude 1; its magnitude scales the speed, so it sets how fast the star moves
    /// as well as where.
    /// </summary>
    Vector3 direction_current = Vector3.forward;

    Vector3 direction_target;

    float speed;

    public float brightness;
    float rechargingTimer, followingTimer;

    /// <summary>
    /// Saved magnitude of direction_current, used as the forward speed scale when rising without a
    /// destination.
    /// </summary>
    float followingEndSpeedMod;

    AudioContainer magicContainer;
    private Color circleColor;
    private Color sparkColor;
    public bool bubbleStar;//use this for judging the symbol activation in BubbleStar level
    public bool ArchitechStar;
    public bool Archactivated;
    public GameObject mybubble;
    bool disappear;
    public NewSoundManager mySoundManager;
    void Start()
    {
        chargedPartycles = new ParticleSystem[chargeParticleNum];
       

        if (playerTr[A] == null || playerTr[B] == null)
        {
            Debug.LogWarning("The playerTr of FallenStarRecharge is not assigned!");
        }

        myTr = transform;
        speedMax = speedMax_Norm;
        brightness = startBrightness;

        chargedPartycles[trail_id] = myTr.GetComponent<ParticleSystem>();
        chargedPartycles[shortTrail_id] = myTr.Find("ShortTrail").GetComponent<ParticleSystem>();
        chargedPartycles[spark_id] = myTr.Find("Spark").GetComponent<ParticleSystem>();
        chargedPartycles[sphere_spark_id] = myTr.Find("Sphere_spark").GetComponent<ParticleSystem>();
        chargedPartycles[core_id] = myTr.Find("Core").GetComponent<ParticleSystem>();

        circleRenderer = myTr.Find("Circle").GetComponent<Renderer>();
        circleColor = circleRenderer.material.GetColor("_TintColor");
        sparkColor = chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.GetColor("_TintColor");
        ShortTrailEmissionRate = chargedPartycles[shortTrail_id].emissionRate;
        TrailEmissionRate = chargedPartycles[trail_id].emissionRate;

        myState = STATE.NONE;
        // An architecture star stays hidden, with no circle and no emission, until Archactivated
        // turns it back on in State_None.
        if (ArchitechStar)
        {
            circleRenderer.enabled = false;
            chargedPartycles[trail_id].enableEmission = false;
            chargedPartycles[shortTrail_id].enableEmission = false;
            chargedPartycles[spark_id].enableEmission = false;
            chargedPartycles[sphere_spark_id].enableEmission = false;
            chargedPartycles[core_id].enableEmission = false;
            
        }
        // SoundManager is found by object name and used when a LightStar is lit.
        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Checked every frame; once widened, catchUpRange stays 30.
        if (catchUpRange != catchUpRangeEnd && CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.RISING)
        {
            catchUpRange = catchUpRangeEnd;
        }
        switch (myState)
        {
            case STATE.NONE:
                State_None();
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
        // Renderer.material gives each renderer its own material instance, so the brightness alpha
        // changes only this star's circle and sphere spark.
        circleRenderer.material.SetColor("_TintColor", new Color(circleColor.r, circleColor.g, circleColor.b, brightness));
        chargedPartycles[sphere_spark_id].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(sparkColor.r, sparkColor.g, sparkColor.b, brightness));

        Vibrant();
    }

    void State_None()
    {


        // The three triggers are checked in turn in one frame, so ToRecharging can run twice,
        // restarting the timer and emitting a second energy flow.
        if (!ArchitechStar)
        {
            if (Vector3.Distance(playerTr[A].position, myTr.position) < chargeRange ||
               Vector3.Distance(playerTr[B].position, myTr.position) < chargeRange)
            {
               
                    if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE)
                    {
                        ToRecharging();
                       
                }
               
            }
        }

        // With bubbleStar set, mybubble must be assigned; hiding its renderer starts the recharge,
        // and Archactivated is then not checked.
        if (bubbleStar)
        {
            if (mybubble.GetComponent<Renderer>().enabled == false)
            {
                ToRecharging();
            }
        }
        else if (Archactivated)
        {
            GetComponent<AudioSource>().enabled = true;
            ToRecharging();
            circleRenderer.enabled = true;
            chargedPartycles[trail_id].enableEmission = true;
            chargedPartycles[shortTrail_id].enableEmission = true;
            chargedPartycles[spark_id].enableEmission = true;
            chargedPartycles[sphere_spark_id].enableEmission = true;
            chargedPartycles[core_id].enableEmission = true;
        }

        // Only a star still in NONE after the checks above can start falling.
        if (isFalling && myState == STATE.NONE)
        {
            if (playerTr[B].position.z > myTr.position.z - fallOutRange)
            {
                myState = STATE.FALLING;
                
            }
        }
}

    void ToRecharging()
    {
        myState = STATE.RECHARGING;
        chargedPartycles[sphere_spark_id].enableEmission = true;
        rechargingTimer = rechargingTime;
            
        // Energy flows from the nearer player; on a tie player A is used.
        if (Vector3.Distance(myTr.position, playerTr[A].position) <= Vector3.Distance(myTr.position, playerTr[B].position))
        {
            EmitEnergyFlow.Emit(playerTr[A], myTr, 135, 15, 1.0f, 1.0f);
        }
        else
        {
            EmitEnergyFlow.Emit(playerTr[B], myTr, 135, 15, 1.0f, 1.0f);
        }
    }

    void State_Recharging()
    {
        if (rechargingTimer < 0)
        {
            if (notFollow)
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
            followingTimer = minFollowingTime;
            // Recorded here in case notFollow sends the star straight to RISING without a chase.
            followingEndSpeedMod = direction_current.magnitude;
        }
        else
        {
            // Brightness rises linearly over rechargingTime; with the defaults, 0.5 s in it is 0.1
            // + 0.5 * 0.9 = 0.55.
            brightness = startBrightness + (rechargingTime - rechargingTimer) * (endBrightness - startBrightness) / rechargingTime;
            rechargingTimer -= Time.deltaTime;

        }
    }

    void State_Following_1()
    {
        direction_target = playerTr[A].position - myTr.position;
        Moving();
        // Hands off only after minFollowingTime has run down, so a star already close to player A
        // still chases for at least 0.5 s.
        if (Vector3.Distance(myTr.position, playerTr[A].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.FOLLOWING_2;
            followingTimer = minFollowingTime;
        }
        followingTimer -= Time.deltaTime;
    }

    void State_Following_2()
    {
        direction_target = playerTr[B].position - myTr.position;
        Moving();
        // Same rule as the first chase, but reaching player B ends following and starts the rise.
        if (Vector3.Distance(myTr.position, playerTr[B].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.RISING;
            followingEndSpeedMod = direction_current.magnitude;
        }
        followingTimer -= Time.deltaTime;
    }

    void Sate_Rising()
    {
        //--------------------------Rising State core Script--------------------------
        if (destinationTr == null)
        {
            // Straight forward at the speed scale kept from the end of the chase.
            direction_target = Vector3.forward * followingEndSpeedMod;
        }
        else 
        {
            // Half the offset, so the pull weakens as the star closes in.
            direction_target = (destinationTr.position - myTr.position) * 0.5f;
            // Also fires once the star drops below y -160. The block repeats every frame while the
            // condition holds, but the LightStar sound plays once, as the star leaves DARK.
            if (Vector3.Distance(myTr.position, destinationTr.position) < igniteConstellationRange || myTr.position.y < -160)
            {
    
                constellationPuzzleStar con_script = destinationTr.GetComponent<constellationPuzzleStar>();
                if (con_script != null)
                {
                    
                    con_script.isIgnited = true;
                }

                LightStar binarystar = destinationTr.GetComponent<LightStar>();
                if (binarystar != null && binarystar.myState == LightStar.STATE.DARK)
                {
                    binarystar.myState = LightStar.STATE.TO_FULL;
                    mySoundManager.PlayLv1Lv2Sounds(GetComponent<AudioSource>());
                }

                
                disappear = true;

                chargedPartycles[trail_id].enableEmission = false;
                chargedPartycles[shortTrail_id].enableEmission = false;
                chargedPartycles[spark_id].enableEmission = false;
                chargedPartycles[sphere_spark_id].enableEmission = false;
                myTr.Find("Core").GetComponent<ParticleSystem>().enableEmission = false;
            }

            
        }

        //--------------------------Moving Control Script--------------------------

        if (disappear)
        {
            disappearTimer -= Time.deltaTime;
            // At 2 per second brightness drops from 1 to 0 in 0.5 s; the object is destroyed after
            // 5 s, and Moving still runs until then.
            brightness -= disappearBrightnessReduceRate * Time.deltaTime;
            if (disappearTimer < 0)
            {
                Destroy(gameObject);
            }
        }
        Moving();

    }



    void Moving()
    {
        
        
        // Lerp factor 1.2 * deltaTime, so the heading turns about 2% of the way per frame at 60
        // fps.
        direction_current = Vector3.Lerp(direction_current, direction_target, directionLerpRate * Time.deltaTime);
        float direction_current_mag = direction_current.magnitude;
        // speed is a multiplier on direction_current, so the cap compares their product to
        // speedMax; for a magnitude of 10 and speed 6 the product 60 exceeds 50 and speed drops to
        // 5. A zero-length direction never reaches the divide because its product is 0.
        if (speed*direction_current_mag < speedMax)
        {
            speed += acc * Time.deltaTime;
        }
        else if (speed * direction_current_mag > speedMax)
        {
            speed = speedMax / direction_current_mag;
        }

        myTr.position += direction_current * speed * Time.deltaTime;

    }

    void Vibrant()
    {
        // Adds to the current z rather than setting an offset, so the per-frame terms sum into a
        // slow back-and-forth drift.
        myTr.position = new Vector3(myTr.position.x, myTr.position.y, myTr.position.z + A_Vibrant * Mathf.Sin(w * Time.time));
    }

    float LimitValue(float val, float min, float max)
    {
        // Reversed bounds are swapped, so LimitValue(12, 10, 0) returns 10 and LimitValue(5, 10,
        // 0) returns 5.
        if (min > max)
        {
            float temp = min;
            min = max;
            max = temp;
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
