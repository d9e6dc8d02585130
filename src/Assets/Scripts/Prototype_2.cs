/*
 * Each frame pins the object to y = 0 and eases it toward the world point under the mouse,
 * covering a deltaTime fraction of the remaining gap, about 1/60 at 60 fps.
 */
using UnityEngine;

public class Prototype_2 : MonoBehaviour {
	Transform myTr;
	CharacterController myController;
	Vector3 moveDirection;
	float speed = 30f;
	// Use this for initialization
	void Start () {
		myTr = transform;
		myController = GetComponent <CharacterController>();
	}
	
	// Update is called once per frame
	void Update () {
		moveDirection = new Vector3 (Input.GetAxis ("Horizontal"), 0f, Input.GetAxis ("Vertical"));
		myTr.position = new Vector3 (myTr.position.x, 0f, myTr.position.z);
		// mousePosition has z = 0; only the resulting x and z are used below.
		Vector3 pos = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		pos = new Vector3 (pos.x, myTr.position.y, pos.z);
		myTr.position = Vector3.Lerp (myTr.position, pos, 1f * Time.deltaTime);
	}
}
