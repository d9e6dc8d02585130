/*
 * Cloud that is solid only between world y -50 and 20, fading in or out at 0.5 per second, with
 * active recomputed every frame. While fully opaque, a layer 9 collider starts the ABYSS hit if
 * none is running, and a layer 8 collider causes flash and zoom with a random 1 to 2 second
 * cooldown.
 */
using UnityEngine;

public class IndieDarkCloud : MonoBehaviour {

	public bool active = true;
	private SpriteRenderer myRdr;
	private Transform myTr;
	
	private float alpha = 1, maxAlpha = 1;
	private float aHitTimer;
	
	void Start () {
		myTr = transform;
		myRdr = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
		if (myTr.position.y > -50 && myTr.position.y < 20) {
			active = true;
		} else {
			active = false;
		}
		
		if (active) {
			Utility.Approach(ref alpha, maxAlpha, .5f);
		} else {
			Utility.Approach(ref alpha, 0, .5f);
		}
		
		Color newCol = myRdr.color;
		newCol.a = alpha;
		myRdr.color = newCol;
		
		if (aHitTimer > 0) {
			aHitTimer -= Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider col){
		// A cloud that is still fading in, or fading out, ignores every collider.
		if (active && alpha >= maxAlpha) {
			if (col.gameObject.layer == 9) {
				if (!CharacterManager.isHit[(int)CharacterManager.CHARACTER.ABYSS]) {
					CharacterManager.HitStart((int)CharacterManager.CHARACTER.ABYSS);
					CameraFlash.instance.Flash();
					CameraManager.Zoom( 10f, 2.5f );
				}
			}
			if (col.gameObject.layer == 8) {
				if (aHitTimer <= 0) {
					CameraFlash.instance.Flash();
					CameraManager.Zoom( 10f, 2.5f );
					aHitTimer = Random.Range(1, 2f);
				}
			}
		}
	}
}
