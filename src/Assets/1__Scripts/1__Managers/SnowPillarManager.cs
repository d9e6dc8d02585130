/*
 * Three avalanche managers are started, each at most once. The first two start when player A
 * passes a point 200 units before the bottom and middle avalanche transforms. The third starts as
 * soon as SnowLevelCircleManager.Circle3Unlocked is true.
 */
using UnityEngine;

public class SnowPillarManager : MonoBehaviour {
    public Transform bottomAvaTr, midAvaTr;
    public AvalancheManager[] avaMangers = new AvalancheManager[3];
    bool[] started = new bool[3];
    float bottomZ, midZ;
    Transform aTr;
    void Start () {
        // The trigger lines are fixed once in Start. Example: a bottom avalanche at z=500 starts
        // when A's z exceeds 300.
        bottomZ = bottomAvaTr.position.z - 200;
        midZ = midAvaTr.position.z - 200;
        aTr = Utility.GetATr();
    }
    void Update()
    {
        if (!started[0])
        {
            if (aTr.position.z > bottomZ)
            {
                started[0] = true;
                avaMangers[0].started = true;
            }
        }
        if (!started[1])
        {
            if (aTr.position.z > midZ)
            {
                started[1] = true;
                avaMangers[1].started = true;
            }
        }
        if (!started[2] && SnowLevelCircleManager.Circle3Unlocked)
        {
            started[2] = true;
            avaMangers[2].started = true;
        }
        
    }
}
