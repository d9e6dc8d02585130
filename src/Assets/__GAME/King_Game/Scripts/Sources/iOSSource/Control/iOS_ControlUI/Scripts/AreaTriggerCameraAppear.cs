/*
 * A one-shot trigger. When its rectangle, taken from position and its x and z scale, is on screen
 * and the game stage matches (or ignoreStage is set), it shows the camera icon and destroys
 * itself.
 */
using UnityEngine;

public class AreaTriggerCameraAppear : MonoBehaviour
{
    [SerializeField]
    bool ignoreStage;
    [SerializeField]
    CharacterManager.STAGE myStage;
    Transform myTr;

    [SerializeField]
    Color gizmosColor = Color.white;

    // Use this for initialization
    void Start()
    {
        myTr = transform;
    }

    void Update()
    {
        if (Utility.RectWithinScreen(myTr.position, myTr.localScale.x, myTr.localScale.z, 1.2f))
        {
            // With ignoreStage unset, the trigger waits on screen until its stage is reached.
            if (ignoreStage || myStage == CharacterManager.gameStage)
            {
                CameraAppear.instance.ShowCamIcon();

                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Draws the trigger area in the editor as a flat wire box. The first call only caches the
    /// transform and draws nothing.
    /// </summary>
    void OnDrawGizmos()
    {
        if (myTr == null)
        {
            myTr = transform;
            return;
        }

        Gizmos.color = gizmosColor;

        Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
    }
}
