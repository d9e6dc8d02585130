/*
 * A one-shot trigger that fires once the camera's z position passes this object's z, recorded at
 * Start. In the matching stage, or with ignoreStage, it waits delay seconds, then shows the camera
 * icon and destroys itself.
 */
using UnityEngine;

public class HeightTriggerCameraAppear : MonoBehaviour
{
    [SerializeField]
    bool ignoreStage;
    [SerializeField]
    CharacterManager.STAGE myStage;
    float myZpos;

    [SerializeField]
    float delay;

    // Use this for initialization
    void Start()
    {
        myZpos = transform.position.z;
    }

    void Update()
    {
        if (Utility.CamTr.position.z > myZpos)
        {
            if (ignoreStage || myStage == CharacterManager.gameStage)
            {
                // The delay counts down only on frames where the height and stage conditions both
                // hold.
                if (delay > 0)
                {
                    delay -= Time.deltaTime;
                }
                else
                {
                    CameraAppear.instance.ShowCamIcon();

                    Destroy(gameObject);
                }
            }
        }
    }
}
