/*
 * Darkens the scene with a sprite mask during the level-6 FALL stage. Update enables the renderer
 * while alpha is above zero and tints the sprite's original color with that alpha. The first frame
 * that sees FALL starts BlackOut once: it waits 8 seconds, raises alpha to 0.6, holds until FALL
 * ends, fades back to zero and destroys the object.
 */
using UnityEngine;
using System.Collections;

public class DeathBlackMask : MonoBehaviour
{
    Color myColor;
    SpriteRenderer myRdr;
    float alpha;
    bool isRendering;
    readonly float MAX_ALPHA = 0.6f;//最亮度
    readonly float ALPHA_ADD_TIME = 5f;

    void Start() 
    {
        myRdr = GetComponent<SpriteRenderer>();
        myRdr.enabled = false;
        myColor = myRdr.color;
    }

    void Update()
    {
        if (!isRendering && alpha > 0)
        {
            isRendering = true;
            myRdr.enabled = true;
        }
        if (isRendering && alpha <= 0)
        {
            isRendering = false;
            myRdr.enabled = false;
        }

        if (isRendering)
            myRdr.color = new Color(myColor.r, myColor.g, myColor.b, alpha);

        // started is set before the coroutine begins, so BlackOut runs only once even though FALL
        // lasts many frames.
        if (!started && CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL)
        {
            started = true;
            StartCoroutine(BlackOut());
        }
    }

    bool started;

    IEnumerator BlackOut()
    {
        yield return new WaitForSeconds(8f);
        while (alpha < MAX_ALPHA)
        {
            Utility.Approach(ref alpha, MAX_ALPHA, MAX_ALPHA / ALPHA_ADD_TIME);
            yield return null;
        }
        while (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.FALL)
        {
            yield return null;
        }
        while (alpha > 0)
        {
            Utility.Approach(ref alpha, 0, MAX_ALPHA / 5f);
            yield return null;
        }
        yield return null;
        Destroy(gameObject);
    }
}
