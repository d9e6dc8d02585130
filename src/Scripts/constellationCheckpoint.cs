/*
 * Until activated, each instance pulls the shared maxZPos down to its own z. It activates when its
 * constellation is fully ignited, or, with soft gating, when bTr passes it. It then lights its
 * particles, zooms out, clears its dark cloud and keeps raising minZPos.
 */
using UnityEngine;

public class constellationCheckpoint : MonoBehaviour
{
    bool isActivated;
    public Transform bTr;
    public Transform conTr;
    wholeConstellationIgnite conScript;

    public static float minZPos = -Mathf.Infinity;
    public static float maxZPos = Mathf.Infinity;
    Transform myTr;
    Material cloudMaterial;
    public bool isSoftGating;

    float zoomOutTime = 10;

    void Start()
    {
        // All instances share these statics. Each Start resets them, and later Updates rebuild
        // them.
        minZPos = -Mathf.Infinity;
        maxZPos = Mathf.Infinity;
        myTr = transform;
        conScript = conTr.GetComponent<wholeConstellationIgnite>();
        if (isSoftGating)
        {
            myTr.Find("Cloud_dark_huge").GetComponent<ClearDarkCloud>().clearable = true;
        }
    }
    void Update()
    {
        if (!isActivated)
        {
            if (maxZPos > myTr.position.z)
            {
                maxZPos = myTr.position.z;
            }
        }
        else
        {
            if (minZPos < myTr.position.z)
            {
                minZPos = myTr.position.z;
            }
        }

        if (!isActivated)
        {
            if (conScript.wholeIsIgnited || (isSoftGating && bTr.position.z > myTr.position.z))
            {
                isActivated = true;
                conScript.wholeIsIgnited = true;
                // Resetting to infinity lets checkpoints that are still inactive lower it again
                // from the next frame. maxZPos then settles at the lowest z among them.
                maxZPos = Mathf.Infinity;
                myTr.Find("FloatingCloud").GetComponent<ParticleSystem>().enableEmission = true;
                myTr.Find("StarSeaRising").GetComponent<ParticleSystem>().enableEmission = true;
                CameraManager.ZoomOut(zoomOutTime);
                myTr.Find("Cloud_dark_huge").GetComponent<ClearDarkCloud>().ClearCould();
            }
        }




    }
}
