/*
 * Drives a star through a per-frame state machine. It either waits, or (with isFalling) drifts
 * toward -z once the second player is within fallOutRange. When either player comes within
 * chargeRange it recharges, then chases the first player, then the second, and finally rises along
 * +z. Every moving state goes through Moving, which shares direction_current, speed and speedMax,
 * so what one state leaves there is where the next one starts. While the star follows or rises
 * with both players close, UpBoost pushes both players forward.
 */
using UnityEngine;
public class ActiveFallenStar : MonoBehaviour {
    private enum STATE
    {
        NONE,
        FALLING,
        RECHARGING,
        FOLLOWING_1,
        FOLLOWING_2,
        RISING,
    }
    private STATE myState;
    public Transform[] playerTr = new Transform[2];
    private Transform myTr;
    private readonly int player1 = 0;
    private readonly int player2 = 1;
    private readonly int chargeParticleNum = 4;

    private readonly int trail_id = 0;
    private readonly int shortTrail_id = 1;
    private readonly int spark_id = 2;
    private readonly int sphere_spark_id = 3;
    public bool isFalling = false;
    /// <summary>
    /// Read only while the tag is not "FallenStar"; it must then be set and carry a ParticleSystem,
    /// since Update checks its emission every frame.
    /// </summary>
    public Transform activedarkcloud;
    private int trail_pre_id;
    private ParticleSystem[] chargedPartycles;
    private Renderer circleRenderer;

    //fall_out
    private float fallingSpeed;
    private float fallingSpeedSet = 16f;
    private float fallingSpeedSetRandomMod = 0.25f; //falling stars' fallingSpeed is set to randomed on fallingSpeedSet
    private float fallOutRange = 60f;
    private Vector3 fallingDirection;
    private float xPosRandomRange = 40f;
    private float fallingDirectionRandomRange = 0.7f;

    //Recharge    
    private float rechargingTime = 1f;
    private float fallingStarRechargeTime = 1f;
    private float rechargingTimer;
    private float chargeRange = 6f;
    //Following
    private Vector3 direction_target;
    private Vector3 direction_current = Vector3.forward;
    private float directionLerpRate = 1.2f;//In Following Mode fallingStar rotate at "1.2/s" from "falling direction" to "target direction"
    private float speed = 0f;
    private float acc = 1f;
    private float speedMax;
    private float speedMax_Norm = 50f;
    private float speedMax_Rising = 75f;
    private float catchUpRange = 3f;
    private float followingTimer;
    private float minFollowingTime = 0.5f;
    private float followingEndSpeedMod;

    //visual_Effect
    private float brightness;
    private float startBrightness = 0.1f;
    private float TrailEmissionRate;
    private float ShortTrailEmissionRate;
    private float fallingStarEmissionMod = 1f;
    //Vibrant
    private float A = 0.01f;
    private float w = 3f;

    //UPBOOST
    private float upSpeedBoost = 0f;
    private float upSpeedBoostMax = 10f;
    private float upSpeedBoostAc = 10f;
    private float upBoostRange = 10f;
    // Use this for initialization
    void Start () {
        // The prefab needs children named ShortTrail, Spark, Sphere_spark and Circle;
        // Transform.Find returns null for a missing one and the chained GetComponent then throws.
        chargedPartycles = new ParticleSystem[chargeParticleNum];
        ResetFallingSpeedAndDirection();
        if (playerTr[player1] == null || playerTr[player2] == null)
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
        circleRenderer = myTr.Find("Circle").GetComponent<Renderer>();
        ShortTrailEmissionRate = chargedPartycles[shortTrail_id].emissionRate;
        TrailEmissionRate = chargedPartycles[trail_id].emissionRate;
        myState = STATE.NONE;
        if (isFalling)
        {
            rechargingTime = fallingStarRechargeTime;
            chargedPartycles[shortTrail_id].emissionRate *= fallingStarEmissionMod;
            chargedPartycles[trail_id].emissionRate *= fallingStarEmissionMod;
        }
	}
	
	// Update is called once per frame
	void Update () {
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
            default:
                break;
        }
        UpBoost();
        Vibrant();

        // The tag is tested first, so activedarkcloud is read only for stars not yet tagged
        // "FallenStar". Retagging makes this fire once and sends the star straight to the
        // second-player chase. followingTimer is not reset, so at its default 0 the star may rise
        // as soon as it is within catchUpRange.
        if (tag != "FallenStar" && !activedarkcloud.GetComponent<ParticleSystem>().enableEmission)
        {
            tag = "FallenStar";

            myState = STATE.FOLLOWING_2;
            chargedPartycles[shortTrail_id].enableEmission = true;
            chargedPartycles[trail_id].enableEmission = true;
            chargedPartycles[spark_id].enableEmission = true;
        }

    }
    /// <summary>
    /// Example: both players within 10 units for 0.5 s raise the boost from 0 to 5, so each moves 5
    /// units per second along its own forward axis; the boost caps at 10 after 1 s and drains
    /// within 1 s once they part.
    /// </summary>
    private void UpBoost()
    {
        if (myState == STATE.FOLLOWING_1 || myState == STATE.FOLLOWING_2 || myState == STATE.RISING)
        {
            if (Vector3.Distance(playerTr[player1].position, myTr.position) < upBoostRange
                && Vector3.Distance(playerTr[player2].position, myTr.position) < upBoostRange)
            {
                upSpeedBoost += upSpeedBoostAc * Time.deltaTime;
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
        upSpeedBoost = LimitValue(upSpeedBoost, 0, upSpeedBoostMax);
        if (upSpeedBoost > 0)
        {
            playerTr[player1].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
            playerTr[player2].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
        }
    }

    /// <summary>
    /// The range check comes first, so a falling star already near a player recharges without ever
    /// falling; the fall start is tested only while the state is still NONE.
    /// </summary>
    private void State_None()
    {
        if (Vector3.Distance(playerTr[player1].position, myTr.position) < chargeRange
            || Vector3.Distance(playerTr[player2].position, myTr.position) < chargeRange)
        {
            myState = STATE.RECHARGING;
            chargedPartycles[sphere_spark_id].enableEmission = true;
            rechargingTimer = rechargingTime;
        }
        if (isFalling && myState == STATE.NONE)
        {
            if (playerTr[player2].position.z > myTr.position.z - fallOutRange)
            {
                myState = STATE.FALLING;
            }
        }
    }
    private void State_Falling()
    {
        Falling();
        if (Vector3.Distance(playerTr[player1].position, myTr.position) < chargeRange
            || Vector3.Distance(playerTr[player2].position, myTr.position) < chargeRange)
        {
            myState = STATE.RECHARGING;
            chargedPartycles[sphere_spark_id].enableEmission = true;
            rechargingTimer = rechargingTime;
            CharControl_upanddown2.hittingInitial = true;
        }

        // Example: with the second player at z 100, a star at z 39 is past the 40 limit and
        // reappears at z 159, near the players' mid x give or take 40, with fresh speed and
        // direction.
        if (myTr.position.z < playerTr[player2].position.z - fallOutRange)
        {
            myTr.position = new Vector3((playerTr[player2].position.x + playerTr[player1].position.x) / 2f + Random.Range(-xPosRandomRange, xPosRandomRange),
                                         myTr.position.y,
                                         myTr.position.z + fallOutRange * 2f);
            ResetFallingSpeedAndDirection();
        }
    }
    /// <summary>
    /// x drift is drawn from -0.7 to 0.7 with z fixed at -1, so the vector's length is 1 to about
    /// 1.22; speed is 16 times 0.75 to 1.25, so 12 to 20.
    /// </summary>
    private void ResetFallingSpeedAndDirection()
    {
        fallingDirection = new Vector3(Random.Range(-fallingDirectionRandomRange, fallingDirectionRandomRange),0,-1);
        fallingSpeed = fallingSpeedSet*Random.Range(1f - fallingSpeedSetRandomMod, 1f + fallingSpeedSetRandomMod);
    }

    /// <summary>
    /// Setting both direction vectors makes the lerp in Moving a no-op, and speed is reset every
    /// frame, so the acc gain Moving adds never builds up; with x drift 0.5 and speed 16 the star
    /// covers about 17.9 units per second.
    /// </summary>
    private void Falling()
    {
        direction_target = fallingDirection;
        direction_current = fallingDirection;
        speed = fallingSpeed;

        Moving();
    }

    /// <summary>
    /// Brightness climbs by 0.9 / rechargingTime per second, from 0.1 to about 1. A falling star
    /// keeps moving but loses fallingSpeedSet / rechargingTime of speed per second, so one reset to
    /// 16 is near rest when the timer ends; that speed and direction start the first chase.
    /// </summary>
    private void State_Recharging()
    {        
        if (rechargingTimer <= 0)
        {
            myState = STATE.FOLLOWING_1;
            chargedPartycles[shortTrail_id].enableEmission = true;
            chargedPartycles[trail_id].enableEmission = true;
            chargedPartycles[spark_id].enableEmission = true;
            followingTimer = minFollowingTime;
        }
        else
        {
            brightness += Time.deltaTime * (1 - startBrightness) / rechargingTime;
            rechargingTimer -= Time.deltaTime;
        }

        if (isFalling)
        {
            fallingSpeed -= fallingSpeedSet / rechargingTime * Time.deltaTime;
            Falling();
        }
    }

    /// <summary>
    /// The target is the raw offset, not a unit vector, so the farther the player, the longer
    /// direction_current grows and the lower the speed Moving allows; the switch needs both
    /// catchUpRange and the minFollowingTime wait.
    /// </summary>
    private void State_Following_1()
    {
        direction_target = playerTr[player1].position - myTr.position;
        Moving();
        if(Vector3.Distance(myTr.position,playerTr[player1].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.FOLLOWING_2;
            followingTimer = minFollowingTime;
            CharControl_upanddown2.hittingForcedEnd = true;
        }
        followingTimer -= Time.deltaTime;
    }
    private void State_Following_2()
    {
        direction_target = playerTr[player2].position - myTr.position;
        Moving();
        if (Vector3.Distance(myTr.position, playerTr[player2].position) < catchUpRange && followingTimer <= 0)
        {
            myState = STATE.RISING;
            speedMax = speedMax_Rising;
            followingEndSpeedMod = direction_current.magnitude;
            CharControl_upanddown2.hittingForcedEnd = true;
        }
        followingTimer -= Time.deltaTime;
    }

    /// <summary>
    /// Example: arriving with a direction length of 2 gives a target of (0, 0, 2); the direction
    /// swings toward +z and velocity is capped at 75.
    /// </summary>
    private void Sate_Rising()
    {
        direction_target = Vector3.forward * followingEndSpeedMod;
        Moving();
    }

    /// <summary>
    /// Vector3.Lerp clamps t, so at 60 frames per second each frame closes 2% of the gap. Speed
    /// grows by acc per second until speed times the direction length reaches speedMax, then is set
    /// so the product equals it: with length 10 and cap 50, speed becomes 5. A zero-length
    /// direction takes the first branch, so the division only runs with a positive length.
    /// </summary>
    private void Moving()
    {
        direction_current = Vector3.Lerp(direction_current,direction_target,directionLerpRate * Time.deltaTime);
        float mod = direction_current.magnitude;
        if (speed*mod < speedMax)
        {
            speed += acc * Time.deltaTime;
        }

        else if (speed * mod > speedMax)
        {
            speed = speedMax / mod;
        }
        myTr.position += direction_current * speed * Time.deltaTime;
    }

    /// <summary>
    /// The z nudge is applied per frame, at most 0.01, and changes sign with a period of 2π/3 ≈ 2.1
    /// s.
    /// </summary>
    private void Vibrant()
    {
        myTr.position = new Vector3(myTr.position.x,
                                    myTr.position.y,
                                    myTr.position.z + (A * Mathf.Sin(w * Time.time)));
    }
    /// <summary>
    /// Reversed bounds are swapped first, so LimitValue(12, 10, 0) clamps to 0..10 and returns 10.
    /// </summary>
    private float LimitValue(float val, float min, float max)
    {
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
