/*
 * Makes this object pulse in uniform scale between 1 and 3 every frame, and destroys it once its
 * parent's SpriteRenderer is disabled.
 */
using UnityEngine;

public class BubbleStarBreath : MonoBehaviour
{
    Transform myTr;
    SpriteRenderer parentRdr;

    void Start()
    {
        myTr = transform;
        parentRdr = myTr.parent.GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        const float sizeMin = 1;
        const float sizeMax = 3;
        // Sine of 2t repeats about every 3.14 seconds: at sin = -1 the size is 1, at 0 it is 2,
        // and at 1 it is 3.
        var size = sizeMin + (sizeMax - sizeMin) / 2 * (1 + Mathf.Sin(Time.time * 2));
        myTr.localScale = new Vector3(size, size, size);

        if (!parentRdr.enabled)
            Destroy(gameObject);
    }
}
