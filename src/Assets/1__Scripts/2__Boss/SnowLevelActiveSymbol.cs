/*
 * A tower symbol lights up once its activated flag is set, which the last NewSnowStair does.
 * Leaving NORMAL sets Circle3Unlocked and starts ToLightProcess. While in LIGHTING, Update fades
 * the symbol and warm light in each frame. The coroutine grows and fades a halo, then zooms the
 * camera out. It then holds the static SnowLevelTimeStop flag for StillTime seconds. Afterwards it
 * marks the blizzard finished if LastStair is set, turns off the child CameraAttractor and enters
 * LIGHTED.
 */
using UnityEngine;
using System.Collections;

public class SnowLevelActiveSymbol : MonoBehaviour
{
    const int a = 0, b = 1;
    public enum STATE { NORMAL, LIGHTING, LIGHTED }
    Transform myTr;
    Transform symbolHaloTr;
    public STATE mystate;
    float symbolHaloAlpha, symbolAlpha;
    Color symbolColor;
    Color symbolHaloColor;
    float StillTime = 8;
    public static bool SnowLevelTimeStop;
    Transform[] playerTr = new Transform[2];
    public float chargeRange = 6;
    public bool activated;
    float Circle3Mark;
    public bool LastStair;
    SpriteRenderer warmLightRdr, symbolHaloRdr, symbolRdr;
    bool SnowLevelTimeSlowed;
    void Awake()
    {
        playerTr[a] = Utility.GetATr();
        playerTr[b] = Utility.GetBTr();
        // Awake needs a scene object "Circle3Mark", a child "SnowSymbolLight" and a sibling
        // "F_bbb".
        Circle3Mark = GameObject.Find("Circle3Mark").transform.position.z;

        myTr = transform;
        symbolHaloTr = transform.Find("SnowSymbolLight").transform;
        // The halo's original scale is saved here, before ToLightProcess starts growing it.
        symbolHaloOriginalScale = symbolHaloTr.localScale.x;
        symbolHaloRdr = symbolHaloTr.GetComponent<SpriteRenderer>();
        symbolHaloColor = symbolHaloRdr.color;
        symbolRdr = GetComponent<SpriteRenderer>();
        symbolColor = symbolRdr.color;
        warmLightRdr = myTr.parent.Find("F_bbb").GetComponent<SpriteRenderer>();

    }

    void Start()
    {
        // The static flag survives scene loads, so it is cleared on Start before this symbol can
        // set it.
        StaticValueInitialization();
        SetAlphaForAll();
    }
    float symbolHaloZoomOutSp = 5, symbolHaloZoomOutSize = 6;
    void Update()
    {
        switch (mystate)
        {
            case STATE.NORMAL:
                StateNormal();
                break;
            case STATE.LIGHTING:
                StateLighting();
                break;
            case STATE.LIGHTED:
                StateLighted();
                break;
        }
    }

    void SetAlphaForAll()
    {
        Utility.SetAlpha(ref warmLightRdr, symbolAlpha);
        symbolRdr.color = new Color(symbolColor.r, symbolColor.g, symbolColor.b, symbolAlpha);
        symbolHaloRdr.color = new Color(symbolHaloColor.r, symbolHaloColor.g, symbolHaloColor.b, symbolHaloAlpha);
    }

    void StateNormal()
    {
        if (activated)
        {
            mystate = STATE.LIGHTING;
            StartCoroutine(ToLightProcess());
            // This same-frame flag makes every NewSnowStair fade to FULL and lets
            // SnowPillarManager start its third avalanche.
            SnowLevelCircleManager.Circle3Unlocked = true;
        }

    }

    IEnumerator ToLightProcess()
    {
        // At a speed of 5 per second toward size 6, a halo starting at scale 1 needs about one
        // second to grow.
        while (symbolHaloTr.localScale.x < symbolHaloZoomOutSize)
        {
            symbolHaloTr.localScale += new Vector3(1, 1, 0) * symbolHaloZoomOutSp * Time.deltaTime;
            Utility.Approach(ref symbolHaloAlpha, 0.5f, 1);
            yield return null;
        }

        // The camera only zooms out after the halo has finished growing.
        CameraManager.ZoomOut(3.5f);

        while (symbolHaloAlpha > 0)
        {
            
            Utility.Approach(ref symbolHaloAlpha, 0, 1);
            yield return null;
        }
        
        SnowLevelTimeSlowed = true;
        // Both flags are raised only after the halo has fully faded. SnowLevelTimeStop is lowered
        // again after StillTime (8 s).
        SnowLevelTimeStop = true;

        yield return new WaitForSeconds(StillTime);
        if (LastStair)
            SnowLevelManager.SnowBlizzardFinished = true;
        SnowLevelTimeStop = false;
        GetComponentInChildren<CameraAttractor>().active = false;
        mystate = STATE.LIGHTED;
    }

    float symbolHaloOriginalScale;
    void StateLighting()
    {
        // This runs every frame in LIGHTING, so the symbol fades in while the coroutine is still
        // running.
        Utility.Approach(ref symbolAlpha, 1, 1);
        SetAlphaForAll();
    }

    void StateLighted()
    {
        
    }


    /// <summary>
    /// This is public and static so other code can reset the shared flag.
    /// </summary>
    public static void StaticValueInitialization()
    {
        SnowLevelTimeStop = false;
    }
}
