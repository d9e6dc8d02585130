/*
 * Writes alpha every frame starting from 0; after Level3Finished.isFinished and a further delay it
 * rises by alphaSp per second, clamped to 0..1, and the script disables itself once opaque.
 */
using UnityEngine;

public class Lv3FinishedLightUp : MonoBehaviour {
	
		public float delay, alphaSp = 1;
	
	private SpriteRenderer myRdr;
	private Color myColor;
	private float alpha;
	void Start () {
		myRdr = GetComponent<SpriteRenderer>();
		myColor = myRdr.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (Level3Finished.isFinished) {
			if (delay > 0) {
				delay -= Time.deltaTime;
			} else {
				alpha += alphaSp*Time.deltaTime;
			}
		}
		
		Utility.LimitValue(ref alpha, 0, 1);
			
		Utility.SetAlpha(ref myRdr, alpha);
		
		if (alpha >= 1) {
			enabled = false;
		}
	}
}
