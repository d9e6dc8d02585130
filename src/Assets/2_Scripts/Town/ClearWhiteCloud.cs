/*
 * Dims a particle cloud's tint alpha when a FallenStar enters its trigger, holds it for 60
 * seconds, then restores it.
 */
using UnityEngine;

public class ClearWhiteCloud : MonoBehaviour {
	bool isCleared;
	float clearDuration = 60;
	float clearTimer;
	float brightness;

	float disappearingTime = 1;
	float reappearingTime = 10;

	float standardBrightness = 0.3f;
	float brightnessMin;

	Renderer myRenderer;
	void Start () {
		brightness = standardBrightness;
		myRenderer = GetComponent<ParticleSystem> ().GetComponent<Renderer>();
	}

	void Update () {
		if (isCleared) {
			if(brightness > brightnessMin){
				// Drops from 0.3 toward brightnessMin, 0, over about disappearingTime, 1 second.
				brightness -= standardBrightness/disappearingTime * Time.deltaTime;
			}
			else if(brightness < brightnessMin){
				brightness = brightnessMin;
			}
			clearTimer -= Time.deltaTime;
			if(clearTimer <= 0){
				clearTimer = 0;
				isCleared = false;
			}
		}
		else if(brightness < standardBrightness){
			// Rises 0.03 per second, reaching 0.3 again after 10 seconds.
			brightness = Mathf.Min(brightness + standardBrightness/reappearingTime * Time.deltaTime, standardBrightness);
		}

		myRenderer.material.SetColor ("_TintColor", new Color(1, 1, 1, brightness));
	}

	void OnTriggerEnter(Collider col){
		if (col.tag == "FallenStar") {
			isCleared = true;
			// A second star during the clear restarts the full 60 seconds.
			clearTimer = clearDuration;
			col.GetComponent<StarHitCloud>().usedUp = true;
		}
	}
}
