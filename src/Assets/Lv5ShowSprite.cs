/*
 * Fades in a child sprite once every Lv5ConstellationTest below this object reports activated.
 */
using UnityEngine;

public class Lv5ShowSprite : MonoBehaviour {

	private Transform mySprite;

	private float mySpritealpha;

	private bool activated;

	private Lv5ConstellationTest[] myStars;

	// Use this for initialization
	void Start () {

		mySprite = transform.Find ("L05_test");

		// Collected once, so stars added later are not counted; with none found, the sprite fades
		// in at once.
		myStars = GetComponentsInChildren<Lv5ConstellationTest> ();
	}
	
	// Update is called once per frame
	void Update () {
		mySprite.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, mySpritealpha);

		activated = true;
		foreach(Lv5ConstellationTest i in myStars){
			if(i.Lv5TestStarActivated == false){
				activated = false;
			}
		}

		if (activated) {
			if(mySpritealpha <= 1){
				// Rises 0.5 per second, about two seconds from zero to full.
				mySpritealpha += Time.deltaTime / 2;
			}
		}
	}
}
