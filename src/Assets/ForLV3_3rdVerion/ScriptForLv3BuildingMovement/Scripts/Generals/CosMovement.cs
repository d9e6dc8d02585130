/*
 * Swings local x along a cosine of time and local z, shifted by phi quarter turns, pins y to zero
 * and keeps z.
 */
using UnityEngine;

public class CosMovement : MonoBehaviour {

	private Transform myTr;
	
	public float phi;
	
	public float A = 10, w = 5, zMod = 0.1f;
	void Start () {
		myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		myTr.localPosition = new Vector3(Mathf.Cos(w*Time.time + myTr.localPosition.z*zMod + phi*(Mathf.PI/2))*A, 
			0, 
			myTr.localPosition.z);
	}
}
