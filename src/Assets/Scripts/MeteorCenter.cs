using UnityEngine;

public class MeteorCenter : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the parent's world position every frame, which cancels any local offset.
		transform.position = transform.parent.position;
	}
}
