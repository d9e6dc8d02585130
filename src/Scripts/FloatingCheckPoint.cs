/*
 * Activates once, when bTr comes within 30 units of its z. It then starts its cloud particles,
 * zooms the camera out and raises the shared minZPos to its own z.
 */
using UnityEngine;

public class FloatingCheckPoint : MonoBehaviour {
    bool isActivated;
    public Transform bTr;
    Transform myTr;
    public static float minZPos = -Mathf.Infinity;

    Material cloudMaterial;
    float triggerZPosMod = 30;
    float zoomOutTime = 10;
    // Use this for initialization
    void Start()
    {
        // Resetting the static here clears any value left over from an earlier scene.
        minZPos = -Mathf.Infinity;
        myTr = transform;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isActivated)
        {
            if (bTr.position.z > myTr.position.z - triggerZPosMod)
            {
                isActivated = true;
                myTr.Find("FloatingCloud").GetComponent<ParticleSystem>().enableEmission = true;
                CameraManager.ZoomOut(zoomOutTime);
                if (minZPos < myTr.position.z)
                {
                    minZPos = myTr.position.z;
                }
            }
        }
    }
}
