/*
 * Shows a title star sprite at full alpha and fades it out after the first key press.
 */
using UnityEngine;

public class TitleStar : MonoBehaviour {
	Transform topTr;
	float toCenterDist;
	bool isActivated;

	bool isTitle;

	SpriteRenderer myRdr;
	Color myColor;
	float alpha;
	float alphaAc = 1;

	ActiveTransformer parentScript;
	float fadeTimer;
	bool startFading;

	Transform myTr;
	Vector3 originScale;

	void Start () {
		isTitle = true;

		alpha = 1;
		myRdr = GetComponent<SpriteRenderer> ();
		myColor = myRdr.color;
		
		myRdr.color = new Color (myColor.r, myColor.g, myColor.b, alpha);
		parentScript = transform.parent.GetComponent<ActiveTransformer> ();
		// With int arguments, Random.Range returns a whole number from 0 to 9, so stars wait
		// different whole seconds.
		fadeTimer = Random.Range (0, 10);
		
		myTr = transform;
		originScale = myTr.localScale;
	}

	void Update () {
		if (startFading) {
			fadeTimer -= Time.deltaTime;
			if(fadeTimer <= 0){
				// Fading begins only after fadeTimer runs out, at alphaAc, 1 alpha per second.
				alpha -= alphaAc * Time.deltaTime;
				myRdr.color = new Color (myColor.r, myColor.g, myColor.b, alpha);
			}
		} else {
			if(Input.anyKey){
				startFading = true;
			}
		}
	}
}
