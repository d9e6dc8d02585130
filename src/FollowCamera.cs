using UnityEngine;

public class FollowCamera : MonoBehaviour {
    Transform myTr;
    Transform cameraTr;

    // Use this for initialization
    void Start () {
        myTr = transform;
        cameraTr = Camera.main.transform;
    }
	
	// Update is called once per frame
	void Update () {
        // Follows only the camera's x; y and z keep their own values.
        myTr.position = new Vector3(cameraTr.position.x, myTr.position.y, myTr.position.z);

    }
}
