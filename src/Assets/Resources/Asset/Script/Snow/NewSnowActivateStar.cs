/*
 * Runs a state machine for a snow symbol star that pulses until SnowActivated becomes true, then
 * lights up and briefly slows and freezes the level. In Normal it makes the symbol and halo alpha
 * breathe. Once activated, it either jumps to Lighted (when needActivate is set and a player is
 * within chargeRange) or enters Lighting and unlocks the circle whose mark lies below its z.
 * Lighting plays the level 4 sound once, grows and fades the halo, then holds SnowLevelTimeStop
 * true for StillTime seconds before moving the storm stage mark and settling in Lighted.
 */
using UnityEngine;

public class NewSnowActivateStar : MonoBehaviour {
    readonly int playerA = 0;
    readonly int playerB = 1;
    Transform[] playerTr = new Transform[2];
    /// <summary>
    /// Normal pulses and waits, Lighting runs the activation sequence, and Lighted does nothing
    /// further. No code here leaves Lighted.
    /// </summary>
    public enum STATE
    {
        Normal,
        Lighting,
        Lighted
    }
    Transform myTr;
    Transform myHaloTr;
    Transform myStormStartMark;

    public STATE mystate;

    public float chargeRange = 6;
    float SymbolLightOriginalScale, SymbolLightOriginAlpha, myLightAlpha, mySymbolAlpha;
    Color MySymbolColor, MyLightColor;

    public bool SnowActivated;

    bool playLv4Sound;

    /// <summary>
    /// Seconds of time stop held during Lighting. Start sets it to 5, and it counts down only once
    /// the halo has faded out.
    /// </summary>
    float StillTime;

    /// <summary>
    /// Static, so it is shared by every star instance, and each instance's Start resets it to
    /// false.
    /// </summary>
    public static bool SnowLevelTimeStop;

    public NewSoundManager mySoundManager;

    /// <summary>
    /// Start sets this to false, so the proximity path in state_normal runs only if it is set true
    /// afterwards.
    /// </summary>
    public bool needActivate;
    public bool SnowLevelPart1;
    public bool SnowLevelPart2;
    public bool SnowLevelPart3;
    public bool LastStair;
    float Circle1Mark;
    float Circle2Mark;
    float Circle3Mark;

    /// <summary>
    /// Direction flag for the Normal pulse: true while the alphas rise.
    /// </summary>
    bool TempSwitch;
    /// <summary>
    /// Ensures each star requests the time-scale slowdown only once.
    /// </summary>
    bool SnowLevelTimeSlowed;

    void Start () {
        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();
        myHaloTr = transform.Find("SnowSymbolLight").transform;
        myTr = transform;
        mystate = STATE.Normal;
        StillTime = 5f;
        SnowLevelTimeStop = false;
        SymbolLightOriginalScale = transform.Find("SnowSymbolLight").transform.localScale.x;
        SymbolLightOriginAlpha = transform.Find("SnowSymbolLight").GetComponent<SpriteRenderer>().color.a;
        MySymbolColor = transform.GetComponent<SpriteRenderer>().color;
        MyLightColor = transform.Find("SnowSymbolLight").GetComponent<SpriteRenderer>().color;
        mySymbolAlpha = transform.GetComponent<SpriteRenderer>().color.a;
        myLightAlpha = 0;
        playLv4Sound = false;
        mySoundManager = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
        needActivate = false;
        Circle1Mark = GameObject.Find("Circle1Mark").transform.position.z;
        Circle2Mark = GameObject.Find("Circle2Mark").transform.position.z;
        Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;
	}
	
	// Update is called once per frame
	void Update () {
        switch (mystate)
        {
            case STATE.Normal:
                state_normal();
                break;
            case STATE.Lighted:
                state_lighted();
                break;
            case STATE.Lighting:
                state_lighting();
                break;
        }

        // The alphas are tracked as floats and reapplied every frame with the cached RGB, so the
        // state methods only change the numbers.
        transform.GetComponent<SpriteRenderer>().color = new Color(MySymbolColor.r, MySymbolColor.g, MySymbolColor.b, mySymbolAlpha);
        transform.Find("SnowSymbolLight").GetComponent<SpriteRenderer>().color = new Color(MyLightColor.r, MyLightColor.g, MyLightColor.b, myLightAlpha);
	}

    void state_normal()
    {
        // Flips direction when the symbol alpha leaves the range from 0.1 to its starting alpha.
        // Both alphas move by 1/6 per second, so with a starting alpha of 0.7 one swing takes
        // about (0.7 − 0.1) × 6 = 3.6 seconds.
        if (mySymbolAlpha < 0.1f || mySymbolAlpha > SymbolLightOriginAlpha)
        {
            TempSwitch = !TempSwitch;
        }
        if (TempSwitch)
        {
            mySymbolAlpha += Time.deltaTime/6f;
            myLightAlpha += Time.deltaTime/6f;
        }
        else {
            mySymbolAlpha -= Time.deltaTime/6f;
            myLightAlpha -= Time.deltaTime/6f;
        }

        if (needActivate)
        {
            if (Vector3.Distance(playerTr[playerA].position, myTr.position) < chargeRange || Vector3.Distance(playerTr[playerB].position, myTr.position) < chargeRange)
            {
                if (SnowActivated)
                {
                    playLv4Sound = true;
                    mystate = STATE.Lighted;
                }
            }
        }
        else
        {
            // Without needActivate, activation needs no nearby player.
            if (SnowActivated)
            {
                mystate = STATE.Lighting;
                playLv4Sound = true;
                // The checks run from the highest mark down, so only one circle is unlocked: a
                // star above Circle3Mark unlocks circle 3 even if it is also above the other
                // marks.
                if (transform.position.z > Circle3Mark)
                {
                    SnowLevelCircleManager.Circle3Unlocked = true;
                }
                else if (transform.position.z > Circle2Mark)
                {
                    SnowLevelCircleManager.Circle2Unlocked = true;
                }
                else if (transform.position.z > Circle1Mark)
                {
                    SnowLevelCircleManager.Circle1Unlocked = true;
                }
            }
        }
        
    }
    
    void state_lighting()
    {

        // The flag is cleared after playing, so the sound fires once per activation.
        if (playLv4Sound)
        {
            mySoundManager.PlayLv4Sounds(GetComponent<AudioSource>());
            playLv4Sound = false;
        }
        
        if (mySymbolAlpha < 0.6f)
        {
            mySymbolAlpha += Time.deltaTime;
        }
        // The halo grows by 10 units per second up to scale 12 while its alpha rises toward 0.5.
        // After that it fades at 1 per second.
        if (myHaloTr.localScale.x < 12f)
        {
            myHaloTr.localScale += new Vector3(Time.deltaTime * 10, Time.deltaTime * 10, 0);

            if (myLightAlpha < 0.5f)
            {
                myLightAlpha += Time.deltaTime;
            }
        }
        else {

            if (myLightAlpha >= 0)
            {
                myLightAlpha -= Time.deltaTime;
            }
        }

        // The time stop starts only once the halo alpha reaches zero, that is, after both the
        // growth and the fade.
        if (myLightAlpha <= 0)
        {
            if (StillTime > 0)
            {
                StillTime -= Time.deltaTime;
                if (!SnowLevelTimeSlowed)
                {
                    SnowLevelTimeSlowed = true;
                    // Called only on the first frame of the hold, guarded by SnowLevelTimeSlowed.
                    GameController.SetTimeScaleForTime2(0.1f, 0.45f, 2f, 1);
                }
                SnowLevelTimeStop = true;
            }
        }
        // When StillTime runs out, the first part flag that is set picks a fixed z for
        // StormStageMark. LastStair instead marks the blizzard as finished.
        if (StillTime <= 0)
        {
            if (SnowLevelPart1)
            {
                GameObject.Find("StormStageMark").transform.position = new Vector3(0, 0, 9562);
            }
            else if (SnowLevelPart2)
            {
                GameObject.Find("StormStageMark").transform.position = new Vector3(0, 0, 9857);
            }
            else if (SnowLevelPart3)
            {
                GameObject.Find("StormStageMark").transform.position = new Vector3(0, 0, 10186);
            }
            else if (LastStair)
            {
                SnowLevelManager.SnowBlizzardFinished = true;
            }

            // Releases the time stop and ends the sequence.
            SnowLevelTimeStop = false;
            mystate = STATE.Lighted;
        }
        
    }
    void state_lighted()
    {

    }
    /// <summary>
    /// Returns val clamped to [min, max], swapping the bounds first if they are given in reverse.
    /// For example, LimitValue(5, 3, 1) uses bounds 1 and 3 and returns 3.
    /// </summary>
    float LimitValue(float val, float min, float max)
    {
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
