/*
 * Lowers the object along z toward a target picked from the current Level3Manager stage, at 3
 * units per second; it never moves back up, and a stage matching none of the six keeps the
 * previous target, initially 0.
 */
using UnityEngine;

public class SunFall : MonoBehaviour {

    public float SubLevel0Z;
    public float SubLevel1Z;
    public float SubLevel2Z;
    public float SubLevel3Z;
    public float SubLevel4Z;
    public float SubLevel5Z;

    private float targetZ;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel0)
        {
            targetZ = SubLevel0Z;
        }
        else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel1)
        {
            targetZ = SubLevel1Z;
        }
        else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel2)
        {
            targetZ = SubLevel2Z;
        }
        else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel3)
        {
            targetZ = SubLevel3Z;
        }
        else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel4)
        {
            targetZ = SubLevel4Z;
        }
        else if (Level3Manager.myLv3Stage == Level3Manager.Level3Stage.Sublevel5)
        {
            targetZ = SubLevel5Z;
        }


        // Stops on the first frame at or below the target, so it may end up to one frame's step
        // past it.
        if (transform.position.z > targetZ)
        {
            transform.position -= new Vector3(0, 0, Time.deltaTime * 3);
        }
	}
}
