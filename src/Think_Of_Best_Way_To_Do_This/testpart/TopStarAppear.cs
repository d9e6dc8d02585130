/*
 * Fades in every child sprite with one shared alpha that rises by 1 per second once myTopTowel
 * passes z 3038; children are fetched again each frame, so later-added ones are included.
 */
using UnityEngine;

public class TopStarAppear : MonoBehaviour {

	// Use this for initialization
    public Transform myTopTowel;
	 float myAlpha;
	 SpriteRenderer[] mySprites;
	void Start () {
        myAlpha = 0;

	}
	
	// Update is called once per frame
	void Update () {
        mySprites = this.GetComponentsInChildren<SpriteRenderer>();

         
        foreach (SpriteRenderer sp in mySprites)
        {
            sp.color = new Color(sp.color.r, sp.color.g, sp.color.b, myAlpha);
        }

        if (myTopTowel.position.z > 3038f)
        {
            myAlpha += Time.deltaTime;
        }
	}
}
