/*
 * A behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class RedCloudTurnWhite : MonoBehaviour {
	void Start () {
	}
	
	void Update () {
	
	}
}
