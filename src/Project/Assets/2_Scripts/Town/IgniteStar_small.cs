/*
 * Stays lit while both big IgniteStar scripts picked by a and b are ignited. After either goes
 * out, it stays lit 1.5 seconds more, then dims toward startBrightness.
 */
using UnityEngine;

public class IgniteStar_small : IgniteStar {
	float igniteTimer;
	readonly float igniteTime = 1.5f;

	public Transform[] bigStars = new Transform[2];
	public IgniteStar[] bigStarScrpit = new IgniteStar[2];

	public override void CustomStart () {
		bigStarScrpit [a] = bigStars [a].GetComponent<IgniteStar> ();
		bigStarScrpit [b] = bigStars [b].GetComponent<IgniteStar> ();
		igniteTimer = igniteTime;
	}

	public override void CustomUpdate () {
		if (bigStarScrpit [a].isIgnited && bigStarScrpit [b].isIgnited) {
			if (!isIgnited) {
				isIgnited = true;
			}
		} else {
			if(isIgnited){
				// timer reset
				igniteTimer -= Time.deltaTime;
				if(igniteTimer < 0){
					isIgnited = false;
					// The timer refills only when it expires, so an interrupted countdown resumes
					// where it stopped.
					igniteTimer = igniteTime;
				}
			}
		}

		if (!isIgnited) {
			brightness = Mathf.Lerp (brightness, startBrightness, brightnessLerpRate * Time.deltaTime);
		}
	}
}
