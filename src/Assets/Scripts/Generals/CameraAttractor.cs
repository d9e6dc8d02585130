using UnityEngine;
using System.Collections.Generic;

//while active, CameraManager draws the camera toward this object when the pair is within range of it
public class CameraAttractor : MonoBehaviour {

	public static List<CameraAttractor> attractors = new List<CameraAttractor>();

	public bool active;
	public float range = 150f;
	public float pull = 0.5f; //0: the pair's middle, 1: this object

	void OnEnable () {
		attractors.Add(this);
	}

	void OnDisable () {
		attractors.Remove(this);
	}
}
