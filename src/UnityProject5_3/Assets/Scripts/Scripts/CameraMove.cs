/*
 * Each frame, eases this object toward the midpoint of two transforms, or toward the second alone
 * once any of four global flags is set, and sizes the main camera by their separation.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {

	private Transform myTr = null;
	public Transform char1 = null;
	public Transform char2 = null;
	private Vector3 midPos;
	private float lerpSpeed = 15.0f;

	void Start () {
		myTr = gameObject.transform ;
	}
	
	// Update is called once per frame
	void Update () {
		if (!Global.lost1 && !Global.getstar2 && !Global.lost2 && !Global.getstar3) {
			midPos = (char1.position+char2.position)/2.0f;		 	
		} 
		else {
			midPos = char2.position;
		}

		// Height stays fixed, and z shifts by 0.218 of the size, which is 4.36 at size 20.
		midPos = new Vector3 (midPos.x ,myTr.position.y ,midPos.z + Camera.main.orthographicSize * 0.218f);

		myTr.position = Vector3.Slerp (myTr.position ,midPos,lerpSpeed * Time.deltaTime);


		if (!Global.lost1 && !Global.getstar2 && !Global.lost2 && !Global.getstar3) {
			// A distance of 40 gives size 25; anything under 30 apart falls below the floor of 20.
			Camera.main.orthographicSize = Vector3.Distance (char1.position, char2.position) * 0.5f + 5f;
		}
		if (Camera.main.orthographicSize < 20f)
			Camera.main.orthographicSize = 20f;
	}
}
