/*
 * Pulses a sprite's alpha as alphaSet plus A times a sine, with a random phase and a frequency
 * randomized by up to 10% per instance.
 */
using UnityEngine;

public class LightSinWave : MonoBehaviour {
	float phi;
	float t;
	public float A = 0.3f;
	public float w = 5.0f;
	public float alphaSet = 0.5f;

	SpriteRenderer myRdr;
	Color myColor;
	
	void Start (){
		phi = Random.Range (0, Mathf.PI);
		myRdr = GetComponent<SpriteRenderer> ();
		w *= Random.Range (0.9f, 1.1f);
	}
	
	void Update (){
		myColor = myRdr.color;
		myRdr.color = new Color (myColor.r, myColor.g, myColor.b, alphaSet + A * Mathf.Sin (phi + t * w));
		t += Time.deltaTime;
	}
}
