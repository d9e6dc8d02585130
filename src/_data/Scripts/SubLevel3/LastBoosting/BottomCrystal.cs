/*
 * Pulses the sprite alpha between 0 and 0.6 until the parent AvalancheManager starts. After that
 * it fades the sprite and destroys the object once alpha is exactly 0.
 */
using UnityEngine;

public class BottomCrystal : MonoBehaviour
{

    SpriteRenderer myRdr;
    AvalancheManager managerScript;
    float alpha;
    float t;

    void Start()
    {
        myRdr = GetComponent<SpriteRenderer>();
        managerScript = GetComponentInParent<AvalancheManager>();
    }

    void Update()
    {
        if (!managerScript.started)
        {
            t += Time.deltaTime;
            // 0.3 + 0.3·sin(3t) repeats every 2π/3 ≈ 2.1 seconds.
            alpha = 0.3f+0.3f*Mathf.Sin(3 * t);
        }
        else
        {
            Utility.Approach(ref alpha, 0, 1);
            if (alpha == 0)
                Destroy(gameObject);
        }
        Utility.SetAlpha(ref myRdr, alpha);
    }
}
