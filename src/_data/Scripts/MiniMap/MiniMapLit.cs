/*
 * Fades a minimap sprite and a child "flash" sprite to match the lighting states of the
 * LightUpBuilding components under buildingTr. Each frame Update reduces those building states to
 * one summary state. It then gives Utility.Approach a per-state target for the sprite alpha and
 * for the flash alpha, and writes both alphas out. The flash rises only while the summary is FULL
 * and lightLitTimer is still positive.
 */
using UnityEngine;

/// <summary>
/// for level 3's minimap
/// change the alpha value of the sprite renderer on sprites
/// </summary>
public class MiniMapLit : MonoBehaviour
{

    /// <summary>
    /// Summary of the buildings: the state of the first building found in NONE or DARK, otherwise
    /// FULL.
    /// </summary>
    enum STATE
    {
        NONE,
        DARK,
        FULL
    }
    SpriteRenderer myRdr;
    private float ALPHA_DARK = 0.2f;
    private float ALPHA_FULL = 1f;
    private float ALPHA_SP = 1f;
    private float _alpha;
    Color myColor;
    /// <summary>
    /// The setter keeps the RGB captured in Start and replaces only alpha; the getter reads the
    /// renderer's current alpha.
    /// </summary>
    float alpha
    {
        set
        {
            myRdr.color = new Color(myColor.r, myColor.g, myColor.b, value);
        }
        get
        {
            return myRdr.color.a;
        }
    }
    public Transform buildingTr;
    LightUpBuilding[] buildingScripts;
    STATE myState;
    /// <summary>
    /// Seconds of FULL state during which the flash brightens. It counts down only in FULL and
    /// nothing resets it, so the flash plays once.
    /// </summary>
    float lightLitTimer = 2f;
    float lightAlpha;
    SpriteRenderer lightRdr;

    void Awake()
    {
        // Done in Awake so lightRdr exists before any Update; needs a child named "flash".
        lightRdr = transform.Find("flash").GetComponent<SpriteRenderer>();
    }
    void Start()
    {
        myRdr = GetComponent<SpriteRenderer>();
        myColor = myRdr.color;
        // Collected once, so buildings added under buildingTr later are not checked.
        buildingScripts = buildingTr.GetComponentsInChildren<LightUpBuilding>();
    }
    void Update()
    {
        //DEBUG mode
        if (TestManager._TestLevel == TestManager.TESTINGLEVEL.IV)
        { 
            myState = STATE.FULL;
            lightLitTimer = 0;
            myColor.a = 1;
            myRdr.color = myColor;
            lightRdr.enabled = false;
        }
        else
        {
            // Starts at FULL and is lowered by the first NONE or DARK building, where the loop
            // stops. For example, states [FULL, DARK, NONE] give DARK. With no buildings the
            // result stays FULL.
            myState = STATE.FULL;
            //check if all building is full
            for (int i = 0; i < buildingScripts.Length; i++)
            {
                if (buildingScripts[i].myState == LightUpBuilding.STATE.NONE)
                {
                    myState = STATE.NONE;
                    break;
                }
                else if (buildingScripts[i].myState == LightUpBuilding.STATE.DARK)
                {
                    myState = STATE.DARK;
                    break;
                }
            }
        }

        //set alpha
        switch (myState)
        {
            case STATE.NONE:
                Utility.Approach(ref _alpha, 0f, ALPHA_SP);
                Utility.Approach(ref lightAlpha, 0f, 0.5f);
                break;
            case STATE.DARK:
                Utility.Approach(ref _alpha, ALPHA_DARK, ALPHA_SP);
                Utility.Approach(ref lightAlpha, 0f, 0.5f);
                break;
            case STATE.FULL:
                Utility.Approach(ref _alpha, ALPHA_FULL, ALPHA_SP);
                if (lightLitTimer > 0)
                {
                    Utility.Approach(ref lightAlpha, 1f, 2f);
                    lightLitTimer -= Time.deltaTime;
                }
                else if (lightAlpha > 0)
                {
                    // Once the timer has run out, the flash fades with the small rate 0.1.
                    Utility.Approach(ref lightAlpha, 0f, 0.1f);
                }
                break;
        }

        Utility.SetAlpha(ref lightRdr, lightAlpha);
        alpha = _alpha;
    }
}
