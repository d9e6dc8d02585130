/*
 * Shows a warm glow sprite around a character in stage V while player A is below the
 * Circle3FallingMark z. The glow's target size and alpha depend on whether the two players are
 * close (x gap under CharacterManager.upDist and distance under 15) and on the blow state.
 * Utility.Approach moves the current values toward those targets every frame. During PRE or BLOW a
 * random flicker is added on top. Once the blizzard is finished, both values head toward zero at a
 * fixed slow rate.
 */
using UnityEngine;

public class SnowCharWarmLightManager : MonoBehaviour {
    
    readonly int playerA = 0;
    /// <summary>
    /// Static and shared by every instance. Awake resets it to false, and every Update overwrites
    /// it.
    /// </summary>
    public static bool WarmLightAppear = false;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];

    float StormStartMark;
    float StormEndMark;
    float fallingMark;
    float myAlpha;
    float mySize;
    Color myColor;

    public bool Char1;
    private float MAX_SIZE_SET = 5;
    private float WIN_SIZE_SET = 2;
    float MaxLightSize;
    /// <summary>
    /// Alphas are written in 0–255 units and divided into the 0–1 range Color uses: 210/255 ≈ 0.82.
    /// </summary>
    private readonly float MAX_ALPHA = 210f/255;
    private readonly float WIN_ALPHA_SET = 100f/255;
    private readonly float SIZE_SP = 2;
    private readonly float ALPHA_SP = 0.5f;
    private readonly float FLICKER_ALPHA_MAX = 0.2f;

    float _sizeSet;
    float _alphaSet;
    public static float RandomShineTime;

    float shineSizeMod;
    float shineAlphaMod;

    SpriteRenderer myRdr;
    
	// Use this for initialization
	 void Awake () {
        playerTr[playerA] = Utility.GetATr();
        playerTr[playerB] = Utility.GetBTr();
        StormEndMark = GameObject.Find("StormEndMark").transform.position.z;
        StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
        fallingMark = GameObject.Find("Circle3FallingMark").transform.position.z;
        myAlpha = 0;
        mySize = 0.6f;
        myColor = GetComponent<SpriteRenderer>().color;
        MaxLightSize = MAX_SIZE_SET;
        WarmLightAppear = false;
        myRdr = GetComponent<SpriteRenderer>();
	}
    void Start()
    {
        GetComponent<SpriteRenderer>().color = new Color(myColor.r, myColor.g, myColor.b, myAlpha * shineAlphaMod);
        transform.localScale = new Vector3(mySize, mySize, mySize) * shineSizeMod;
        if (!Char1)
        {
            // For lights with Char1 false, the targets become 7.5 and 3.
            MAX_SIZE_SET *= 1.5f;
            WIN_SIZE_SET *= 1.5f;
        }

        // Hidden until Update finds stage V with player A below the falling mark.
        myRdr.enabled = false;
    }

    float flickeringAlpha;
    float flickeringSize;
    float flickeringAlphaSet;
    float flickeringSizeSet;
	
    void Update()
    {

        if (CharacterManager.gameStage == CharacterManager.STAGE.V)
        {
            // Once enabled here, the renderer stays on until the glow is off and myAlpha is
            // exactly 0.
            if (playerTr[playerA].position.z < fallingMark)
            {
                WarmLightAppear = true;
                myRdr.enabled = true;
            }
            else
            {
                WarmLightAppear = false;
            }
        }
        else {
            WarmLightAppear = false;
        }

        if (WarmLightAppear)
        {
            // Both tests must pass: an x gap within upDist and a full 3D distance under 15.
            if (Mathf.Abs(playerTr[playerA].position.x - playerTr[playerB].position.x) < CharacterManager.upDist && Vector3.Distance(playerTr[playerA].position, playerTr[playerB].position)<15)
            {
           
                // During PRE and BLOW the glow targets the smaller WIN values (size 2 and alpha ≈
                // 0.39) instead of the maximum.
                if (SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE || SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW)
                {
                    _sizeSet = WIN_SIZE_SET;
                    _alphaSet = WIN_ALPHA_SET;
                }
                else
                {
                    _sizeSet = MAX_SIZE_SET;
                    _alphaSet = MAX_ALPHA;
                }
            }
            else
            {
                _sizeSet = 0;
                _alphaSet = 0;
            }
        }
        else
        {
            _sizeSet = 0;
            _alphaSet = 0;
            // The renderer is disabled only when the faded alpha is exactly 0.
            if (myAlpha == 0)
            {
                myRdr.enabled = false;
            }
        }

        if (!SnowLevelManager.SnowBlizzardFinished)
        {
            Utility.Approach(ref myAlpha, _alphaSet, ALPHA_SP);
            Utility.Approach(ref mySize, _sizeSet, SIZE_SP);
        }
        else {
            // After the blizzard, the targets are ignored and both values move toward zero.
            Utility.Approach(ref myAlpha, 0, 0.01f);
            Utility.Approach(ref mySize, 0, 0.01f);
        }


        Flickering();

        // Flicker offsets are added to the approached values, so during a blow the shown alpha can
        // differ from myAlpha by up to FLICKER_ALPHA_MAX.
        GetComponent<SpriteRenderer>().color = new Color(myColor.r, myColor.g, myColor.b, myAlpha + flickeringAlpha);
        transform.localScale = new Vector3(1, 1, 1) * ( mySize + flickeringSize);
	}


    void Flickering()
    {
        if (SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW || SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE)
        {
            // A random 0–1 value divided by deltaTime is under 5 with probability of about 5 ×
            // deltaTime. That picks a new flicker target roughly five times per second regardless
            // of frame rate: at 60 fps, 5/60 ≈ 8% per frame.
            if (Random.Range(0, 1f) / Time.deltaTime < 5)
            {
                flickeringAlphaSet = Random.Range(-FLICKER_ALPHA_MAX, FLICKER_ALPHA_MAX);
            }
        }
        else
        {
            // Outside a blow the flicker target is 0, so any existing flicker eases back out.
            flickeringAlphaSet = 0;
        }

        // Size flicker is proportional to alpha flicker. An alpha offset of 0.1 is half of the 0.2
        // maximum, giving 0.5 × MAX_SIZE_SET, which is 2.5 for Char1.
        flickeringSizeSet = flickeringAlphaSet / FLICKER_ALPHA_MAX * MAX_SIZE_SET;
        Utility.Approach(ref flickeringAlpha, flickeringAlphaSet, 5);
        Utility.Approach(ref flickeringSize, flickeringSizeSet, 5);
    }
    
    
}
