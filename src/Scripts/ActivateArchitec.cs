/*
 * Drives five minimap symbol sprites for one architecture piece: each frame it checks whether
 * every SymbolParamidStar child is charged, and once they are it zooms the camera out once, marks
 * its slot in the shared SymbolStat array and flags its FallenStarAuto star. Symbol alphas then
 * fade up toward targets in the static myFullAlpha array, which every instance shares, so one
 * piece's rising star can light a symbol for all pieces.
 */
using UnityEngine;

public class ActivateArchitec : MonoBehaviour {
    public bool activated;
    public float halfAlpha = 0.3f;
    public GameObject myStar;
    public int myNumber;
    public SpriteRenderer[] mySymbols;
    public Transform myMiniMap;
    float[] myAlpha;
    /// <summary>
    /// Shared across all instances; each instance's Start reallocates it at 0.3, so values raised
    /// earlier are lost if another instance starts later.
    /// </summary>
    public static float[] myFullAlpha;
    public static bool[] SymbolStat;
    public bool paramid;
    public float waitstar = 2f;
    public bool AllActivated;
    public Transform checkPointTr;
    public Transform mystTr;
    private bool hasZoomed;
    private static bool checkPointUnlocked;

	// Use this for initialization
	void Start () {
        myAlpha = new float[5];
        myFullAlpha = new float[5];
        // Any array assigned in the Inspector is replaced; the symbols are always found by child
        // name under MiniMap.
        mySymbols = new SpriteRenderer[5];
        myMiniMap = transform.Find("MiniMap");
        mySymbols[0] = myMiniMap.Find("pattern_01").GetComponent<SpriteRenderer>();
        mySymbols[1] = myMiniMap.Find("pattern_02").GetComponent<SpriteRenderer>();
        mySymbols[2] = myMiniMap.Find("pattern_03").GetComponent<SpriteRenderer>();
        mySymbols[3] = myMiniMap.Find("pattern_04").GetComponent<SpriteRenderer>();
        mySymbols[4] = myMiniMap.Find("pattern_05").GetComponent<SpriteRenderer>();
        for (int i = 0; i < 5; i++)
        {
            if (!paramid)
            {
                myAlpha[i] = 0;
            }
            else
            {
                myAlpha[i] = 0.3f;
            }
        }
        SymbolStat = new bool[5];
        for (int i = 0; i < 5; i++)
        {
            myFullAlpha[i] = 0.3f;
        }
        checkPointUnlocked = false;
    }
	
	// Update is called once per frame
	void Update () {
         
        for (int i = 0; i < mySymbols.Length; i++)
        {
            mySymbols[i].color = new Color(1, 1, 1, myAlpha[i]);
        }

        SymbolParamidStar[] myStars = this.GetComponentsInChildren<SymbolParamidStar>();

        // Starts true, so a piece with no SymbolParamidStar children counts as activated at once.
        activated = true;

        for (int i = 0; i < myStars.Length; i++)
        {
            if(!myStars[i].Constellationcharged)
            {
                activated = false;
            }
        }                                           

        if (activated)
        {
            if (!hasZoomed)
            {
                hasZoomed = true;
                CameraManager.ZoomOut(6f);
            }
            // myNumber must be 0 to 4 to index the five slots.
            SymbolStat[myNumber] = true;

            if (myStar != null)
            {
                myStar.GetComponent<FallenStarAuto>().Archactivated = true;
            }
            for (int i = 0; i < 5; i++)
            {

                if (!paramid && myAlpha[i] < myFullAlpha[i])
                {
                    // From 0 to the 0.3 target this takes about 0.9 s.
                    myAlpha[i] += Time.deltaTime / 3.0f;
                }
                if (i == myNumber)
                {
                    if (myStar != null)
                    {
                        if (myStar.GetComponent<FallenStarAuto>().myState == FallenStarAuto.STATE.RISING)
                        {
                            myFullAlpha[i] = 1f;
                        }
                    }
                }
            }
        }
        if (paramid)
        {
            for (int i = 0; i < 5; i++)
            {
                if (myAlpha[i] < myFullAlpha[i])
                {
                    // The countdown is decremented once per symbol still below target, so with one
                    // such symbol the 2-second wait lasts about 3.6 s, and it runs out sooner when
                    // more are fading.
                    waitstar -= Time.deltaTime / 1.8f;
                    if (waitstar < 0)
                    {
                        myAlpha[i] += Time.deltaTime;
                        if (myAlpha[i] >= myFullAlpha[i])
                        {
                            waitstar = 2f;
                        }
                    }
                }
            }
        }
	}
}
