/*
 * Moves a pair of objects every frame. aTr's horizontal and vertical speeds follow keyboard, touch
 * or mouse input, while bTr follows its own rules that react to the horizontal gap between them;
 * a2Tr and b2Tr get only the particle and tint changes, at lower alpha. Update first measures the
 * x gap, the z gap and the straight-line distance. It then runs horizontal control, vertical
 * movement, bTr's rules, brightness, hits, snow, the end sequence and energy emission in that
 * order, so each step reads values the earlier steps set in the same frame. The public static
 * flags let code outside the class read and set shared state; nothing in this class enters
 * EndState.FALL.
 */
using UnityEngine;

public class CharControl_upanddown2 : MonoBehaviour
{
    /// <summary>
    /// Set by GetHit when it consumes hittingInitial. It is cleared once the hit timer has run out
    /// while the pair is within upDist horizontally, or at once through hittingForcedEnd. While it
    /// is set, the sphere dims, the dance push is off and Elevating's first clause is blocked.
    /// </summary>
    public static bool isHit;
    /// <summary>
    /// One-shot trigger consumed by GetHit. In this class it is raised every frame that bTr is
    /// above constellationCheckpoint.maxZPos, and every FALL frame while no hit is active.
    /// </summary>
    public static bool hittingInitial;
    public Transform aTr;
    public Transform bTr;
    public Transform a2Tr;
    public Transform b2Tr;
    /// <summary>
    /// Cap on bSpeed. Start sets it to bSpeedMax_Norm, and during RISING it eases toward
    /// bSpeedMax_End.
    /// </summary>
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
    /// Horizontal range used by both speed limits. Start sets it to distMax_h, and during RISING it
    /// shrinks toward mergeRange as bTr nears endPointTr.
    /// </summary>
    float distMax_h_actual;

    float xDiff;
    float zDiff;
    float dist;

    ParticleSystem hitSparkPar;

    /// <summary>
    /// Indices into the four per-object arrays below, matching the order of the
    /// AssignBrightnessHolders calls in Start.
    /// </summary>
    private const int a = 0;
    private const int b = 1;
    private const int a2 = 2;
    private const int b2 = 3;

    float sphereEmissionMax = 1500f;
    float sphereEmissionMin = 300f;

    /// <summary>
    /// Baseline emission rates recorded once in AssignBrightnessHolders, so that GetHit can scale
    /// the rates and later restore them exactly.
    /// </summary>
    float[] trialEmissionRate = new float[4];
    float[] shortTrailEmissionRate = new float[4];
    /// <summary>
    /// On a hit, emission is multiplied by this and by currentSnowMod. For example, a base rate of
    /// 40 with snow mod 0.6 gives 40 * 0.5 * 0.6 = 12 per second.
    /// </summary>
    float hitEmissionRateMod = 0.5f;
    float heightStartDancing = 150f;

    /// <summary>
    /// Target tints that EmotionExpression blends parColor toward, one for each EmotionState value.
    /// </summary>
    Color colorNone = new Color(47f / 255f, 106f / 255f, 148f / 255f, 1f);
    Color colorFear = new Color(30f / 255f, 106f / 255f, 255f / 255f, 1f);
    Color colorLove = new Color(200f / 255f, 106f / 255f, 58f / 255f, 1f);

    public static EndState myEndState;

    float emotionColorLerpSpeed = 2f;

    /// <summary>
    /// Seconds spent in FALL before BLACKOUT begins. Like endBlackoutTimer, it only counts down
    /// here and is never reset.
    /// </summary>
    float endFallingTimer = 15f;
    float endBlackoutTimer = 5f;

    /// <summary>
    /// On entering ONGROUND, both objects are placed at this z, with aTr endFallingDistance to the
    /// right of bTr.
    /// </summary>
    float endFallingHeight = 30f;
    float endFallingDistance = 50f;

    float endbSpeedMaxLerpRate = 1f;

    /// <summary>
    /// Minimum length of a hit in seconds. Every new hit resets hitTimer to this value.
    /// </summary>
    float hitTime = 3f;

    /// <summary>
    /// inSnow stays true for this long after the most recent snowEffectInitial trigger, and a fresh
    /// trigger restarts the count.
    /// </summary>
    float snowCheckTime = 0.5f;

    /// <summary>
    /// True from Start until the horizontal gap first drops below upDist. Until then
    /// NPCHorizontalMovement does not run, so bTr holds its x position.
    /// </summary>
    public static bool isSearching;

    float brightnessHitMod = 1f;
    float brightnessHitModSet = 0.1f;
    float brightnessHitModLerpSpeed = 1f;

    float brightnessSnowMod = 1f;
    float brightnessSnowModSet = 0.5f;
    float brightnessSnowModLerpRate = 1f;

    float colorValue = 0.5f;

    /// <summary>
    /// Alpha factor applied to aTr's visuals in the NONE state. It eases toward 1 while left or
    /// right input is held, and toward controlBrigntnessModMin otherwise and for
    /// controlReleasedTime after a release.
    /// </summary>
    float controlBrightnessMod = 1f;
    float controlBrigntnessModMin = 0.1f;
    float controlBrightnessModLerpRate = 7.5f;
    float controlReleasedTime = 0.1f;

    /// <summary>
    /// Starts at 0 and eases toward a target set by charFaint.faintTimer. For example, faintTimer /
    /// faintTime = 0.5 gives a target of 0.1 + 0.9 * 0.5 = 0.55. Besides dimming, it scales
    /// bUpSpeed's upward cap in VerticalMovement.
    /// </summary>
    float brightnessFaintMod;
    float brightnessFaintModSet;
    float brightnessFaintModLerpSpeed = 1f;
    float brightnessFaintMod_Min = 0.1f;

    /// <summary>
    /// Alpha multiplier for the a2 and b2 visuals, so they always show at 30% of the matching a and
    /// b alpha.
    /// </summary>
    float mirrorBrightnessMod = 0.3f;
    /// <summary>
    /// During FALL and BLACKOUT, endSpeedMod eases toward this value. That slows aTr's input
    /// acceleration and narrows its speed window around bSpeed.
    /// </summary>
    float endSpeedModSet = 0.3f;

    float endSpeedMod = 1f;
    float endSpeedModLerpRate = 1f;

    /// <summary>
    /// When the pair is within upDist and their horizontal speeds differ by less than this,
    /// HorizontalControl nudges aSpeed along isGoingRight so that aTr keeps moving past bTr.
    /// </summary>
    float minSpeedDif = 2f;
    /// <summary>
    /// These four values are distances below endPointTr's z used during RISING. Input is cut above
    /// loseControlPoint, and the range shrinks from rangeShrinkingStartPoint until rangeMergePoint,
    /// where it becomes mergeRange.
    /// </summary>
    float rangeShrinkingStartPoint = 1000f;
    float loseControlPoint = 300f;
    float rangeMergePoint = 100f;
    float mergeRange = 0.5f;

    bool learnedDancing;

    /// <summary>
    /// Alpha factor for the b and b2 visuals. It starts at 0, climbs slowly toward 1 after an
    /// energy burst and drops quickly toward 0.1 once the pair separates.
    /// </summary>
    float smallballEnegyMod;
    bool energyTransit;

    [SerializeField]
    KeyCode leftKey = KeyCode.LeftArrow;

    [SerializeField]
    KeyCode rightKey = KeyCode.RightArrow;

    enum EmotionState
    {
        NONE,
        FEAR,
        LOVE,
    }

    public enum EndState
    {
        NONE,
        FALL,
        BLACKOUT,
        ONGROUND,
        RISING,
    }

    EmotionState myEmotion;

    /// <summary>
    /// Direction of the last horizontal input, read by the minimum-speed-difference nudge in
    /// HorizontalControl.
    /// </summary>
    bool isGoingRight;

    public Transform endPointTr;

    public static readonly float distMax_h = 80f;
    /// <summary>
    /// Widest allowed gap between aSpeed and bSpeed. On the side that moves aTr further from bTr,
    /// the window shrinks linearly with the horizontal gap.
    /// </summary>
    float aSpeedDifMax = 30f;
    float bSpeedMax_Norm = 20f;

    /// <summary>
    /// Moving toward bTr changes aSpeed at aDe, 40 per second squared, and moving away changes it
    /// at aAc, 20. The same pair is used for the Z and X keys on bSpeed.
    /// </summary>
    float aAc = 20f;
    float aDe = 40f;

    float endAttractiveAc = 12f;

    /// <summary>
    /// bAc is scaled by bDeMod when bTr already moves toward aTr, and by bAcMod otherwise, then
    /// clamped to plus or minus bAcMax.
    /// </summary>
    float bAcMod = 120F;
    float bDeMod = 240F;
    float bAcMax = 15f;
    /// <summary>
    /// windAc = (aSpeed - bSpeed) * windAcMod / xDiff², clamped to plus or minus windAcMax. For
    /// example, a speed difference of 6 at xDiff 3 gives 18 / 9 = 2.
    /// </summary>
    float windAcMax = 10f;
    float windAcMod = 3f;

    /// <summary>
    /// Dance push = speed difference * |xDiff| * danceAcMod, clamped to plus or minus danceAcMax.
    /// After aTr stops pulling away, the reversed push lasts danceDelay seconds.
    /// </summary>
    float danceDelay = 1f;
    float danceAcMax = 10f;
    float danceAcMod = 0.5f;

    /// <summary>
    /// Horizontal closeness threshold shared by searching, energy emission, hit recovery, ONGROUND,
    /// the nudge, Elevating and aTr's vertical rules.
    /// </summary>
    float upDist = 10f;

    float aUpSpeedDifMax = 1f;
    float bUpSpeedMax_Norm = 10f;

    float bUpSpeedMax_End = 30f;

    /// <summary>
    /// Eases toward snowModSet while inSnow and back toward 1 otherwise. It scales accelerations,
    /// speed limits, bTr's upward cap and hit emission.
    /// </summary>
    float currentSnowMod = 1f;
    float snowModSet = 0.6f;
    float snowModLerpRate = 1f;

    float aUpAc = 20f;
    float bUpAc = 15f;
    /// <summary>
    /// On a new hit, a bUpSpeed above this value is cut down to it, but only while
    /// charFaint.faintTimer is positive.
    /// </summary>
    float upSpeedHitMin = 5f;

    /// <summary>
    /// Upward speed given to an object whenever its z drops below 0 and is snapped back to 0.
    /// </summary>
    float jumpSpeed = 5f;

    float distMax_v = 1f;

    /// <summary>
    /// Filled by AssignBrightnessHolders and indexed with the a, b, a2 and b2 constants.
    /// </summary>
    Renderer[] circleRenderer = new Renderer[4];
    ParticleSystem[] sphereSpark = new ParticleSystem[4];
    ParticleSystem[] shortTrail = new ParticleSystem[4];
    ParticleSystem[] trail = new ParticleSystem[4];

    Renderer[] coreRenderer = new Renderer[4];

    Color parColor;

    float controlReleasedTimer;

    bool inSnow;

    float snowCheckTimer;

    private Vector3 cursorPosPrevious;

    /// <summary>
    /// Set by the first left mouse press and never cleared in this class. After that, the mouse
    /// position steers aTr when isWindowsPad is set.
    /// </summary>
    private bool useCursor;

    public bool isWindowsPad;

    /// <summary>
    /// Static fields keep their values across scene loads, so Start resets them. Both vertical
    /// speeds begin at -bUpSpeedMax (-10), so both objects start moving down at full speed.
    /// AssignBrightnessHolders must run before the tint reads below, because those reads use the
    /// arrays it fills.
    /// </summary>
    private void Start()
    {
        distMax_h_actual = distMax_h;

        isSearching = true;
        myEndState = EndState.NONE;
        bUpSpeedMax = bUpSpeedMax_Norm;
        bSpeedMax = bSpeedMax_Norm;
        isHit = false;
        hittingInitial = false;
        hittingForcedEnd = false;
        snowEffectInitial = false;

        aUpSpeed = -bUpSpeedMax;
        bUpSpeed = -bUpSpeedMax;

        AssignBrightnessHolders(a, aTr);
        AssignBrightnessHolders(b, bTr);

        AssignBrightnessHolders(a2, a2Tr);
        AssignBrightnessHolders(b2, b2Tr);

        hitSparkPar = bTr.Find("HitSpark").GetComponent<ParticleSystem>();

        // parColor supplies the RGB for every tint that SphereBrightness writes. Renderer.material
        // returns a per-renderer material instance, so these writes do not change other objects
        // that share the asset.
        parColor = trail[a].GetComponent<Renderer>().material.GetColor("_TintColor");

        trail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(parColor.r, parColor.g, parColor.b, parColor.a * mirrorBrightnessMod));
        trail[b2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(parColor.r, parColor.g, parColor.b, parColor.a * mirrorBrightnessMod));

        Color coreColor = coreRenderer[a].material.GetColor("_TintColor");

        coreRenderer[a2].material.SetColor("_TintColor", new Color(coreColor.r, coreColor.g, coreColor.b, coreColor.a * mirrorBrightnessMod));
        coreRenderer[b2].material.SetColor("_TintColor", new Color(coreColor.r, coreColor.g, coreColor.b, coreColor.a * mirrorBrightnessMod));
    }

    /// <summary>
    /// xDiff is positive when aTr is to the right of bTr, and zDiff is positive when aTr is higher.
    /// The later steps use these signs to tell toward from away.
    /// </summary>
    private void Update()
    {
        xDiff = aTr.position.x - bTr.position.x;
        zDiff = aTr.position.z - bTr.position.z;
        dist = Vector3.Distance(aTr.position, bTr.position);

        HorizontalControl();
        VerticalMovement();
        // bTr's horizontal rules stay off until the first close approach. After that, the else
        // branch no longer matters because isSearching stays false.
        if (!isSearching)
        {
            NPCHorizontalMovement();
        }
        else if (Mathf.Abs(xDiff) < upDist)
        {
            isSearching = false;
        }

        SphereBrightness();
        GetHit();
        SnowEffectManager();
        EndGameManager();
        EmitEnergy();
    }

    /// <summary>
    /// Fires one pair of flows when the gap falls below upDist, and rearms only after the gap
    /// exceeds upDist; a gap of exactly upDist does neither. smallballEnegyMod then rises at 0.5
    /// per second toward 1, or falls at 5 per second toward 0.1.
    /// </summary>
    private void EmitEnergy()
    {
        if (!energyTransit && Mathf.Abs(xDiff) < upDist)
        {
            EmitEnergyFlow.Emit(aTr, bTr, 135f, 15, 1f, 1f);
            EmitEnergyFlow.Emit(a2Tr, b2Tr, 135f, 15, 1f, 1f);
            energyTransit = true;
        }
        else if (Mathf.Abs(xDiff) > upDist)
        {
            energyTransit = false;
        }

        if (!energyTransit)
        {
            smallballEnegyMod = Mathf.Lerp(smallballEnegyMod, 0.1f, 5f * Time.deltaTime);
        }
        else
        {
            smallballEnegyMod = Mathf.Lerp(smallballEnegyMod, 1f, 0.5f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Q, W or E picks an emotion. Then every trail tint is set to mid-grey at half alpha, and the
    /// a, b and b2 trails take parColor as their start colour.
    /// </summary>
    private void EmotionChange()
    {
        if (Input.GetKey(KeyCode.Q))
        {
            myEmotion = EmotionState.NONE;
        }
        else if (Input.GetKey(KeyCode.W))
        {
            myEmotion = EmotionState.FEAR;
        }
        else if (Input.GetKey(KeyCode.E))
        {
            myEmotion = EmotionState.LOVE;
        }

        trail[a].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        trail[b].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        trail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
        trail[b2].GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));

        trail[a].startColor = parColor;
        trail[b].startColor = parColor;
        trail[b2].startColor = parColor;
    }

    private void EmotionExpression()
    {
        switch (myEmotion)
        {
            case EmotionState.NONE:
                ChangeColor(colorNone);
                break;

            case EmotionState.FEAR:
                ChangeColor(colorFear);
                break;

            case EmotionState.LOVE:
                ChangeColor(colorLove);
                break;
        }
    }

    /// <summary>
    /// Eases each channel toward the target by emotionColorLerpSpeed * deltaTime per frame, about
    /// 3.3% at 60 fps, and forces alpha to 1.
    /// </summary>
    private void ChangeColor(Color targetColor)
    {
        parColor = new Color
            (
                LerpColor(parColor.r, targetColor.r),
                LerpColor(parColor.g, targetColor.g),
                LerpColor(parColor.b, targetColor.b),
                      1f
            );
    }

    private float LerpColor(float now, float target)
    {
        return Mathf.Lerp(now, target, emotionColorLerpSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Requires children named Sphere_spark, ShortTrail, Circle and Core, plus a ParticleSystem on
    /// Tr itself. If any child is missing, Find returns null and the GetComponent call throws. The
    /// current emission rates become the baselines that GetHit restores.
    /// </summary>
    private void AssignBrightnessHolders(int i, Transform Tr)
    {
        sphereSpark[i] = Tr.Find("Sphere_spark").GetComponent<ParticleSystem>();
        shortTrail[i] = Tr.Find("ShortTrail").GetComponent<ParticleSystem>();
        circleRenderer[i] = Tr.Find("Circle").GetComponent<Renderer>();
        trail[i] = Tr.GetComponent<ParticleSystem>();
        shortTrailEmissionRate[i] = shortTrail[i].emissionRate;
        trialEmissionRate[i] = trail[i].emissionRate;
        coreRenderer[i] = Tr.Find("Core").GetComponent<ParticleSystem>().GetComponent<Renderer>();
    }

    /// <summary>
    /// Runs after GetHit, so a hittingForcedEnd set here ends the hit in the next frame's GetHit.
    /// Each state advances one way: FALL to BLACKOUT after endFallingTimer, BLACKOUT to ONGROUND
    /// after endBlackoutTimer, then ONGROUND to RISING once the pair is within upDist.
    /// </summary>
    void EndGameManager()
    {
        if (myEndState == EndState.FALL)
        {
            if (!isHit)
            {
                hittingInitial = true;
            }
            endFallingTimer -= Time.deltaTime;
            if (endFallingTimer <= 0f)
            {
                myEndState = EndState.BLACKOUT;
                FadeEffect.FadeOut(2f, 0f);
            }
        }
        else if (myEndState == EndState.BLACKOUT)
        {
            endBlackoutTimer -= Time.deltaTime;
            if (endBlackoutTimer <= 0f)
            {
                myEndState = EndState.ONGROUND;
                FadeEffect.FadeIn(2f, 0f);

                if (!isHit)
                {
                    hittingInitial = true;
                }
                // Setting minZPos to negative infinity makes the FloatingCheckPoint clause in
                // Elevating false from here on.
                FloatingCheckPoint.minZPos = float.NegativeInfinity;
                // bTr keeps its x and moves to z = endFallingHeight. aTr is placed 50 to its
                // right, the camera is centred between them at its own height, and both horizontal
                // speeds are zeroed.
                bTr.position = new Vector3(bTr.position.x, 0f, endFallingHeight);
                aTr.position = new Vector3(bTr.position.x + endFallingDistance, 0f, endFallingHeight);
                Camera.main.GetComponent<Camera>().transform.position = new Vector3((aTr.position.x + bTr.position.x) / 2f, Camera.main.GetComponent<Camera>().transform.position.y, endFallingHeight);
                bSpeed = 0f;
                aSpeed = 0f;
            }
        }
        else if (myEndState == EndState.ONGROUND)
        {
            if (Mathf.Abs(xDiff) < upDist)
            {
                hittingForcedEnd = true;

                myEndState = EndState.RISING;
            }
        }
        else if (myEndState == EndState.RISING)
        {
            // At 1 per second, raising bUpSpeedMax from 10 to 30 takes about 20 seconds.
            if (bUpSpeedMax < bUpSpeedMax_End)
            {
                bUpSpeedMax += 1f * Time.deltaTime;
            }
            bSpeedMax = Mathf.Lerp(bSpeedMax, bSpeedMax_End, endbSpeedMaxLerpRate * Time.deltaTime);

            if (isHit)
            {
                hittingForcedEnd = true;
            }
        }
    }

    float hitTimer;

    public static bool hittingForcedEnd;

    /// <summary>
    /// A pending hittingInitial is ignored during RISING and stays set. The spark plays only in
    /// NONE, and only if hitTimer has fallen below -0.5, meaning more than half a second has passed
    /// since it last reached zero.
    /// </summary>
    void GetHit()
    {
        if (hittingInitial && myEndState != EndState.RISING)
        {
            hittingInitial = false;
            isHit = true;

            if (myEndState == EndState.NONE)
            {
                if (hitTimer < -0.5f)
                {
                    hitSparkPar.Play();
                }
            }
            hitTimer = hitTime;

            // If the faint timer has run out, a fast upward speed is left as it is.
            if (bUpSpeed > upSpeedHitMin)
            {
                if (charFaint.faintTimer > 0f)
                {
                    bUpSpeed = upSpeedHitMin;
                }
            }

            if (myEndState != EndState.NONE || isHit)
            {
                trail[a].emissionRate = trialEmissionRate[a] * hitEmissionRateMod * currentSnowMod;
                shortTrail[a].emissionRate = shortTrailEmissionRate[a] * hitEmissionRateMod * currentSnowMod;

                trail[a2].emissionRate = trialEmissionRate[a2] * hitEmissionRateMod * currentSnowMod;
                shortTrail[a2].emissionRate = shortTrailEmissionRate[a2] * hitEmissionRateMod * currentSnowMod;
            }
            else
            {
                trail[a].emissionRate = trialEmissionRate[a] * currentSnowMod;
                shortTrail[a].emissionRate = shortTrailEmissionRate[a] * currentSnowMod;

                trail[a2].emissionRate = trialEmissionRate[a2] * currentSnowMod;
                shortTrail[a2].emissionRate = shortTrailEmissionRate[a2] * currentSnowMod;
            }

            // b and b2 emission is halved and scaled by the snow mod sampled at this moment. That
            // value is not updated until the hit ends.
            trail[b].emissionRate = trialEmissionRate[b] * hitEmissionRateMod * currentSnowMod;
            shortTrail[b].emissionRate = shortTrailEmissionRate[b] * hitEmissionRateMod * currentSnowMod;

            trail[b2].emissionRate = trialEmissionRate[b2] * hitEmissionRateMod * currentSnowMod;
            shortTrail[b2].emissionRate = shortTrailEmissionRate[b2] * hitEmissionRateMod * currentSnowMod;
        }

        if (isHit)
        {
            // A hit outlasts hitTime for as long as the pair stays apart, unless hittingForcedEnd
            // is set. Ending the hit restores the baseline rates with no snow factor.
            if ((hitTimer <= 0f && Mathf.Abs(xDiff) < upDist) || hittingForcedEnd)
            {
                hitTimer = 0f;
                isHit = false;
                trail[a].emissionRate = trialEmissionRate[a];
                trail[b].emissionRate = trialEmissionRate[b];
                trail[a2].emissionRate = trialEmissionRate[a2];
                trail[b2].emissionRate = trialEmissionRate[b2];

                shortTrail[a].emissionRate = shortTrailEmissionRate[a];
                shortTrail[b].emissionRate = shortTrailEmissionRate[b];
                shortTrail[a2].emissionRate = shortTrailEmissionRate[a2];
                shortTrail[b2].emissionRate = shortTrailEmissionRate[b2];
            }
        }

        // hitTimer keeps falling below zero between hits, and the spark check in the next hit
        // reads that negative value. hittingForcedEnd lasts only until the end of this call.
        hitTimer -= Time.deltaTime;
        hittingForcedEnd = false;
    }

    public static bool snowEffectInitial;

    /// <summary>
    /// snowEffectInitial is a one-shot flag that is only cleared here. Each trigger keeps inSnow
    /// true for snowCheckTime, so repeated triggers hold it on. currentSnowMod then eases at
    /// snowModLerpRate toward 0.6 or back toward 1.
    /// </summary>
    void SnowEffectManager()
    {
        if (snowEffectInitial)
        {
            snowEffectInitial = false;
            inSnow = true;
            snowCheckTimer = snowCheckTime;
        }
        if (inSnow)
        {
            if (snowCheckTimer <= 0f)
            {
                inSnow = false;
                snowCheckTimer = 0f;
            }
            else
            {
                snowCheckTimer -= Time.deltaTime;
            }
            currentSnowMod = Mathf.Lerp(currentSnowMod, snowModSet, snowModLerpRate * Time.deltaTime);
        }
        else
        {
            currentSnowMod = Mathf.Lerp(currentSnowMod, 1f, snowModLerpRate * Time.deltaTime);
        }
    }

    void SphereBrightness()
    {
        float sphereBrightness;
        float mirrorSphereBrightness;
        Color sphereBrightnessColor;
        Color mirrorSphereBrightnessColor;

		// A release starts controlReleasedTimer. Until it runs out, the control mod keeps dimming
		// even if a key is held again.
		if (Input.GetKeyUp (KeyCode.LeftArrow) 
			|| Input.GetKeyUp (KeyCode.RightArrow) 
				|| Input.GetKeyUp (KeyCode.A) 
				|| Input.GetKeyUp (KeyCode.D) 
				|| Input.GetMouseButtonUp (0)) 
		{
            controlReleasedTimer = controlReleasedTime;
        }
        if (controlReleasedTimer <= 0f)
        {
            if (InputLeft() || InputRight())
            {
                {
                    controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, 1f, controlBrightnessModLerpRate * Time.deltaTime);
                }
            }
            else
            {
                controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
            }
        }
        else
        {
            controlBrightnessMod = Mathf.Lerp(controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
            controlReleasedTimer -= Time.deltaTime;
        }

        // 1 - dist * 0.005 is 0.5 at distance 100. A sine pulse with a period of about 1.26 s
        // scales it between 0.4 and 1.0, giving 0.2 to 0.5. The result is clamped to [0.1, 1], so
        // at distance 200 or more it sits at 0.1.
        float distModulatedBrightness = 1f - dist * 0.005f;
        distModulatedBrightness *= (0.7f + 0.3f * Mathf.Sin(Time.time * 5f));
        distModulatedBrightness = LimitValue(distModulatedBrightness, 0.1f, 1f);

        if (isHit)
        {
            brightnessHitMod = Mathf.Lerp(brightnessHitMod, brightnessHitModSet, brightnessHitModLerpSpeed * Time.deltaTime);
        }
        else
        {
            brightnessHitMod = Mathf.Lerp(brightnessHitMod, 1f, brightnessHitModLerpSpeed * Time.deltaTime);
        }

        if (inSnow)
        {
            brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, brightnessSnowModSet, brightnessSnowModLerpRate * Time.deltaTime);
        }
        else
        {
            brightnessSnowMod = Mathf.Lerp(brightnessSnowMod, 1f, brightnessSnowModLerpRate * Time.deltaTime);
        }

        if (charFaint.faintTimer > 0f)
        {
            brightnessFaintModSet = brightnessFaintMod_Min + (1f - brightnessFaintMod_Min) * (charFaint.faintTimer / charFaint.faintTime);
        }
        else
        {
            brightnessFaintModSet = brightnessFaintMod_Min;
        }
        brightnessFaintMod = Mathf.Lerp(brightnessFaintMod, brightnessFaintModSet, brightnessHitModLerpSpeed * Time.deltaTime);

        // Both values share the distance, snow and faint factors. The first adds the hit factor
        // and the second adds the control factor.
        sphereBrightness = distModulatedBrightness * brightnessSnowMod * brightnessHitMod * brightnessFaintMod;
        mirrorSphereBrightness = distModulatedBrightness * brightnessSnowMod * controlBrightnessMod * brightnessFaintMod;

        sphereBrightnessColor = new Color(parColor.r, parColor.g, parColor.b, sphereBrightness);
        mirrorSphereBrightnessColor = new Color(parColor.r, parColor.g, parColor.b, mirrorSphereBrightness);

        Color sphereBrightnessColor_Mirrored = new Color(parColor.r, parColor.g, parColor.b, sphereBrightness * mirrorBrightnessMod);
        Color mirrorSphereBrightnessColor_Mirrored = new Color(parColor.r, parColor.g, parColor.b, mirrorSphereBrightness * mirrorBrightnessMod);

        Color SmallSphereBrightnessColor = new Color(parColor.r, parColor.g, parColor.b, sphereBrightness * smallballEnegyMod);
        Color SmallSphereBrightnessColor_Mirrored = new Color(parColor.r, parColor.g, parColor.b, sphereBrightness * smallballEnegyMod * mirrorBrightnessMod);

        // In NONE, aTr's circle follows input through controlBrightnessMod; in every end state it
        // follows hits. bTr's circle always uses the hit-based value times smallballEnegyMod.
        if (myEndState == EndState.NONE)
        {
            circleRenderer[a].material.SetColor("_TintColor", mirrorSphereBrightnessColor);
            circleRenderer[a2].material.SetColor("_TintColor", mirrorSphereBrightnessColor_Mirrored);
        }
        else
        {
            circleRenderer[a].material.SetColor("_TintColor", sphereBrightnessColor);
            circleRenderer[a2].material.SetColor("_TintColor", sphereBrightnessColor_Mirrored);
        }
        circleRenderer[b].material.SetColor("_TintColor", SmallSphereBrightnessColor);
        circleRenderer[b2].material.SetColor("_TintColor", SmallSphereBrightnessColor_Mirrored);


        // Sparks and short trails use half the alpha of the matching circle.
        float ballBrightnessMod = 0.5f;

        Color sphereBrightnessColor2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * sphereBrightness);
        Color mirrorSphereBrightnessColor2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * mirrorSphereBrightness);
        Color sphereBrightnessColor_Mirrored2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * sphereBrightness * mirrorBrightnessMod);
        Color mirrorSphereBrightnessColor_Mirrored2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * mirrorSphereBrightness * mirrorBrightnessMod);

        Color SmallSphereBrightnessColor2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * sphereBrightness * smallballEnegyMod);
        Color SmallSphereBrightnessColor_Mirrored2 = new Color(parColor.r, parColor.g, parColor.b, ballBrightnessMod * sphereBrightness * mirrorBrightnessMod * smallballEnegyMod);

        if (myEndState == EndState.NONE)
        {
            sphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", mirrorSphereBrightnessColor2);
            shortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", mirrorSphereBrightnessColor2);

            sphereSpark[a2].GetComponent<Renderer>().material.SetColor("_TintColor", mirrorSphereBrightnessColor_Mirrored2);
            shortTrail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", mirrorSphereBrightnessColor_Mirrored2);
        }
        else
        {
            sphereSpark[a].GetComponent<Renderer>().material.SetColor("_TintColor", sphereBrightnessColor2);
            shortTrail[a].GetComponent<Renderer>().material.SetColor("_TintColor", sphereBrightnessColor2);

            sphereSpark[a2].GetComponent<Renderer>().material.SetColor("_TintColor", sphereBrightnessColor_Mirrored2);
            shortTrail[a2].GetComponent<Renderer>().material.SetColor("_TintColor", sphereBrightnessColor_Mirrored2);
        }


        sphereSpark[b].GetComponent<Renderer>().material.SetColor("_TintColor", SmallSphereBrightnessColor2);
        shortTrail[b].GetComponent<Renderer>().material.SetColor("_TintColor", SmallSphereBrightnessColor2);

        sphereSpark[b2].GetComponent<Renderer>().material.SetColor("_TintColor", SmallSphereBrightnessColor_Mirrored2);
        shortTrail[b2].GetComponent<Renderer>().material.SetColor("_TintColor", SmallSphereBrightnessColor_Mirrored2);
    }

    /// <summary>
    /// In NONE, bAc = -1 / (xDiff * |xDiff|), which pushes bTr away from aTr with inverse-square
    /// strength; ONGROUND flips the sign to attract. Other states reuse the last bAc. For example,
    /// xDiff 10 with bTr at rest gives -0.01 * 120 = -1.2, while xDiff 2 gives -30, clamped to -15.
    /// At xDiff 0 the division gives infinity and the clamp cuts it to bAcMax.
    /// </summary>
    private void NPCHorizontalMovement()
    {
        if (myEndState == EndState.NONE)
        {
            bAc = -1f / (xDiff * Mathf.Abs(xDiff));
        }
        else if (myEndState == EndState.ONGROUND)
        {
            bAc = 1f / (xDiff * Mathf.Abs(xDiff));
        }

        if (xDiff * bSpeed > 0f)
        {
            bAc *= bDeMod;
        }
        else
        {
            bAc *= bAcMod;
        }
        bAc = LimitValue(bAc, -bAcMax, bAcMax);
        bSpeed += bAc * Time.deltaTime;

        // The Z and X keys push bSpeed with the same toward and away rates that aTr uses.
        if (Input.GetKey(KeyCode.Z))
        {
            isGoingRight = false;
            if (xDiff < 0f)
            {
                bSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
            else
            {
                bSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
        }
        else if (Input.GetKey(KeyCode.X))
        {
            isGoingRight = true;
            if (xDiff > 0f)
            {
                bSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
            else
            {
                bSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
            }
        }

        if (myEndState == EndState.NONE)
        {
            windAc = (aSpeed - bSpeed) * windAcMod / (xDiff * xDiff);
            windAc = LimitValue(windAc, -windAcMax, windAcMax);
            bSpeed += windAc * Time.deltaTime;
        }

        if (!learnedDancing)
        {
            if (bTr.position.z > heightStartDancing)
            {
                learnedDancing = true;
            }
        }

        learnedDancing = true;
        // When aTr is pulling away, (aSpeed - bSpeed) * xDiff > 0, so bTr is pushed to follow and
        // the emotion is FEAR. For danceDelay seconds afterwards the push reverses and the emotion
        // is LOVE. For example, a speed difference of 4 at xDiff 5 gives 4 * 5 * 0.5 = 10, which
        // is the clamp limit.
        if (learnedDancing && myEndState == EndState.NONE && !isHit)
        {

            if ((aSpeed - bSpeed) * xDiff > 0)
            {
                danceAc = (aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
                danceDelayTimer = danceDelay;
                myEmotion = EmotionState.FEAR;
            }
            else if (danceDelayTimer > 0f)
            {
                myEmotion = EmotionState.LOVE;
                danceDelayTimer -= Time.deltaTime;
                danceAc = -(aSpeed - bSpeed) * Mathf.Abs(xDiff) * danceAcMod;
            }
            else
            {
                danceAc = 0f;
            }
            danceAc = LimitValue(danceAc, -danceAcMax, danceAcMax);
            bSpeed += danceAc * Time.deltaTime;
        }

        // Speed away from aTr is capped at bSpeedMax * (1 - |xDiff| / (0.9 * range)). With 20 and
        // 80, xDiff 36 allows 10. Past 72 the cap turns negative: at xDiff 80 it is -2.22, so
        // bSpeed must lie in [2.22, 20] and bTr is forced toward aTr.
        float bSpeedLimit = bSpeedMax - bSpeedMax * Mathf.Abs(xDiff) / (0.9f * distMax_h_actual);
        if (xDiff > 0f)
        {
            bSpeed = LimitValue(bSpeed, -bSpeedLimit * currentSnowMod, (bSpeedMax) * currentSnowMod);
        }
        else
        {
            bSpeed = LimitValue(bSpeed, -(bSpeedMax) * currentSnowMod, bSpeedLimit * currentSnowMod);
        }

        // During RISING, bTr moves by -aSpeed instead of its own speed.
        if (myEndState != EndState.RISING)
        {
            bTr.Translate(Vector3.right * bSpeed * Time.deltaTime);
        }
        else
        {
            bTr.Translate(-Vector3.right * aSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Also true for a first touch, or a mouse position with useCursor and isWindowsPad, more than
    /// one pixel left of the integer screen centre. Because InputRight mirrors this test, a point
    /// exactly at the centre counts as neither.
    /// </summary>
    bool InputLeft()
    {
        if (Input.GetKey(leftKey) || Input.GetKey(KeyCode.A) || (Input.touchCount > 0 && Input.GetTouch(0).position.x < (Screen.width/2)-1) || (Input.mousePosition.x < Screen.width / 2-1 && useCursor && isWindowsPad))
		{
            return true;
        }

        return false;
    }

    bool InputRight()
    {
		if (Input.GetKey(rightKey) || Input.GetKey(KeyCode.D) || (Input.touchCount > 0 && Input.GetTouch(0).position.x > (Screen.width/2)+1)  || (Input.mousePosition.x > Screen.width / 2+1 && useCursor && isWindowsPad))
		{
            return true;
        }

        return false;
    }

    /// <summary>
    /// Input is read in every state except RISING, and in RISING only while bTr is at least
    /// loseControlPoint below endPointTr. RISING also pulls aSpeed toward bTr at endAttractiveAc.
    /// </summary>
    void HorizontalControl()
    {
        if (myEndState == EndState.FALL || myEndState == EndState.BLACKOUT)
        {
            endSpeedMod = Mathf.Lerp(endSpeedMod, endSpeedModSet, endSpeedModLerpRate * Time.deltaTime);
        }
        else
        {
            endSpeedMod = Mathf.Lerp(endSpeedMod, 1f, endSpeedModLerpRate * Time.deltaTime);
        }

        if (myEndState != EndState.RISING || bTr.position.z <= endPointTr.position.z - loseControlPoint)
        {


            if (Input.GetMouseButton(0))
            {
                useCursor = true;
            }
            if (InputLeft())
            {
                isGoingRight = false;
                if (xDiff > 0f)
                {
                    aSpeed -= aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
                }
                else
                {
                    aSpeed -= aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
                }
            }
            else if (InputRight())
            {
                isGoingRight = true;
                if (xDiff < 0f)
                {
                    aSpeed += aDe * Time.deltaTime * endSpeedMod * currentSnowMod;
                }
                else
                {
                    aSpeed += aAc * Time.deltaTime * endSpeedMod * currentSnowMod;
                }
            }
        }

        if (myEndState == EndState.RISING)
        {
            if (xDiff > 0)
            {

                aSpeed -= endAttractiveAc * Time.deltaTime;
            }
            else
            {
                aSpeed += endAttractiveAc * Time.deltaTime;
            }
        }

        if (Mathf.Abs(xDiff) < upDist && Mathf.Abs(aSpeed - bSpeed) < minSpeedDif)
        {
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
            if (bTr.position.z > endPointTr.position.z - rangeShrinkingStartPoint)
            {
                if (bTr.position.z > endPointTr.position.z - rangeMergePoint)
                {
                    distMax_h_actual = mergeRange;
                }
                else
                {
                    // The range shrinks linearly with bTr's z. For example, with endPointTr at z
                    // 2000 and bTr at 1450, it is 0.5 + 80 * 450 / 900 = 40.5, and it reaches 0.5
                    // at z 1900. Nothing in this class restores it to distMax_h.
                    distMax_h_actual = mergeRange + distMax_h * (endPointTr.position.z - rangeMergePoint - bTr.position.z) / (rangeShrinkingStartPoint - rangeMergePoint);
                }
            }
        }

        // 30 * (1 - |xDiff| / range) is 15 at xDiff 40 with range 80. At xDiff 100 it is -7.5, so
        // aSpeed is held in [bSpeed - 30, bSpeed - 7.5] and aTr must close the gap; LimitValue
        // swaps any reversed bounds.
        float aSpeedLimit = aSpeedDifMax - aSpeedDifMax * Mathf.Abs(xDiff) / (distMax_h_actual);

        if (xDiff > 0f)
        {
            aSpeed = LimitValue(aSpeed, bSpeed - aSpeedDifMax * endSpeedMod * currentSnowMod, bSpeed + aSpeedLimit * endSpeedMod * currentSnowMod);
        }
        else
        {
            aSpeed = LimitValue(aSpeed, bSpeed - aSpeedLimit * endSpeedMod * currentSnowMod, bSpeed + aSpeedDifMax * endSpeedMod * currentSnowMod);
        }

        aTr.Translate(Vector3.right * aSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this is true in any of four cases. The first is:
    /// within upDist, not hit, below constellationCheckpoint.maxZPos and faint timer running. The
    /// others are: in NONE below constellationCheckpoint.minZPos, below FloatingCheckPoint.minZPos,
    /// or in RISING.
    /// </summary>
    bool Elevating()
    {
        if (Mathf.Abs(xDiff) < upDist && !isHit && (bTr.position.z < constellationCheckpoint.maxZPos && charFaint.faintTimer > 0) || myEndState == EndState.NONE && bTr.position.z < constellationCheckpoint.minZPos || bTr.position.z < FloatingCheckPoint.minZPos || myEndState == EndState.RISING)
        {
            return true;
        }
        return false;
    }

    void VerticalMovement()
    {
        if (bTr.position.z > constellationCheckpoint.maxZPos)
        {
            hittingInitial = true;
        }

        if (Elevating())
        {
            bUpSpeed += bUpAc * Time.deltaTime;
        }
        else
        {
            bUpSpeed -= bUpAc * Time.deltaTime;
        }

        // The upward cap shrinks with snow and faint. For example, 10 * 0.6 * 0.55 = 3.3, and a
        // faint mod near 0 almost stops bTr from rising.
        bUpSpeed = LimitValue(bUpSpeed, -bUpSpeedMax, bUpSpeedMax * currentSnowMod * brightnessFaintMod);

        if (bTr.position.z < 0)
        {
            bTr.position = new Vector3(bTr.position.x, bTr.position.y, 0f);
            bUpSpeed = jumpSpeed;
        }

        bTr.Translate(Vector3.forward * bUpSpeed * Time.deltaTime);

        // Up is allowed when aTr is close or below bTr, and accelerates twice as fast while aTr is
        // not above it; Down mirrors this. With no key, aTr drifts toward bTr's height when close
        // and sinks otherwise.
        if (Input.GetKey(KeyCode.UpArrow) && (Mathf.Abs(xDiff) < upDist || aTr.position.z < bTr.position.z))
        {
            if (zDiff > 0)
            {
                aUpSpeed += aUpAc * Time.deltaTime;
            }
            else
            {
                aUpSpeed += 2 * aUpAc * Time.deltaTime;
            }
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            if (zDiff < 0)
            {
                aUpSpeed -= aUpAc * Time.deltaTime;
            }
            else
            {
                aUpSpeed -= 2 * aUpAc * Time.deltaTime;
            }
        }
        else
        {
            if (Mathf.Abs(xDiff) < upDist)
            {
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
                aUpSpeed -= aUpAc * Time.deltaTime;
            }
        }

        // The limit is 1 - |zDiff| / distMax_v. At zDiff 2 it is -1, so aUpSpeed is pinned at
        // bUpSpeed - 1 and aTr is pulled back toward bTr's height.
        float aUpSpeedLimit = aUpSpeedDifMax - aUpSpeedDifMax * Mathf.Abs(zDiff) / distMax_v;

        if (zDiff > 0f)
        {
            aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedDifMax, bUpSpeed + aUpSpeedLimit * currentSnowMod);
        }
        else
        {
            aUpSpeed = LimitValue(aUpSpeed, bUpSpeed - aUpSpeedLimit, bUpSpeed + aUpSpeedDifMax * currentSnowMod);
        }

        if (aTr.position.z < 0)
        {
            aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0f);
            aUpSpeed = jumpSpeed;
        }

        aTr.Translate(Vector3.forward * aUpSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Swaps reversed bounds, which the speed limits rely on once their shrinking side goes
    /// negative. A NaN value comes back unchanged, because both comparisons are false.
    /// </summary>
    float LimitValue(float val, float min, float max)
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
