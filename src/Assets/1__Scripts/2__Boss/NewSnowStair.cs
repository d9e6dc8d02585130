/*
 * A chain of stair tiles that the two players light up in order. Each stair links to the previous
 * and next stair through GameObject fields, and a null link marks the first or last stair. A
 * four-state machine fades the light cover in or out depending on whether a player is in range and
 * on the neighbours' states. A stair can only start lighting after the previous one is FULL, and
 * it can only go dark again while the next one is still DARK. Lighting the last stair activates
 * the tower symbol. Once Circle3Unlocked is set, the state machine is bypassed and every stair
 * fades to FULL.
 */
using UnityEngine;

public class NewSnowStair : MonoBehaviour
{
    /// <summary>
    /// These are indices into playerTr for player A and player B.
    /// </summary>
    const int a=0, b=1;
    public enum STATE
    {
        DARK, TO_FULL, FULL, TO_DARK
    }
    const float darkAlphaMax = 1f;
    public GameObject prevStair, nextStair;
    bool firstStair, lastStair;
    float myalpha;
    Transform[] playerTr = new Transform[2];

    bool circleUnlocked
    {
        get
        { return SnowLevelCircleManager.Circle3Unlocked; }
    }

    float chargeRangeX = 15;
    float chargeRangeZ = 5;
    public GameObject myTowerSymbol;
    Transform myLine;
    public int myStairNumber;

    SpriteRenderer darkRdr;
    SpriteRenderer _lightRdr;
    public SpriteRenderer lightRdr
    {
        get
        {
            // The light cover is looked up lazily, so lightRdr also works when read before Start.
            // This needs a child named "NewSnowFloorLightCover".
            if(_lightRdr == null)
            _lightRdr = transform.Find("NewSnowFloorLightCover").GetComponent<SpriteRenderer>();
            return _lightRdr;
        }

    }
    Transform myTr;
    NewSnowStair preStairScript, nextStairScript;

    AudioSource myAudioSource;
    public STATE myState;
    void Start()
    {
        myTr = transform;
        playerTr[a] = Utility.GetATr();
        playerTr[b] = Utility.GetBTr();
        myLine = transform.Find("Snowline");
        darkRdr = GetComponent<SpriteRenderer>();
        Color origin = darkRdr.color;
        // The dark base sprite is forced fully opaque at start. Only the light cover's alpha
        // changes afterwards.
        darkRdr.color = new Color(origin.r, origin.g, origin.b, darkAlphaMax);
        // A missing link marks an end of the chain. The neighbour scripts are fetched only for
        // links that exist, so code reading them must check firstStair or lastStair first.
        if (prevStair == null)
            firstStair = true;
        else
            preStairScript = prevStair.GetComponent<NewSnowStair>();
        if (nextStair == null)
            lastStair = true;
        else
            nextStairScript = nextStair.GetComponent<NewSnowStair>();
        myAudioSource = GetComponent<AudioSource>();
    }

    float aZPos
    {
        get { return playerTr[a].position.z - zPosOffSet; }
    }
    float bZPos
    {
        get { return playerTr[b].position.z - zPosOffSet; }
    }

    /// <summary>
    /// The first stair needs players 5 units further forward. For a stair at z=100,
    /// charWithinMyRect needs a player's z above 100 on the first stair and above 95 on the others.
    /// </summary>
    float zPosOffSet
    {
        get
        {
            if (firstStair)
                return 5;
            else
                return 0;
        }
    }

    /// <summary>
    /// This is true if either player is within 15 units on x and has reached the z threshold. There
    /// is no upper z bound, so a player anywhere ahead of the stair still counts.
    /// </summary>
    bool charWithinMyRect
    {
        get
        {
            return (Mathf.Abs(myTr.position.x - playerTr[a].position.x) < chargeRangeX
                    && myTr.position.z - aZPos < chargeRangeZ)
                    ||
                    (Mathf.Abs(myTr.position.x - playerTr[b].position.x) < chargeRangeX
                    && myTr.position.z - bZPos < chargeRangeZ);
        }
    }
    float alphaSp = 1.5f;
    float ACTIVATED_ALPHA_THRESHOLD = 0.9f;
    private void StateManager()
    {
        switch (myState)
        {
            case STATE.DARK:
                {
                    // While dark, the first stair pulses through Shining. Its fade-in then starts
                    // from whatever alpha the pulse had reached.
                    if (firstStair)
                        Shining();
                    if (charWithinMyRect)
                    {
                        if (firstStair)
                            myState = STATE.TO_FULL;
                        else if (preStairScript.myState == STATE.FULL)
                            myState = STATE.TO_FULL;
                    }
                }
                break;

            case STATE.TO_FULL:
                {
                    if (charWithinMyRect)
                    {
                        if (lightRdr.color.a < 1f)
                            lightRdr.color += new Color(0, 0, 0, Time.deltaTime * alphaSp);

                        else
                        {
                            myState = STATE.FULL;
                            // myStairNumber is offset by one, so stair 1 plays sound index 0.
                            NewSoundManager.instance.PlaySnowStairSounds(myStairNumber - 1);
                            if (lastStair)
                                myTowerSymbol.GetComponent<SnowLevelActiveSymbol>().activated = true;
                        }
                    }
                    else
                        myState = STATE.TO_DARK;
                }
                break;

            case STATE.FULL:
                {
                    // Once the next stair has left DARK, this stair stays FULL. The last stair
                    // never dims.
                    if (!charWithinMyRect && !lastStair && nextStairScript.myState == STATE.DARK)
                        myState = STATE.TO_DARK;
                }
                break;

            case STATE.TO_DARK:
                {
                    if (!charWithinMyRect)
                    {
                        if (lightRdr.color.a > 0)
                            lightRdr.color -= new Color(0, 0, 0, Time.deltaTime * alphaSp);
                        else
                            myState = STATE.DARK;
                    }
                    else
                        myState = STATE.TO_FULL;
                }
                break;
        }
    }
    bool shineDone;
    void Update()
    {
        if (!circleUnlocked) StateManager();

        else
        {
            if (myState != STATE.FULL)
            {
                // The state is set to TO_FULL during the forced fade, so neighbours reading
                // myState see it leave DARK.
                myState = STATE.TO_FULL;


                if (lightRdr.color.a < 1f)
                    lightRdr.color += new Color(0, 0, 0, Time.deltaTime * alphaSp);

                else
                {
                    if (lastStair)
                        myTowerSymbol.GetComponent<SnowLevelActiveSymbol>().activated = true;
                    myState = STATE.FULL;
                }
            }
        }
    }
    /// <summary>
    /// The alpha ping-pongs between 0 and 1 at 1 per second. shineDone flips the direction at each
    /// end, so a full cycle takes about 2 s.
    /// </summary>
    private void Shining()
    {
        if (!shineDone)
        {
            if (lightRdr.color.a < 1f)
                lightRdr.color += new Color(0, 0, 0, Time.deltaTime);
            else
                shineDone = true;
        }
        else
        {
            if (lightRdr.color.a > 0)
                lightRdr.color -= new Color(0, 0, 0, Time.deltaTime);
            else
                shineDone = false;
        }


    }
}
