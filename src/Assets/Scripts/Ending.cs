using UnityEngine;

public class Ending : MonoBehaviour {
	public Transform cameraTr; 

	private float timer = 1.5f;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Starts the fade-out 10 units before the camera reaches this object, but only while
		// FadeEffect.fadeIn is set.
		if (cameraTr.position.z > transform.position.z - 10f && FadeEffect.fadeIn) {
			FadeEffect.FadeOut (2f, 0f);
		}
		
		if (cameraTr.position.z > transform.position.z) {
			Application.LoadLevel ("Start");
		}
	}
}
