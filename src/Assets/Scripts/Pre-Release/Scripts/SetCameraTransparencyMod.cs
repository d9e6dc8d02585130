/*
 * Makes the camera on this object sort transparent objects along its view direction.
 */
using UnityEngine;

public class SetCameraTransparencyMod : MonoBehaviour {

	void Start () {
		GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
	}
	
	void Update () {
	
	}
}
