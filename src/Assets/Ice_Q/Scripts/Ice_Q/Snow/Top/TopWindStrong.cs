/*
 * Turns a particle effect to face the wind every frame. Once the blizzard ends, it stops emission,
 * fades the effect through Utility.SetAlpha and destroys the object.
 */
using UnityEngine;

public class TopWindStrong : MonoBehaviour
{
    Transform myTr;

    ParticleSystem myPar;

    float playBackSp = 1;
    float alpha = 1;
    float freezeTimer = 2f;

    void Start()
    {
        myPar = GetComponent<ParticleSystem>();
        myTr = transform;
    }

    void Update()
    {
        // A yaw of +90 or -90 degrees flips the effect between the two wind directions, and it
        // overwrites any other local rotation each frame.
        if (SnowLevelManager.BlowingRightward())
        {
            myTr.localEulerAngles = new Vector3(0, 90, 0);
        }
        else
        {
            myTr.localEulerAngles = new Vector3(0, -90, 0);
        }

        if (SnowLevelManager.SnowBlizzardFinished)
        {
            myPar.enableEmission = false;
            Utility.Approach(ref alpha, 0, 0.05f);
            Utility.SetAlpha(ref myPar, alpha);
            // The object is destroyed only when alpha equals exactly 0, not merely when it comes
            // close.
            if (alpha == 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
