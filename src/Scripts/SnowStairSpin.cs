/*
 * Stores the object's starting rotation as Euler angles when it starts.
 */
using UnityEngine;

public class SnowStairSpin : MonoBehaviour {

	// Use this for initialization
    private Vector3 tempRotation;
	void Start () {
        tempRotation = transform.rotation.eulerAngles;
	}

    void Update()
    {
    }
	
}
