/*
 * Slides the object along world X at speed units per second.
 */
using UnityEngine;

public class CloudMoving : MonoBehaviour {

	public float speed;

	Transform myTr;

	void Start () {
		myTr = transform;
	}
	
	void Update () {
		if(speed != 0){
			myTr.position += Vector3.right * speed * Time.deltaTime;
		}
	}
}
