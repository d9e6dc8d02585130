/*
 * Runs one star of a branching tree that lights up when a player comes near and then passes the
 * light to a gate. States run DARK, TRANSMITTINT_ENERGY, WAIT_TO_LIGHT, LIGHTING_UP, FINIHSED. In
 * WAIT_TO_LIGHT a star pulls a dark parent straight into WAIT_TO_LIGHT with a short refill time
 * and waits for the parent to finish, so the chain lights from the root outward. Finishing records
 * the largest z in lowestPos for activated stars and wakes the TargetGate LightStar. From the end
 * of the transmit wait onward the star also shares CharacterManager.isInLight.
 */
using UnityEngine;

public class TreeActiveStar : MonoBehaviour
{
    private float myAlpha;
    private readonly int a = 0;
    private readonly int b = 1;
    public enum MY_STATE
    {
        DARK,
        TRANSMITTINT_ENERGY,
        WAIT_TO_LIGHT,
        LIGHTING_UP,
        FINIHSED
    }

    // How did this star be lighten up
    public bool TreeStarActivated = false;
    public bool LeftBranch = false;
    public bool RightBranch = false;
    public int MyNumber;
    public static int currentleftNumber;
    public static int currentrightNumber;
    private TreeActiveStar[] myTreeStars;

    public NewSoundManager mySoundManager;

    // Where did this star lead to
    public Transform TargetGate;
    private ParticleSystem[] myEnergyFlows;

    // Delay time before start 
    private float waitTime;
    private bool DoCamera = false;
    private bool PlaySound = false;
    public bool endStar = false;

    // Star or Light Component
    private Transform lightTr;

    // Cutoff Value
    public static float lowestPos = 0f;

    public MY_STATE myState;
    private IntentionWorldtoScreen intentionScript;
    private bool startWaitTimeCounting;
    private bool doEmitFlow;
    [SerializeField]
    private TreeActiveStar parentStarScript = null;

    //======== Light and Mist ==========
    private float alpha = 0f;
    public bool hasHalo = false;
    private SpriteRenderer haloRdr;

    // Mist need
    private Material BMMat;
    private float BMAlpahPivot;
    private float BMAlpahWidth;
    private float BMAlpha = 0f; // 1 - 0 as material ...

    private SpriteRenderer myRdr;
    private bool isInMyLight;
    private bool canFly = false;
    private Transform[] playerTr = new Transform[2];
    private float lightingRange = 20f;
    private float haloAlpha = 0.5f;


    // Parameter of ligt up action
    private float haloAlphaSp = 1f;
    private float lightUpsp = 1f;
    private float BM_ALPHA_PIVOT = 0.01f;
    private readonly float BM_ALPHA_WIDTH = 0.4f;
    protected float refillTime = 2f;
    private readonly float refillTimeCurrent = 2f;
    private readonly float refillTimeRoot = 0.25f;

    private float waitForEngeryTime = 2f;
    private float energyRange = 100f;

    void Start()
    {
        // Each instance's Start resets these statics, so they begin at zero on every load,
        // whichever star starts first.
        lowestPos = 0;
        playerTr[a] = Utility.GetATr();
        playerTr[b] = Utility.GetBTr();

        currentleftNumber = 0;
        currentrightNumber = 0;

        myTreeStars = transform.parent.transform.parent.GetComponentsInChildren<TreeActiveStar>();

        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();

        // Turns off emission on every particle system under the parent.
        if (transform.parent.GetComponentInChildren<ParticleSystem>() != null)
        {
            transform.parent.GetComponentInChildren<ParticleSystem>().enableEmission = false;
            myEnergyFlows = transform.parent.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in myEnergyFlows)
            {
                p.enableEmission = false;
            }
        }

        intentionScript = GetComponent<IntentionWorldtoScreen>();

        // The child TreeActiveStar holds the light and the optional halo. Distance checks use this
        // child's transform.
        lightTr = transform.Find("TreeActiveStar");

        if (lightTr.Find("Light_Front") != null)
        {
            haloRdr = lightTr.Find("Light_Front").GetComponent<SpriteRenderer>();
            hasHalo = true;
            haloRdr.color = new Color(1f, 1f, 1f, haloAlpha);
        }

        // Dim base alpha of 0.4 until Shining takes over in DARK.
        myRdr = GetComponent<SpriteRenderer>();
        myRdr.color = new Color(1f, 1f, 1f, 0.4f);

        // Reading .material gives this renderer its own material instance, so the mask settings
        // below affect only this star.
        BMMat = transform.Find("treeBrightMask").GetComponent<SpriteRenderer>().material;
        BMAlpahPivot = BM_ALPHA_PIVOT;

        // Scales the 100-unit range by the light's x scale, e.g. scale 0.5 gives 50.
        energyRange *= lightTr.localScale.x;
    }

    void Update()
    {
        // Nothing advances during the PRE stage, but the flying check still runs.
        if (CharacterManager.gameStage != CharacterManager.STAGE.PRE)
        {
            StateManger();
        }

        if (canFly)
        {
            CharCanFly();
        }
    }

    private void StateManger()
    {
        switch (myState)
        {
            case MY_STATE.DARK:
                // Idle flicker: alpha ping-pongs between 0.1 and 0.4, with one full cycle every
                // 1.8 s.
                Shining();

                // Either player within 20 units starts the transfer. refillTime 2 sets the mask
                // fill speed used later.
                if (Utility.Distance2D(playerTr[a], lightTr) < lightingRange || Utility.Distance2D(playerTr[b], lightTr) < lightingRange)
                {
                    myState = MY_STATE.TRANSMITTINT_ENERGY;
                    refillTime = refillTimeCurrent;
                }
                break;
            case MY_STATE.TRANSMITTINT_ENERGY:
                // Two-second wait. The timer is never reset, so it runs only once.
                if (waitForEngeryTime > 0)
                {
                    waitForEngeryTime -= Time.deltaTime;
                }
                else
                {
                    CameraManager.Zoom(5f, 3f);
                    mySoundManager.PlayLv1Lv2Sounds(GetComponent<AudioSource>());
                    myState = MY_STATE.WAIT_TO_LIGHT;
                    // From here on CharCanFly runs every frame, even after FINIHSED.
                    canFly = true;
                }

                break;
            case MY_STATE.WAIT_TO_LIGHT:
                MyLightUp();

                if (intentionScript != null)
                {
                    if (intentionScript.enabled)
                    {
                        intentionScript.enabled = false;
                    }
                }

                // A dark parent is forced into WAIT_TO_LIGHT with refill time 0.25, skipping its
                // own transfer wait, zoom and sound. The parent then does the same to its own
                // parent, and so on up to the root.
                if (parentStarScript != null)
                {
                    if (parentStarScript.myState == MY_STATE.DARK)
                    {
                        parentStarScript.myState = MY_STATE.WAIT_TO_LIGHT;
                        parentStarScript.refillTime = refillTimeRoot;
                    }

                    // Waits for the parent to finish, so a child never starts filling before its
                    // parent is done.
                    if (parentStarScript.myState == MY_STATE.FINIHSED)
                    {
                        myState = MY_STATE.LIGHTING_UP;
                    }
                }
                else
                {
                    myState = MY_STATE.LIGHTING_UP;
                }
                break;

            case MY_STATE.LIGHTING_UP:
                MyLightUp();

                // The pivot step argument is 1/refillTime: 0.5 for a star lit directly, and 4 for
                // a parent pulled in with 0.25.
                Utility.Approach(ref BMAlpahPivot, 1f, 1f / refillTime);
                Utility.Approach(ref BMAlpha, 1f, 3f);
                Utility.Approach(ref BMAlpahWidth, BM_ALPHA_WIDTH, 2f);

                BrightMaskSetMat();

                // Exact equality needs Approach to land each value on its target. haloAlpha is
                // approached even without a halo, so stars without one still finish.
                if (alpha == 1f && haloAlpha == 1f && BMAlpahPivot == 1f && BMAlpha == 1f && BMAlpahWidth == BM_ALPHA_WIDTH)
                {
                    SwitchToFinished();
                }
                break;
            case MY_STATE.FINIHSED:
                break;
        }
    }

    private void MyLightUp()
    {
        Utility.Approach(ref alpha, 1f, lightUpsp);
        myRdr.color = new Color(1f, 1f, 1f, alpha);

        Utility.Approach(ref haloAlpha, 1f, lightUpsp);
        if (hasHalo) haloRdr.color = new Color(1f, 1f, 1f, haloAlpha);
    }

    private void BrightMaskSetMat()
    {
        BMMat.SetFloat("_AlphaPivot", BMAlpahPivot);
        BMMat.SetFloat("_AlphaWidth", BMAlpahWidth);
        Utility.SetAlphaTintColor(ref BMMat, BMAlpha);
    }

    private void SwitchToFinished()
    {
        // lowestPos only grows: it holds the largest z among finished stars that have
        // TreeStarActivated set.
        if (TreeStarActivated)
        {
            if (lowestPos < lightTr.position.z)
            {
                lowestPos = lightTr.position.z;
            }
        }

        if (TargetGate != null)
        {
            // Wakes the gate only if it carries a LightStar still in NONE, so the sound plays once
            // per gate.
            LightStar target = TargetGate.GetComponent<LightStar>();
            if (target != null && target.myState == LightStar.STATE.NONE)
            {
                target.myState = LightStar.STATE.DARK;
                mySoundManager.PlayLv1Lv2Sounds(TargetGate.GetComponent<AudioSource>(), 1f);
            }
        }

        // Entering FINIHSED releases any children waiting in WAIT_TO_LIGHT.
        myState = MY_STATE.FINIHSED;
    }

    private void Shining()
    {
        myAlpha = Mathf.PingPong(Time.time / 3, 0.3f) + 0.1f;
        myRdr.color = new Color(1f, 1f, 1f, myAlpha);
    }

    private bool CharInLight()
    {
        return Utility.Distance2D(playerTr[a], lightTr) < energyRange || Utility.Distance2D(playerTr[b], lightTr) < energyRange;
    }

    /// <summary>
    /// Claims isInLight only if it is free and clears it only if this star claimed it. The range is
    /// energyRange, scaled in Start.
    /// </summary>
    private void CharCanFly()
    {
        if ((CharInLight()))
        {
            if (!CharacterManager.isInLight)
            {
                isInMyLight = true;
                CharacterManager.isInLight = true;
            }
        }
        else
        {
            if (isInMyLight)
            {
                isInMyLight = false;
                CharacterManager.isInLight = false;
            }
        }
    }
}
