/*
 * A pooled star that circles a moving centre point and can push both players forward along z. In
 * NONE it becomes a rising star in stage V, or a falling star in stage VI or later. A rising star
 * drifts forward, may lock on to the nearer player for a while, and is culled or recycled once it
 * is far ahead. A falling star moves backward and is rescued into RISING if a player comes within
 * reach. After the state logic, every frame computes playerLiftSp and adds it to both players' z.
 * It then places the star on an orbit around rotateCenterPos and updates its colours.
 */
using UnityEngine;

public class SnowStarAI : PoolObject
{
    #region constant
    /// <summary>
    /// The constants cover the rising capture depth, the lift range factor, the player lift cap,
    /// acceleration and deceleration, the target-switch interval and the minimum lift durations.
    /// </summary>
    const float DEFROZEN_RANGE = 20, LIFT_RANGE_MOD = 1, PLAYER_LIFT_SP_MAX = 10, PLAYER_LIFT_SP_AC = 20, PLAYER_LIFT_SP_DE = 10, SWITCH_FOLLOW_TARGET_TIME = 0.2f, LIFT_MINIMAL_TIME = 2f, LIFT_MINIMAL_TIME_FROM_FALL = 0.5f;
    const float EMISSIONRATE_FROZEN = 10, EMISSIONRATE_NORMAL = 60;
    #endregion

    Transform myTr;
    /// <summary>
    /// The player transforms are shared by all stars and fetched lazily. They are fetched again if
    /// Unity reports the cached ones as destroyed.
    /// </summary>
    static Transform _aTr, _bTr;
    float struggleHeightOrigin, originalXPos;
    static Transform aTr {
        get {
            if (_aTr == null)
                _aTr = Utility.GetATr();
            return _aTr;
        }
    }
    static Transform bTr {
        get
        {
            if (_bTr == null)
                _bTr = Utility.GetBTr();
            return _bTr;
        }
    }
    ParticleSystem blueTrail;
    SpriteRenderer lightRdr, lightCoreRdr, shapeRdr, coreRdr;
    float lightAlpha, bodyAlpah = 1;
    float LIGHT_ALPHA_MAX = 0.4f;

    /// <summary>
    /// Reuse resets only these timers and reruns Start for new random orbit values. myState,
    /// alphas, speeds and fallingSpMod keep their values from the previous use.
    /// </summary>
    public override void OnObjectReuse()
    {
        risingFollowTimer = 10;
        savingTimer = 2;
        liftMinimalTimer = 0;
        Start();
    }

    void Awake()
    {
        myTr = transform;
        blueTrail = myTr.Find("BlueTrail").GetComponent<ParticleSystem>();
        blueTrailColorOrigin = blueTrail.startColor;
        shapeRdr = myTr.Find("StarShape").GetComponent<SpriteRenderer>();
        coreRdr = myTr.Find("StarCore").GetComponent<SpriteRenderer>();
        lightRdr = myTr.Find("LightYellow").GetComponent<SpriteRenderer>();
        lightCoreRdr = myTr.Find("LightYellowCore").GetComponent<SpriteRenderer>();
        // This needs a scene object "StageV-VI".
        stageVtoVIMark = GameObject.Find("StageV-VI").transform;
    }
    public enum STATE
    {
        NONE, TO_LIFT, LIFT, RISING, FALL
    }
    public STATE myState;
    Transform stageVtoVIMark;
    Color blueTrailColor = Color.white;
    [SerializeField] float fallingSpMod = 1;
    Color blueTrailColorOrigin;
    float snowPillarTopZPos;
    float rushSp, rushSpMax = 20;
    Vector3 rotateCenterPos;
    float rotatePhi, rotateRange = 1, rotateSp;
    float playerLiftSp;
    float xSp;

    bool isFollowingA;
    float struggleFallxSpeed;
    float risingSpeed;
    float liftMinimalTimer;
    float risingDelay;
    bool risingFollowing;
    Transform risingFollowingTargetTr;
    bool isRisingWhenStruggle = true;
    float upSp = 1, struggleHeightRange = 10, upSpMax = 1;
    float STRUGGLE_FALLING_SP = 15;

    float LIFT_FOLLOW_OFFSET = 3, LIFT_FOLLOW_LERP = 1;
    float switchFollowTargetTimer = 1;
    float risingFollowTimer = 10, risingRsp=0.01f;

    bool isSavedFromFalling;
    Color fallingColor;

    float savingTimer = 2;
    // Use this for initialization

    void Start()
    {
        // The centre keeps the star's x and z. Its y is a random whole number from the given
        // bounds, and later checks use that y to shift the distance thresholds.
        rotateCenterPos = new Vector3(myTr.position.x, Random.Range(10, -30), myTr.position.z);
        struggleHeightOrigin = myTr.position.z;
        originalXPos = myTr.position.x;

        rotateSp = Random.Range(0.9f, 1.2f);
        rotatePhi = Random.Range(0f, 8f);
        upSpMax = Random.Range(0.5f, 2f);
        risingSpeed = Random.Range(6, 12);
        // This looks up "SnowPillarTop" again on every reuse, since Start reruns.
        snowPillarTopZPos = GameObject.Find("SnowPillarTop").transform.position.z;

        rotateRange = Random.Range(0.9f,1.1f);
        // This spreads the centre by up to ±10 along z (struggleHeightRange).
        rotateCenterPos += Vector3.forward * Random.Range(-struggleHeightRange, struggleHeightRange);

        // There is a 50/50 choice of which player LIFT follows first.
        if (Random.Range(0, 100) < 50)
            isFollowingA = false;
        else
            isFollowingA = true;

        risingFollowing = false;
        isSavedFromFalling = false;
    }

    // Update is called once per frame

    void Update()
    {
        switch (myState)
        {
            case STATE.NONE:
                // This relies on the STAGE enum order. Stages before V leave the star in NONE.
                if (CharacterManager.gameStage == CharacterManager.STAGE.V)
                    SetupRisingStar();
                if (CharacterManager.gameStage >= CharacterManager.STAGE.VI)
                    SetupFallingStar();
                break;

            case STATE.TO_LIFT:
                Utility.Approach(ref lightAlpha, LIGHT_ALPHA_MAX, 1);
                Utility.Approach(ref upSp, upSpMax, 5);
                // The light is brought to 0.4. Reaching it switches to LIFT with a 2 s minimum
                // lift time.
                if (lightAlpha >= LIGHT_ALPHA_MAX)
                {
                    myState = STATE.LIFT;
                    liftMinimalTimer = LIFT_MINIMAL_TIME;
                }
                break;

            case STATE.LIFT:

                // upSp keeps growing with no cap: at rate 5 below 10, then at rate 2.
                if (upSp < PLAYER_LIFT_SP_MAX)
                    Utility.Approach(ref upSp, float.PositiveInfinity, 5);
                else
                    Utility.Approach(ref upSp, float.PositiveInfinity, 2);

                // Every 0.2 s the followed player switches once the centre is within 3 units of it
                // on x, so the star keeps swapping between the players.
                if (switchFollowTargetTimer > 0)
                    switchFollowTargetTimer -= Time.deltaTime;
                else
                {
                    if (isFollowingA)
                    {
                        if (Mathf.Abs(rotateCenterPos.x - aTr.position.x) < LIFT_FOLLOW_OFFSET)
                            isFollowingA = false;
                    }
                    else
                    {
                        if (Mathf.Abs(rotateCenterPos.x - bTr.position.x) < LIFT_FOLLOW_OFFSET)
                            isFollowingA = true;
                    }

                    switchFollowTargetTimer = SWITCH_FOLLOW_TARGET_TIME;
                }

                // x is steered only while the star is behind player A in z. Otherwise xSp eases to
                // 0.
                if (myTr.position.z < aTr.position.z)
                {
                    if (isFollowingA)
                    {
                        TargetXPos(aTr, LIFT_FOLLOW_LERP, 10);
                    }
                    else
                        TargetXPos(bTr, LIFT_FOLLOW_LERP, 10);
                }
                else
                {
                    Utility.Approach(ref xSp, 0, 5);
                }

                break;

            case STATE.RISING:
                // A centre lagging more than 250 − y behind A jumps forward in 200-unit steps.
                // Example: A at z=1000 and y=−10 give a limit of 740, so a centre at 500 moves to
                // 700 and then 900.
                while (rotateCenterPos.z < aTr.position.z - 250 + rotateCenterPos.y)
                {
                    rotateCenterPos += Vector3.forward * 200;
                }
                // Capture needs the star within 30 of a player and above y=−20. It locks on to the
                // nearer player, and a tie picks A. The minimum lift time is 0.5 s for a rescued
                // star and 2 s otherwise, and only non-rescued stars emit an energy flow.
                if (Utility.Distance2D(myTr.position, aTr.position) < 30 || Utility.Distance2D(myTr.position, bTr.position) < 30)
                {
                    if (!risingFollowing)
                    {
                        if (myTr.position.y > -DEFROZEN_RANGE)
                        {
                            risingFollowing = true;
                            if (isSavedFromFalling)
                                liftMinimalTimer = LIFT_MINIMAL_TIME_FROM_FALL;
                            else
                                liftMinimalTimer = LIFT_MINIMAL_TIME;
                            if (Utility.Distance2D(myTr.position, aTr.position) > Utility.Distance2D(myTr.position, bTr.position))
                            {
                                risingFollowingTargetTr = bTr;
                                if (!isSavedFromFalling)
                                EmitEnergyFlow.Emit(myTr.position, bTr, 135, 15);
                            }
                            else
                            {
                                risingFollowingTargetTr = aTr;
                                if (!isSavedFromFalling)
                                    EmitEnergyFlow.Emit(myTr.position, aTr, 135, 15);
                            }

                        }
                    }
                }
                // The light shows below the pillar top and fades slowly past it.
                if (myTr.position.z < snowPillarTopZPos)
                {
                    Utility.Approach(ref lightAlpha, LIGHT_ALPHA_MAX, 1);
                }
                else
                {
                    Utility.Approach(ref lightAlpha, 0, 0.02f);
                }

                // For up to 10 s (risingFollowTimer), upSp approaches 5× the z gap while behind
                // the target and 1× the gap once ahead, which is negative and slows it. xSp
                // approaches 5× the x gap. Example: a target 4 units ahead gives an upSp target of
                // 20.
                if (risingFollowing && risingFollowTimer>0)
                {
                    risingFollowTimer -= Time.deltaTime;
                    if (myTr.position.z < risingFollowingTargetTr.position.z)
                        Utility.Approach(ref upSp, (risingFollowingTargetTr.position.z - myTr.position.z) * 5, 20);
                    else
                        Utility.Approach(ref upSp, (risingFollowingTargetTr.position.z - myTr.position.z) * 1, 20);
                    Utility.Approach(ref xSp, (risingFollowingTargetTr.position.x - myTr.position.x) * 5, 20);

                }
                else
                {
                    // The x drift decays at a rate proportional to its own size. After following,
                    // upSp grows without a cap at rate 10. Unfollowed stage-V stars behind A ease
                    // to risingSpeed (6–12) and then creep faster.
                    Utility.Approach(ref xSp, 0, Mathf.Abs(xSp) * 0.3f);
                    if (risingFollowing)
                        Utility.Approach(ref upSp, float.PositiveInfinity, 10);
                    else if (myTr.position.z < aTr.position.z && CharacterManager.gameStage == CharacterManager.STAGE.V)
                    {
                        if (upSp < risingSpeed)
                        {
                            Utility.Approach(ref upSp, risingSpeed, 20);
                        }
                        else
                        {
                            Utility.Approach(ref upSp, float.PositiveInfinity, 0.5f);
                        }
                    }
                    else
                        Utility.Approach(ref upSp, float.PositiveInfinity, 2);
                }

                // In stage V, a star is culled once z + y exceeds A's z + 300.
                if (CharacterManager.gameStage == CharacterManager.STAGE.V)
                {
                    if (myTr.position.z + myTr.position.y > aTr.position.z + 300)
                        DisableSelf();
                }
                // In stage VI, stars passing A's z + 300 − y are recycled. Rescued stars are
                // disabled. Stars deeper than y=−30 are disabled half the time and otherwise moved
                // far out and deeper. All others are recentred on x near A. Survivors become
                // falling stars.
                if (myTr.position.z > aTr.position.z + 300 - myTr.position.y && CharacterManager.gameStage == CharacterManager.STAGE.VI)
                {
                    if(isSavedFromFalling)
                    {
                        DisableSelf();
                        break;
                    }
                    if (myTr.position.y < -30)
                    {
                        if (Random.Range(0, 100) < 50)
                        {
                            DisableSelf();
                            break;
                        }
                        else
                            myTr.position = new Vector3(aTr.position.x + Random.Range(-100, 100), Random.Range(-80, -150), myTr.position.z);
                    }
                    else
                    myTr.position = new Vector3(aTr.position.x + Random.Range(-30, 30),myTr.position.y,myTr.position.z);
                    SetupFallingStar();

                }
                // This is a hard cull in stage VI at 1000 − y ahead of A.
                if (myTr.position.z > aTr.position.z + 1000 - myTr.position.y && CharacterManager.gameStage == CharacterManager.STAGE.VI)
                {
                    DisableSelf();
                }

                break;

            case STATE.FALL:
                Utility.Approach(ref lightAlpha, 0, 1);
                // During the 2 s savingTimer, a rescued star brightens, slows to 0.2 of its speed
                // and turns to the default colour. Otherwise it turns cyan, dims to 0.3 and
                // returns to full speed.
                if(isSavedFromFalling && savingTimer>0)
                {
                    savingTimer -= Time.deltaTime;
                    Utility.Approach(ref bodyAlpah, 1, 2);
                    Utility.Approach(ref fallingSpMod, 0.2f, 1);
                    fallingColor = Color.Lerp(fallingColor, CharacterManager.colorSetDefault[0], 2 * Time.deltaTime);
                    
                }
                else
                {
                    fallingColor = Color.Lerp(fallingColor, CharacterManager.meteorCyanColor, 1 * Time.deltaTime);
                    Utility.Approach(ref bodyAlpah, 0.3f, 1);
                    Utility.Approach(ref fallingSpMod, 1, 0.5f);
                }

                // Rescue needs y above −30 and a player within 15, with A checked first. The
                // energy flow then runs from the player to the star, and the star returns to
                // RISING.
                if(myTr.position.y > -30 && !isSavedFromFalling)
                {
                    if (Utility.Distance2D(myTr, aTr) < 15)
                    {
                        isSavedFromFalling = true;
                        EmitEnergyFlow.Emit(aTr.position, myTr, 135, 15);
                        myState = STATE.RISING;

                    }
                    else if (Utility.Distance2D(myTr, bTr) < 15)
                    {
                        isSavedFromFalling = true;
                        EmitEnergyFlow.Emit(bTr.position, myTr, 135, 15);
                        myState = STATE.RISING;
                    }
                }
                // A falling star is culled once it drops 300 − y behind A.
                if (myTr.position.z < aTr.position.z - 300 + myTr.position.y)
                {
                    DisableSelf();
                }
                break;

        }
        // Players are lifted while the minimum lift timer runs, or while both are within upDist of
        // a lifting star or of a rising star above y=−20. playerLiftSp then moves toward min(10,
        // upSp) and is clamped to 0..10. Otherwise it decays at rate 10.
        if (liftMinimalTimer > 0)
            liftMinimalTimer -= Time.deltaTime;
        if (liftMinimalTimer > 0
            || 
            (Utility.Distance2D(myTr.position, aTr.position) < LIFT_RANGE_MOD*CharacterManager.upDist
            && Utility.Distance2D(myTr.position, bTr.position) < LIFT_RANGE_MOD * CharacterManager.upDist
            && (myState==STATE.LIFT ||( myState == STATE.RISING && myTr.position.y > -20))
            )
            )
        {
            Utility.Approach(ref playerLiftSp, Mathf.Min(PLAYER_LIFT_SP_MAX, upSp), PLAYER_LIFT_SP_AC);
            Utility.LimitValue(ref playerLiftSp, 0, PLAYER_LIFT_SP_MAX);
        }
        else
        Utility.Approach(ref playerLiftSp, 0, PLAYER_LIFT_SP_DE);
        // Both players get the same forward push. Each star adds its own push, so several stars
        // stack.
        if(playerLiftSp>0)
        {
            Vector3 addMovement = Vector3.forward * Time.deltaTime * playerLiftSp;
            aTr.position += addMovement;
            bTr.position += addMovement;
        }
        
        Utility.SetAlpha(ref lightRdr, lightAlpha);
        Utility.SetAlpha(ref lightCoreRdr, lightAlpha);
        
        // In RISING, the orbit phase advances with upSp × risingRsp, using 0.05 while following
        // and 0.02 otherwise. FALL freezes the phase. Other states use rotateSp plus 5% of upSp.
        if (myState == STATE.RISING)
        {
            if (risingFollowing && risingFollowTimer > 0)
            {
                Utility.Approach(ref risingRsp, 0.05f, 0.5f);
            }
            else
            {
                Utility.Approach(ref risingRsp, 0.02f, 0.5f);
            }
            rotatePhi += upSp * risingRsp * Time.deltaTime;
        }
        else if (myState == STATE.FALL)
        {
        }
        else
            rotatePhi += (rotateSp + upSp * 0.05f) * Time.deltaTime;

        // The centre moves by xSp and upSp, scaled by fallingSpMod. The orbit radius grows by 0.1
        // per unit of upSp, so upSp 10 with rotateRange 1 gives a radius of 2.
        rotateCenterPos += new Vector3(xSp, 0, upSp) * fallingSpMod * Time.deltaTime;
        // Position is fully recomputed from the centre every frame. Any direct position write
        // earlier in the frame is overwritten here.
        myTr.position = rotateCenterPos + new Vector3(Mathf.Sin(rotatePhi) + 0.3f * Mathf.Sin(0.2f * rotatePhi), Mathf.Cos(rotatePhi), Mathf.Sin(rotatePhi * 1.3f) * 0.2f) * (rotateRange + upSp * 0.1f);

        // Falling stars use fallingColor with bodyAlpah. Others blend toward the default colour in
        // stage VI, or after the blizzard in stage V with the shape at half brightness.
        if (myState == STATE.FALL)
        {
            shapeRdr.color = fallingColor;
            coreRdr.color = fallingColor;
            Utility.SetAlpha(ref shapeRdr, bodyAlpah);
            Utility.SetAlpha(ref coreRdr, bodyAlpah);
        }
        else if (CharacterManager.gameStage == CharacterManager.STAGE.VI)
        {
            shapeRdr.color = Color.Lerp(shapeRdr.color, CharacterManager.colorSetDefault[0], 1 * Time.deltaTime);
            coreRdr.color = Color.Lerp(coreRdr.color, CharacterManager.colorSetDefault[0], 1 * Time.deltaTime);
        }
        else if (CharacterManager.gameStage == CharacterManager.STAGE.V && SnowLevelManager.SnowBlizzardFinished)
        {
            shapeRdr.color = Color.Lerp(shapeRdr.color, CharacterManager.colorSetDefault[0]*0.5f, 1 * Time.deltaTime);
            coreRdr.color = Color.Lerp(coreRdr.color, CharacterManager.colorSetDefault[0], 1 * Time.deltaTime);
        }
        // The trail gets last frame's colour, because blueTrailColor is updated after this
        // assignment.
        blueTrail.startColor = blueTrailColor;
        if (myState == STATE.FALL)
        {
            blueTrailColor = CharacterManager.meteorCyanColor;
        }
        else
            blueTrailColor = Color.Lerp(blueTrailColor, CharacterManager.colorSetDefault[0], 1 * Time.deltaTime);
    }

    /// <summary>
    /// xSp approaches a speed proportional to the x gap. Example: centre x 5, target 0 and lerpRate
    /// 1 give a target xSp of −5.
    /// </summary>
    void TargetXPos(float targetXPos, float lerpRate, float ac = 5)
    {
        Utility.Approach(ref xSp, -lerpRate * (rotateCenterPos.x - targetXPos), ac);
    }

    void TargetXPos(Transform targetTr, float lerpRate, float ac = 5)
    {
        TargetXPos(targetTr.position.x, lerpRate, ac);
    }

    public void SetupFallingStar()
    {
        xSp = Random.Range(-2f, 2f);
        // A negative upSp moves the centre backward in z at 11–14 units/s, with a sideways drift
        // of up to ±2.
        upSp = -Random.Range(11f, 14f);
        myState = STATE.FALL;
    }
    public void SetupRisingStar()
    {
        // A rising star starts slowly at upSp 1 with no sideways drift.
        upSp = 1;
        xSp = 0;
        myState = STATE.RISING;
    }
}
