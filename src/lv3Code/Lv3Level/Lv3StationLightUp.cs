/*
 * Writes alpha every frame, so the sprite stays transparent until the level is finished and the
 * camera passes zOffSet beyond its z; then it latches active and fades in at alphaSp per second.
 */
using UnityEngine;

public class Lv3StationLightUp : MonoBehaviour {

	public float zOffSet, alphaSp = 1;
	
	private Transform myTr, camTr;
	private bool active;
	private float alpha;
	
	private SpriteRenderer myRdr;
	private Color myColor;
	
	void Start () {
		myTr = transform;
		camTr = Camera.main.transform;
		
		myRdr = GetComponent<SpriteRenderer>();
		myColor = myRdr.color;
	}
	
	// Update is called once per frame
	void Update () {
		if (camTr.position.z > myTr.position.z + zOffSet && !active && Level3Finished.isFinished) {
			active = true;
		}
		
		if (active && alpha < 1) {
			Utility.Approach(ref alpha, 1, alphaSp);
		}
		
		myColor.a = alpha;
		myRdr.color = myColor;
	}
}
