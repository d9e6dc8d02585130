/*
 * Slides the camera along z toward the "Player"-tagged object while keeping its own x and y. Each
 * frame it moves by a fraction of 0.5 × deltaTime of the remaining gap.
 */
using UnityEngine;

public class CamFollowStarFall : MonoBehaviour 
{
	private Transform starTr;
	private Transform myTr;

	private float lerpRate = 0.5f;

	void Start () 
	{
		starTr = GameObject.FindGameObjectWithTag("Player").transform;
		myTr = transform;
	}
	
	void Update () 
	{
		if(starTr != null)
			myTr.position = Vector3.Slerp(myTr.position, new Vector3(myTr.position.x, myTr.position.y, starTr.position.z), lerpRate * Time.deltaTime);
	}
}
