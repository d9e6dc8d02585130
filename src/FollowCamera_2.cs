/*
 * Keeps this object at the x and z offset from the main camera measured in Awake, while holding
 * its starting height.
 */
using UnityEngine;

public class FollowCamera_2 : MonoBehaviour {
    Transform myTr;
    Transform cameraTr;
    float relativeX;
    float relativeZ;
    float originY;

    // Use this for initialization

    void Awake () {
        myTr = transform;
        originY = myTr.position.y;
        cameraTr = Camera.main.transform;
        // Offsets are measured once, so later camera moves carry the object along.
        relativeX = myTr.position.x - cameraTr.position.x;
        relativeZ = myTr.position.z - cameraTr.position.z;
    }
	
	// Update is called once per frame
	void Update () {
        myTr.position = new Vector3(cameraTr.position.x + relativeX, originY, cameraTr.position.z + relativeZ);

    }
}
