/*
 * Moves this object along world z at a randomized speed toward its sibling End, fading the child
 * sprite over the last 300 units and destroying itself before passing End.
 */
using UnityEngine;

public class ShootingLightFlying : MonoBehaviour {
	private Transform myTr;
	public Transform endTr;
	public float sp = 50;
	SpriteRenderer myRdr;
	Color myColor;
	float fadeOutRange = 300;
	// Use this for initialization
	void Start () {
		myTr = transform;
		sp *= Random.Range (0.9f, 1.1f);
		endTr = myTr.parent.Find ("End");
		myRdr = myTr.Find ("sprite").GetComponent<SpriteRenderer> ();
		myColor = myRdr.color;
	}
	
	// Update is called once per frame
	void Update () {
		myTr.position += Vector3.forward * sp * Time.deltaTime;
		if (myTr.position.z > endTr.position.z -fadeOutRange) {
			// Alpha is the distance left after this frame's step over 300, e.g. 150 units left
			// gives 0.5.
			myRdr.color = new Color(myColor.r, myColor.g, myColor.b, (endTr.position.z - myTr.position.z - sp * Time.deltaTime) / fadeOutRange);
			if(myTr.position.z + sp * Time.deltaTime > endTr.position.z){
				Destroy(gameObject);
			}
		}
	}
}
