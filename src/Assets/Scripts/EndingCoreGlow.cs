/*
 * Shows a glow on character A through the level-6 phases. Start parents this object to A at its
 * origin and hides all child sprites. Update picks an alpha from Lv6Stage, then enables, disables
 * or tints every child sprite with it. In FALL, after a 14-second delay, alpha pulses while its
 * base rises and the glow grows to three times its scale. REVIVE moves toward the ending
 * brightness and starts ExpandSelf once, and DEATH fades the glow out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EndingCoreGlow : MonoBehaviour
{
    SpriteRenderer[] myRdrs;
    float alpha;
    float t;
    float alphaBase;
    float ReViveDelay = 14;
    bool expanded;

    Transform myTr, aTr, bTr;
    float localScaleOrign;

    bool exploded;
    float flashTimer;
    readonly float flashTime = 0.2f;
    bool leftHeld, rightHeld;
    bool isShowing;

    void Start()
    {
        myRdrs = GetComponentsInChildren<SpriteRenderer>();
        myTr = transform;
        aTr = Utility.GetATr();
        bTr = Utility.GetBTr();

        myTr.parent = aTr;
        myTr.localPosition = Vector3.zero;
        localScaleOrign = myTr.localScale.x;

        for (int i = 0; i < myRdrs.Length; i++) myRdrs[i].enabled = false;
    }

    void Update()
    {
        switch (CharacterManager.Lv6Stage)
        {
            case CharacterManager.LV6STAGE.PRE:
                alpha = 0;
                break;
            case CharacterManager.LV6STAGE.ENTER:
                alpha = 0;
                break;
            case CharacterManager.LV6STAGE.FALL:
                if (ReViveDelay > 0)
                {
                    ReViveDelay -= Time.deltaTime;
                }
                else
                {
                    // Pulse of period about 1.26 seconds around a base rising 0.1 per second; it
                    // starts at −0.5, so the sprites stay hidden until the rising base lifts alpha
                    // above zero.
                    alpha = alphaBase - 0.5f * Mathf.Cos(5 * t);
                    t += Time.deltaTime;
                    alphaBase += 0.1f * Time.deltaTime;

                    if (myTr.localScale.x < localScaleOrign * 3)
                    {
                        myTr.localScale += Vector3.one * 0.2f * Time.deltaTime;
                    }
                }
                break;
            case CharacterManager.LV6STAGE.REVIVE:
                Utility.Approach(ref alpha, CharacterManager.endBurningBrightnessMod, 1f);
                if (!expanded)
                {
                    expanded = true;
                    StartCoroutine("ExpandSelf");
                }
                break;
            case CharacterManager.LV6STAGE.DEATH:
                Utility.Approach(ref alpha, 0, 5f / Time.timeScale);
                break;
        }

        if (!isShowing && alpha > 0)
        {
            isShowing = true;
            for (int i = 0; i < myRdrs.Length; i++) 
                myRdrs[i].enabled = true;
        }
        if (isShowing && alpha == 0)
        {
            isShowing = false;
            for (int i = 0; i < myRdrs.Length; i++) 
                myRdrs[i].enabled = false;
        }
        if (isShowing)
        {
            for (int i = 0; i < myRdrs.Length; i++) 
                myRdrs[i].color = new Color(myRdrs[i].color.r, myRdrs[i].color.g, myRdrs[i].color.b, alpha);
        }
    }

    /// <summary>
    /// Grows at 5 units per second up to 15 times the original scale, then shrinks at 0.5 per
    /// second back to it; from scale 1 that takes about 2.8 seconds up and 28 seconds down.
    /// </summary>
    IEnumerator ExpandSelf()
    {
        while (myTr.localScale.x < localScaleOrign * 15)
        {
            myTr.localScale += Vector3.one * 5 * Time.deltaTime;
            yield return null;
        }
        while (myTr.localScale.x > localScaleOrign)
        {
            myTr.localScale -= Vector3.one * 0.5f * Time.deltaTime;
            yield return null;
        }
    }
}
