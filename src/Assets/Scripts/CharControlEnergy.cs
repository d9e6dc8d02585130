/*
 * Moves two balls on a plane where x is sideways and z is height. The player steers ball A with
 * the arrow keys, the A/D keys or screen touches, while ball B is driven by distance- and
 * speed-based accelerations relative to A and climbs only while A stays close to it. Each frame,
 * Update measures the gap once and then runs A's horizontal control, both balls' vertical
 * movement, B's horizontal movement, brightness, hit recovery, snow slow-down and the ending state
 * machine, in that fixed order. Public static flags such as hittingInitial, snowEffectInitial,
 * hittingForcedEnd and myEndState act as hand-off points: one step or other code raises them, and
 * GetHit, SnowEffectManager or EndGameManager consume them later in the frame or on the next one.
 * Speeds are clamped through LimitValue into bands built around the other ball's speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharControlEnergy : MonoBehaviour
{
    KeyCode leftKey = KeyCode.LeftArrow;
    KeyCode rightKey = KeyCode.RightArrow;

    public Transform aTr;
    public Transform bTr;
    public Transform endPointTr;
    /// <summary>
    /// Index a (0) and b (1) pick ball A's and ball B's entry in each of these paired arrays; Start
    /// fills them from children of aTr and bTr.
    /// </summary>
    Transform[] SphereTr = new Transform[2];
    ParticleSystem[] SphereParSys = new ParticleSystem[2];
    [SerializeField] Renderer[] CircleRenderer = new Renderer[2];

    /// <summary>
    /// Static, so every instance shares one value; Start clears it, GetHit sets and clears it.
    /// </summary>
    [HideInInspector]
    public static bool isHit;
    /// <summary>
    /// One-shot hit request raised by VerticalMovement, EndGameManager or outside code, and
    /// consumed and cleared by GetHit unless the state is RISING.
    /// </summary>
    [HideInInspector]
    public static bool hittingInitial;

    Vector3 cursorPosPrevious;

    #region A Bal Variables
    /// <summary>
    /// Widest allowed gap between A's and B's horizontal speeds; HorizontalControl narrows the side
    /// that would carry A further from B.
    /// </summary>
    [SerializeField] float aSpeedDifMax = 30f;

    [SerializeField] float bSpeedMax_Norm = 20;
    float bSpeedMax_End;
    float bSpeedMax;
    [SerializeField] float aAc = 20;
    [SerializeField] float aDe = 40;
    /// <summary>
    /// Used only in RISING, where A is accelerated toward B by this much per second every frame.
    /// </summary>
    [SerializeField] float endAttractiveAc = 12f;

    float aSpeed;
    float bSpeed;
    #endregion

    #region B Bal Variables
    float bSpeed_miss;
    [SerializeField] float bAcMod = 120;
    [SerializeField] float bDeMod = 240;
    [SerializeField] float bAcMax = 15;
    float bAc;
    /// <summary>
    /// Wind and dance terms add to B's speed in NPCHorizontalMovement; each is clamped to its Max
    /// value.
    /// </summary>
    readonly float windAcMax = 10;
    readonly float windAcMod = 3;
    readonly float danceDelay = 1f;
    float windAc;
    float danceDelayTimer;
    readonly float danceAcMax = 10;
    readonly float danceAcMod = 0.5f;
    float danceAc;

    /// <summary>
    /// Horizontal separation at which the speed bands in both horizontal methods shrink to zero;
    /// distMax_h_actual is the working copy that HorizontalControl lowers near the end point during
    /// RISING.
    /// </summary>
    public static readonly float distMax_h = 80;
    float distMax_h_actual;
    /// <summary>
    /// An |xDiff| below this counts as close: searching ends, B may climb, A hovers, a hit can end
    /// and ONGROUND can turn into RISING.
    /// </summary>
    [SerializeField] float upDist = 10;
    [SerializeField] float aUpSpeedDifMax = 1;
    #endregion

    #region A and B Variables
    [SerializeField] float bUpSpeedMax_Norm = 10;
    float bUpSpeedMax_End = 30;
    /// <summary>
    /// 1 normally and eased toward 0.6 while in snow; it scales accelerations, speed caps and trail
    /// emission.
    /// </summary>
    float currentSnowMod = 1f;
    readonly float snowModSet = 0.6f;
    readonly float snowModLerpRate = 1f;
    float aUpSpeed;
    float bUpSpeed;
    float bUpSpeedMax;
    [SerializeField] float aUpAc = 10;
    [SerializeField] float bUpAc = 15;
    [SerializeField] float upSpeedHitMin = 5f;
    [SerializeField] float jumpSpeed = 5;
    float xDiff;
    float zDiff;
    /// <summary>
    /// Feeds the vertical band aUpSpeedDifMax - aUpSpeedDifMax * |zDiff| / distMax_v, so with
    /// defaults 1 and 2 a height gap of 1 allows A to pull away 0.5 faster than B, and a gap of 2
    /// or more allows none.
    /// </summary>
    [SerializeField] float distMax_v = 2;
    float dist;
    #endregion

    #region Emission
    [SerializeField] float sphereEmissionMax = 1500;
    [SerializeField] float sphereEmissionMin = 300; // Sphere Emission Range

    float[] TrailEmissionRate = new float[2];
    float[] ShortTrailEmissionRate = new float[2];
    ParticleSystem[] SphereSpark = new ParticleSystem[2];
    ParticleSystem[] ShortTrail = new ParticleSystem[2];
    ParticleSystem[] Trail = new ParticleSystem[2];

    [SerializeField] float hitEmissionRateMod = 0.5f; // Emission Rate when sphere gets hit
    ParticleSystem hitSparkPar;

    readonly int a = 0;
    readonly int b = 1;
    #endregion

    #region End State
    public static EndState myEndState;
    public enum EndState
    {
        NONE,
        FALL,
        BLACKOUT,
        ONGROUND,
        RISING
    }

    [SerializeField] float heightStartDancing = 150f;
    [SerializeField] float endFallingTimer = 15f;
    [SerializeField] float endBlackoutTimer = 5f;
    [SerializeField] float endFallingHeight = 30f;
    [SerializeField] float endFallingDistance = 50f;
    #endregion

    #region NPC AI
    /// <summary>
    /// True from Start until the balls first come within upDist; until then B gets no horizontal
    /// movement at all.
    /// </summary>
    public static bool isSearching;
    bool learnedDancing = false;
    [SerializeField] float endbSpeedMaxLerpRate = 1;
    #endregion

    #region Variables that are subject to change outside of this code
    /// <summary>
    /// Seconds a hit lasts at minimum; recovery also needs the balls to be close, unless the end is
    /// forced.
    /// </summary>
    [SerializeField] float hitTime = 3f;
    float hitTimer;
    public static bool hittingForcedEnd;
    public static bool snowEffectInitial;
    bool inSnow;
    [SerializeField] float snowCheckTime = 0.5f;
    float snowCheckTimer;
    #endregion

    #region Sphere Brightness
    // Hit and Snow Modifier
    [SerializeField] float brightnessHitMod = 1;
    [SerializeField] float brightnessHitModSet = 0.1f;
    readonly float brightnessHitModLerpSpeed = 1;

    [SerializeField] float brightnessSnowMod = 1;
    readonly float brightnessSnowModSet = 0.5f;
    readonly float brightnessSnowModLerpRate = 1;

    readonly float colorValue = 0.5f;

    // Input Modifier
    float controlBrightnessMod = 1;
    /// <summary>
    /// Floor that the key-hold brightness factor fades toward when no steering key is held.
    /// </summary>
    float controlBrigntnessModMin = 0.1f;
    float controlBrightnessModLerpRate = 7.5f;
    float controlReleasedTimer;
    [SerializeField] float controlReleasedTime = 0.1f;
    #endregion

    void Start()
    {
        // The working range starts at the full static range; only the RISING branch of
        // HorizontalControl lowers it.
        distMax_h_actual = distMax_h;

        isSearching = true;
        myEndState = EndState.NONE;
        bUpSpeedMax = bUpSpeedMax_Norm;
        bSpeedMax = bSpeedMax_Norm;

        isHit = false;
        hittingInitial = false;
        hittingForcedEnd = false;
        snowEffectInitial = false;

        // Both balls begin falling at full downward speed.
        aUpSpeed = -bUpSpeedMax;
        bUpSpeed = -bUpSpeedMax;

        // Get Components
        SphereTr[a] = aTr.Find("Sphere");
        // These lookups need children named Sphere, Sphere_spark, ShortTrail and Circle under both
        // ball transforms, plus HitSpark under bTr; Transform.Find returns null for a missing
        // child, and the chained GetComponent call then throws.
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

        // The authored emission rates are cached once, so GetHit can scale from them and later
        // restore them.
        ShortTrailEmissionRate[a] = ShortTrail[a].emissionRate;
        ShortTrailEmissionRate[b] = ShortTrail[b].emissionRate;

        TrailEmissionRate[a] = Trail[a].emissionRate;
        TrailEmissionRate[b] = Trail[b].emissionRate;

        hitSparkPar = bTr.Find("HitSpark").GetComponent<ParticleSystem>();
    }

    void Update()
    {
        // xDiff > 0 means A is right of B, and zDiff > 0 means A is above B; these values are
        // taken before anything moves, so every step this frame sees the same pre-move gap.
        xDiff = aTr.position.x - bTr.position.x;
        zDiff = aTr.position.z - bTr.position.z;

        dist = Vector3.Distance(aTr.position, bTr.position);

        // A's control runs before B's horizontal move, so A's speed band is built around the
        // previous frame's bSpeed.
        HorizontalControl();
        VerticalMovement();

        if (!isSearching)
            NPCHorizontalMovement();
        else
        {
            if (Mathf.Abs(xDiff) < upDist)
                isSearching = false;
        }

        // GetHit runs after VerticalMovement, so a hit raised by B crossing maxZPos is handled in
        // the same frame; EndGameManager runs last, so a hittingForcedEnd it raises is consumed by
        // the next frame's GetHit.
        SphereBrightness();
        GetHit();
        SnowEffectManager();
        QuitAndRestart();
        EndGameManager();
    }

    void EndGameManager()
    {
        // States advance FALL to BLACKOUT after endFallingTimer seconds, to ONGROUND after
        // endBlackoutTimer seconds, and to RISING once the balls come within upDist.
        if (myEndState == EndState.FALL)
        {
            /* Falling */
            if (!isHit)
                hittingInitial = true;

            // Raising hittingInitial on every falling frame keeps the balls in the hit state for
            // the whole fall.
            endFallingTimer -= Time.deltaTime;
            if (endFallingTimer <= 0)
            {
                myEndState = EndState.BLACKOUT;
                FadeEffect.FadeOut(2, 0);
            }
        }
        else if (myEndState == EndState.BLACKOUT)
        {
            /* Black Out */
            endBlackoutTimer -= Time.deltaTime;

            if (endBlackoutTimer <= 0)
            {
                myEndState = EndState.ONGROUND;
                FadeEffect.FadeIn(2, 0);
                if (!isHit)
                    hittingInitial = true;

                // Dropping the floating minimum to negative infinity removes the below-minZPos
                // climb condition in VerticalMovement.
                FloatingCheckPoint.minZPos = Mathf.NegativeInfinity;
                // B keeps its x and is placed at height endFallingHeight, with A
                // endFallingDistance to its right; with the defaults, xDiff starts at 50, well
                // outside upDist 10.
                bTr.position = new Vector3(bTr.position.x, 0, endFallingHeight);
                aTr.position = new Vector3(bTr.position.x + endFallingDistance, 0, endFallingHeight);
                Camera.main.transform.position = new Vector3((aTr.position.x + bTr.position.x) / 2, Camera.main.transform.position.y, endFallingHeight);

                bSpeed = 0;
                aSpeed = 0;
            }
        }
        else if (myEndState == EndState.ONGROUND)
        {
            /* End Game Rising */
            if (Mathf.Abs(xDiff) < upDist)
            {
                hittingForcedEnd = true;
                myEndState = EndState.RISING;
            }
        }

        else if (myEndState == EndState.RISING)
        {
            // Raises B's climb cap by 1 per second; from the default 10 it reaches 30 after about
            // 20 seconds.
            if (bUpSpeedMax < bUpSpeedMax_End)
                bUpSpeedMax += 1 * Time.deltaTime; // The function for bUpSpeedMax Increment

            bSpeedMax = Mathf.Lerp(bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate * Time.deltaTime);

            // During RISING, any hit is ended on the next frame through the forced end, and GetHit
            // ignores new hit requests.
            if (isHit)
                hittingForcedEnd = true;
        }
    }

    void QuitAndRestart()
    {
        // Quit and Restart are incorporated into Floating Check Point script
    }

    void GetHit()
    {
        if (hittingInitial && myEndState != EndState.RISING)
        {
            hittingInitial = false;
            isHit = true;
            // A new request restarts the full hitTime countdown even while a hit is already
            // running.
            hitTimer = hitTime;
            if (myEndState == EndState.NONE)
            {
                hitSparkPar.Play();
            }

            // Caps B's upward speed at upSpeedHitMin; after that, VerticalMovement pulls B down
            // because isHit blocks the close-climb condition.
            if (bUpSpeed > upSpeedHitMin)
                bUpSpeed = upSpeedHitMin;

            // Outside NONE both balls' trails dim by hitEmissionRateMod; in NONE, A's trails get
            // only the snow factor.
            if (myEndState != EndState.NONE)
            {
                /* A and B */
                // A
                Trail[a].emissionRate = TrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
                ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
            }
            else
            {
                /* Only A */
                Trail[a].emissionRate = TrailEmissionRate[a] * currentSnowMod;
                ShortTrail[a].emissionRate = ShortTrailEmissionRate[a] * currentSnowMod;
            }

            /* Always Happens */
            // B
            Trail[b].emissionRate = TrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
            ShortTrail[b].emissionRate = ShortTrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
        }

        if (isHit)
        {
            /* Come back once the hit time is over and A and B's x distance is less than certain distance, or when forced */
            if (hitTimer <= 0 && Mathf.Abs(xDiff) < upDist || hittingForcedEnd)
            {
                /* Experienced Hit */
                hitTimer = 0;
                isHit = false;
                // The rates are restored to the cached values without the snow factor.
                Trail[a].emissionRate = TrailEmissionRate[a];
                Trail[b].emissionRate = TrailEmissionRate[b];
                ShortTrail[a].emissionRate = ShortTrailEmissionRate[a];
                ShortTrail[b].emissionRate = ShortTrailEmissionRate[b];
            }
            else
            {
                hitTimer -= Time.deltaTime;
            }
        }

        // Cleared every frame, so a forced end acts only in the GetHit call that first sees it.
        hittingForcedEnd = false;
    }

    void SnowEffectManager()
    {
        // Each raise restarts the snowCheckTime window, so snow lasts snowCheckTime seconds after
        // the last raise.
        if (snowEffectInitial)
        {
            snowEffectInitial = false;
            inSnow = true;
            snowCheckTimer = snowCheckTime;
        }

        if (inSnow)
        {
            /* In the snow */
            if (snowCheckTimer <= 0)
            {
                inSnow = false;
                snowCheckTimer = 0;
            }
            else
            {
                snowCheckTimer -= Time.deltaTime;
            }
            // Lerp with rate times deltaTime moves a fraction of the way each frame; at 60 fps the
            // first step from 1 toward 0.6 gives 1 + (0.6 - 1) / 60, about 0.993.
            currentSnowMod = Mathf.Lerp(currentSnowMod, snowModSet, snowModLerpRate * Time.deltaTime);
        }
        else
        {
            /* Not in the snow */
            currentSnowMod = Mathf.Lerp(currentSnowMod, 1, snowModLerpRate * Time.deltaTime);
        }
    }

    void SphereBrightness()
    {
        /* Input */
        if (Input.GetKeyUp(leftKey) || Input.GetKeyUp(rightKey) || Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            // Releasing any steering key starts a short window in which brightness fades toward
            // the floor even if another key is still held.
            controlReleasedTimer = controlReleasedTime;
        }

        if (controlReleasedTimer <= 0)
        {
            if (Input.GetKey(leftKey) || Input.GetKey(rightKey) || Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D))
            {
                controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, 1, controlBrightnessModLerpRate * Time.deltaTime);
            }
            else
                controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
        }
        else
        {
            controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
            controlReleasedTimer -= Time.deltaTime;
        }

        /* Distance */
        float alpha = 1 - dist * 0.005f; // Max alpha is 1

        /* Deformation */
        alpha *= 0.7f + 0.3f * Mathf.Sin(Time.time * 5);

        // alpha starts at 1 - dist * 0.005, so balls 100 apart give 0.5; the sine pulse scales
        // that by 0.7 to 1.0 (0.35 to 0.5), and this clamp keeps it in 0.1 to 1, so from 180 apart
        // onward it sits at 0.1.
        alpha = LimitValue(alpha, 0.1f, 1);

        /* Hit */
        if (isHit)
        {
            // While hit, the hit factor eases toward brightnessHitModSet; otherwise it eases back
            // to 1.
            brightnessHitMod = Mathf.Lerp(brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed * Time.deltaTime);
        }
        else
        {
            brightnessHitMod = Mathf.Lerp(brightnessHitMod, 1, brightnessHitModLerpSpeed * Time.deltaTime);
        }

        /* Snow */
        if (inSnow)
        {
            brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate * Time.deltaTime);
        }
        else
        {
            brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, 1, brightnessSnowModLerpRate * Time.deltaTime);
        }


        /* A AND B */
        Color colorHitAndSnow = new Color(colorValue, colorValue, colorValue, alpha * brightnessSnowMod * brightnessHitMod);
        // The _CM colour uses the key-hold factor instead of the hit factor; A uses it only in
        // NONE, so A's circle brightens while steering, and B always uses the hit factor.
        Color colorHitAndSnow_CM = new Color(colorValue, colorValue, colorValue, alpha * brightnessSnowMod * controlBrightnessMod);

        /* A */
        if (myEndState == EndState.NONE)
        {
            /* A for EndState.NONE */
            CircleRenderer[a].material.SetColor("_TintColor", colorHitAndSnow_CM);
        }
        else
        {
            /* A for other than EndState.NONE */
            CircleRenderer[a].material.SetColor("_TintColor", colorHitAndSnow);
        }

        /* B */
        CircleRenderer[b].material.SetColor("_TintColor", colorHitAndSnow);

        // Sparks and short trails use half the circle alpha, with the same choice of factor per
        // state.
        float alphaSpark = alpha * 0.5f;
        alphaSpark = LimitValue(alphaSpark, 0, 1);

        Color colorHitAndSnowSpark = new Color(colorValue, colorValue, colorValue, alphaSpark * brightnessSnowMod * brightnessHitMod);
        Color colorHitAndSnowSpark_CM = new Color(colorValue, colorValue, colorValue, alphaSpark * brightnessSnowMod * controlBrightnessMod);

        /* A */
        if (myEndState == EndState.NONE)
        {
            SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark_CM);
            ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark_CM);
        }
        else
        {
            SphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark);
            ShortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark);
        }

        /* B */
        SphereSpark[b].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark);
        ShortTrail[b].GetComponent<Renderer>().material.SetColor("_TintColor", colorHitAndSnowSpark);
    }

    void NPCHorizontalMovement()
    {
        /* bAc for Standard Movement */
        if (myEndState == EndState.NONE)
        {
            // -1 / (xDiff * |xDiff|) points away from A and grows with the inverse square of the
            // gap; for example, xDiff = 2 gives -0.25, which bAcMod 120 makes -30, clamped to -15.
            // ONGROUND flips the sign, so B is pulled toward A.
            bAc = -1 / (xDiff * Mathf.Abs(xDiff));
        }
        else if (myEndState == EndState.ONGROUND)
        {
            bAc = 1 / (xDiff * Mathf.Abs(xDiff));
        }

        // A positive product means B is already moving toward A, and then the larger bDeMod scales
        // the push.
        if (xDiff * bSpeed > 0)
            bAc *= bDeMod;
        else
            bAc *= bAcMod;

        // The clamp keeps B's acceleration within ±bAcMax, including the very large values when
        // xDiff is near zero.
        bAc = LimitValue(bAc, -bAcMax, bAcMax);
        bSpeed += bAc * Time.deltaTime;

        /* Control */
        if (Input.GetKey(KeyCode.Z))
        {
            // The Z and X keys steer B directly with the same rule as A: moving toward A uses aDe
            // and moving away uses aAc. They also set isGoingRight, which HorizontalControl reads
            // on the next frame.
            isGoingRight = false;
            if (xDiff < 0)
                bSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
            else
                bSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
        }
        else if (Input.GetKey(KeyCode.X))
        {
            isGoingRight = true;
            if (xDiff > 0)
                bSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
            else
                bSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
        }

        if (myEndState == EndState.NONE)
        {
            /* Only in EndState.NONE */

            /* Wind Acceleration */
            windAc = (aSpeed - bSpeed) * windAcMod / (xDiff * xDiff);
            // Wind drags B along A's relative motion, stronger when close; for example, aSpeed -
            // bSpeed = 10 and xDiff = 5 give 10 * 3 / 25 = 1.2, within the ±10 clamp.
            windAc = LimitValue(windAc, -windAcMax, windAcMax);
            bSpeed += windAc * Time.deltaTime;
        }

        if (!learnedDancing)
        {
            if (bTr.position.z > heightStartDancing)
                learnedDancing = true;
        }
        learnedDancing = true;
        /* Dancing Acceleration */
        if (learnedDancing && myEndState == EndState.NONE && !isHit)
        {
            // A positive product means A is moving away from B; for example, xDiff = 5 with a
            // relative speed of 4 gives 4 * 5 * 0.5 = 10, pushing B after A and restarting the
            // 1-second delay. While the balls close, the push is sign-flipped until the delay runs
            // out, and then it is zero.
            if ((aSpeed - bSpeed) * xDiff > 0)
            {
                danceAc = (aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
                danceDelayTimer = danceDelay;
            }
            else
            {
                if (danceDelayTimer > 0)
                {
                    danceDelayTimer -= Time.deltaTime;
                    danceAc = -(aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
                }
                else
                {
                    danceAc = 0;
                }
            }
            danceAc = LimitValue(danceAc, -danceAcMax, danceAcMax);
            bSpeed += danceAc * Time.deltaTime;
        }

        // With the defaults 20 and 80, |xDiff| = 36 gives 20 - 20 * 36 / 72 = 10, and 72 gives 0.
        // Beyond that the value turns negative, and LimitValue's swap then forces B toward A:
        // xDiff = 90 gives -5, so bSpeed is held within 5 to 20 before the snow factor.
        float bSpeedMaxChanged = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff) / (0.9f * distMax_h_actual);

        /* Max Speed */
        if (xDiff > 0)
        {
            // Moving away from A is capped by the shrinking value, and moving toward A by the full
            // bSpeedMax.
            bSpeed = LimitValue(bSpeed, -bSpeedMaxChanged * currentSnowMod, bSpeedMax * currentSnowMod);
        }
        else
        {
            bSpeed = LimitValue(bSpeed, -bSpeedMax * currentSnowMod, bSpeedMaxChanged * currentSnowMod);
        }


        /* Movement */
        if (myEndState != EndState.RISING)
            bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
        else
            bTr.Translate(-Vector3.right * aSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Eased toward endSpeedModSet during FALL and BLACKOUT and back to 1 otherwise; it scales A's
    /// and the Z/X-driven accelerations and A's speed band.
    /// </summary>
    [SerializeField] float endSpeedModSet = 0.3f;
    float endSpeedMod = 1f;
    [SerializeField] float endSpeedModLerpRate = 1f;
    void HorizontalControl()
    {
        if (myEndState == EndState.FALL || myEndState == EndState.BLACKOUT)
        {
            endSpeedMod = Mathf.Lerp(endSpeedMod, endSpeedModSet, endSpeedModLerpRate * Time.deltaTime);
        }
        else
            endSpeedMod = Mathf.Lerp(endSpeedMod, 1, endSpeedModLerpRate * Time.deltaTime);

        /* Input */
        if (myEndState != EndState.RISING || bTr.position.z <= endPointTr.position.z - loseControlPoint)
        {
            /* Key Board Input */
            if (Input.GetKey(leftKey) || Input.GetKey(KeyCode.A) || Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width / 2 - 1)
            {
                // Input is read except in RISING once B is within loseControlPoint of the end
                // point. A touch counts only if it is more than one pixel from the screen middle,
                // with Screen.width / 2 taken as integer division.
                isGoingRight = false;

                // A is right of B when xDiff > 0, so steering left closes the gap and uses the
                // stronger aDe (40); steering away uses aAc (20).
                if (xDiff > 0)
                    aSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
                else
                    aSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
            else if (Input.GetKey(rightKey) || Input.GetKey(KeyCode.D) || Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width / 2 + 1)
            {
                isGoingRight = true;

                if (xDiff < 0)
                    aSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
                else
                    aSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
        }

        if (myEndState == EndState.RISING)
        {
            /* Magnet Effect in Rising */
            if (xDiff > 0)
            {
                // The pull always points toward B, whatever the input.
                aSpeed -= endAttractiveAc * Time.deltaTime;
            }
            else
            {
                aSpeed += endAttractiveAc * Time.deltaTime;
            }
        }

        /* Keep Velocities Equal when near opponent ball */
        if (Mathf.Abs(xDiff) < upDist && Mathf.Abs(aSpeed - bSpeed) < minSpeedDif)
        {
            // When close and within minSpeedDif of B's speed, A keeps getting nudged by aAc in the
            // last steered direction.
            if (isGoingRight)
            {
                aSpeed += aAc * Time.deltaTime;
            }
            else
            {
                aSpeed -= aAc * Time.deltaTime;
            }
        }


        if (myEndState == EndState.RISING)
        {
            // The range shrinks linearly as B nears the end point: with the defaults, 1000 below
            // it gives 0.5 + 80 = 80.5, 550 below gives 40.5, and from 100 below onward it is
            // mergeRange (0.5).
            if (bTr.position.z > endPointTr.position.z - rangeShrinkingStartPoint)
            {
                if (bTr.position.z > endPointTr.position.z - rangeMergePoint)
                {
                    distMax_h_actual = mergeRange;
                }
                else
                {
                    distMax_h_actual = mergeRange + distMax_h * (endPointTr.position.z - rangeMergePoint - bTr.position.z) / (rangeShrinkingStartPoint - rangeMergePoint);
                }
            }
        }

        // With the defaults, |xDiff| = 40 gives 30 - 30 * 40 / 80 = 15; the band closes at
        // distMax_h_actual and turns negative beyond it.
        float aSpeedDifMaxChanged = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / (distMax_h_actual);

        /* Max Speed */
        if (xDiff > 0)
        {
            // With A right of B, A may fall the full aSpeedDifMax below B's speed (toward B) but
            // may exceed it only by the shrinking amount (away from B); both sides are scaled by
            // endSpeedMod and snow.
            aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMaxChanged * endSpeedMod * currentSnowMod);
        }
        else
        {
            aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMaxChanged * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod);
        }

        aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
    }

    [SerializeField] float minSpeedDif = 2f;
    [SerializeField] float rangeShrinkingStartPoint = 1000;
    [SerializeField] float loseControlPoint = 300;
    [SerializeField] float rangeMergePoint = 100;
    [SerializeField] float mergeRange = 0.5f;

    /// <summary>
    /// Last steered direction, set by the arrow, A/D, touch and Z/X inputs and never cleared.
    /// </summary>
    bool isGoingRight;

    void VerticalMovement()
    {
        /* If B passes a certain point, then it is hit. (hun Dunn Dunn Dunn)*/
        if (bTr.position.z > constellationCheckpoint.maxZPos)
        {
            // This stays raised on every frame that B is above maxZPos.
            hittingInitial = true;
        }

        // B climbs when any of these holds: close, not hit and below maxZPos; in NONE below the
        // constellation minZPos; below FloatingCheckPoint.minZPos; or RISING. Otherwise it
        // decelerates downward at the same rate.
        if (Mathf.Abs(xDiff) < upDist && !isHit && bTr.position.z < constellationCheckpoint.maxZPos || (myEndState == EndState.NONE && bTr.position.z < constellationCheckpoint.minZPos) || bTr.position.z < FloatingCheckPoint.minZPos || myEndState == EndState.RISING)
            bUpSpeed += bUpAc * Time.deltaTime;
        else
            bUpSpeed -= bUpAc * Time.deltaTime;

        // The upward cap is scaled by snow, but the downward cap is not.
        bUpSpeed = LimitValue(bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod); // Max Speed


        /* B Ground Jump */
        if (bTr.position.z < 0)
        {
            bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0);
            // Falling below height 0 snaps B to the ground and bounces it up at jumpSpeed.
            bUpSpeed = jumpSpeed;
        }

        bTr.Translate(Vector3.forward * bUpSpeed * Time.deltaTime);


        /* A */
        /* Control */
        if (Input.GetKey(KeyCode.UpArrow) && (Mathf.Abs(xDiff) < upDist || aTr.position.z < bTr.position.z))
        {
            // A climbs only while Up is held and it is either close to B or below it; the climb is
            // three times faster when A is not above B.
            if (zDiff > 0)
                aUpSpeed += aUpAc * Time.deltaTime;
            else
                aUpSpeed += 3 * aUpAc * Time.deltaTime;
        }
        else
        {
            /* Put Down Grabbed Sphere */
            if (Input.GetKey(KeyCode.DownArrow))
            {
                // Down is the mirror case: the descent is three times faster when A is not below
                // B.
                if (zDiff < 0)
                    aUpSpeed -= aUpAc * Time.deltaTime;
                else
                    aUpSpeed -= 3 * aUpAc * Time.deltaTime;
            }
            else
            {
                /* Automatic Hovering when A passes B */
                if (Mathf.Abs(xDiff) < upDist)
                {
                    // With no vertical key held and the balls close, A accelerates toward B's
                    // height.
                    if (aTr.position.z < bTr.position.z)
                    {
                        aUpSpeed += aUpAc * Time.deltaTime;
                    }
                    else
                    {
                        aUpSpeed -= aUpAc * Time.deltaTime;
                    }
                }
                else
                {
                    /* Time for A to Fall */
                    aUpSpeed -= aUpAc * Time.deltaTime;
                }
            }
        }

        /* Max Speed */
        float aUpSpeedDif = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs(zDiff) / distMax_v; // This is used for maximal relative speed in normal vertical movement.

        /* Max Speed */
        if (zDiff > 0)
            aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedDifMax, bUpSpeed + aUpSpeedDif * currentSnowMod);
        else
            aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedDif, bUpSpeed + aUpSpeedDifMax * currentSnowMod);

        /* A Ground */
        /* Jump */
        if (aTr.position.z < 0)
        {
            // A uses the same ground snap and bounce as B.
            aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0);
            aUpSpeed = jumpSpeed;
        }

        aTr.Translate(Vector3.forward * aUpSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Reversed bounds are swapped first, so (5, 10, 2) clamps within 2 to 10 and returns 5; this
    /// swap is what turns the negative band widths above into forcing ranges.
    /// </summary>
    float LimitValue(float val, float min, float max)
    {
        /* Reverse Min and Max presented */
        if (min > max)
        {
            float temp = min;
            min = max;
            max = temp;
        }

        /* Limit Value */
        if (val > max)
            val = max;
        else if (val < min)
            val = min;

        return val;
    }
}
