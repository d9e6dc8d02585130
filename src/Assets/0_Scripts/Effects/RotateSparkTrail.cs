/*
 * Spins this object about its local z axis at 240 degrees per second.
 */
using UnityEngine;

public class RotateSparkTrail : MonoBehaviour {
	Transform myTr;
	float rSpeed = 240;

	void Start () {
		myTr = transform;
	}

	void Update () {
		myTr.Rotate (new Vector3 (0, 0, 1) * rSpeed * Time.deltaTime);
	}
}
