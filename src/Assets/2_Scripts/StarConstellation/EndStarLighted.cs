/*
 * Fades a star sprite in and pulses its scale once the ending light range in CharacterManager
 * grows past the star's distance to the EndTowerTop object. Start waits a random 0 to 10 seconds
 * before Initialization runs, and Update does nothing until then.
 */
using UnityEngine;
using System.Collections;

public class EndStarLighted : MonoBehaviour {
	static Transform _topTr;

	static Transform topTr {
		get {
			if (_topTr == null) {
				_topTr = GameObject.Find ("EndTowerTop").transform;
			}
			return _topTr;
		}
	}

	float toCenterDist;
	bool isActivated;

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
		Invoke ("Initialization", Random.Range (0f, 10f));
	}

	bool initialized;
	void Initialization () {
		toCenterDist = Vector3.Distance (transform.position, topTr.position);
		myRdr = GetComponent<SpriteRenderer> ();
		myColor = myRdr.color;
		
		// alpha is still 0 here, so the sprite starts hidden.
		myRdr.color = new Color (myColor.r, myColor.g, myColor.b, alpha);
		parentScript = transform.parent.GetComponent<ActiveTransformer> ();
		fadeTimer = Random.Range (0, 10);

		myTr = transform;
		originScale = myTr.localScale;

		initialized = true;
	}

	void Update () {
		if (initialized) {
			EndingLightsUp ();
		}
	}

	void EndingLightsUp () {
		// isActivated makes this branch run only once; it also tells the parent ActiveTransformer,
		// if there is one.
		if (!isActivated && CharacterManager.endLightenedRange > toCenterDist) {
			isActivated = true;
			StartCoroutine (Expanding ());

			if (parentScript != null) {
				parentScript.TransActivated = true;
			}
		}

		if (isActivated && alpha <= 1) {
			alpha += alphaAc * Time.deltaTime;
			myRdr.color = new Color (myColor.r, myColor.g, myColor.b, alpha);
		}
	}

	IEnumerator Expanding () {
		// Grows at three times the original scale per second until it doubles, about 0.33 s, then
		// shrinks at 0.3 times per second, about 3.3 s.
		while (myTr.localScale.x < originScale.x * 2) {
			myTr.localScale += originScale * 3 * Time.deltaTime;
			yield return null;
		}
		while (myTr.localScale.x > originScale.x) {
			myTr.localScale -= originScale * 0.3f * Time.deltaTime;
			yield return null;
		}
	}
}
