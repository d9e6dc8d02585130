/*
 * Fades a sprite in while either tracked transform is within range of it on the ground plane.
 */
using UnityEngine;

public class Lightened : MonoBehaviour {
	SpriteRenderer myRdr;
	float alpha;
	float range = 30;

	Transform aTr;
	Transform bTr;
	Transform myTr;

	Color c;
	
	// Use this for initialization
	void Start () {
		myRdr = GetComponent<SpriteRenderer> ();
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		c = myRdr.color;
		myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Alpha only rises and is never lowered when both move away; inside range it reaches 1
		// after about one second.
		if (Dist (aTr.position, myTr.position) < range || Dist(bTr.position, myTr.position)< range) {
			if(alpha < 1){
				alpha += Time.deltaTime;
			}
		}
		myRdr.color = new Color (c.r, c.g, c.b, alpha);
	}

	/// <summary>
	/// Distance uses only x and z, ignoring height.
	/// </summary>
	float Dist(Vector3 a, Vector3 b){
		return Vector2.Distance (new Vector2 (a.x, a.z), new Vector2 (b.x, b.z));
	}
}
