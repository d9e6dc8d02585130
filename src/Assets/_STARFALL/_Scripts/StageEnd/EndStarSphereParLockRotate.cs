/*
 * Copies the speed of the followed RotatingXYZ onto this one every frame, so both rotate together.
 */
using UnityEngine;

public class EndStarSphereParLockRotate : MonoBehaviour 
{
	[SerializeField] private RotatingXYZ myScript;
	[SerializeField] private RotatingXYZ toFollowScript;

	void Start () 
	{
	
	}
	

	void Update () 
	{
		myScript.speed = toFollowScript.speed;
	}
}
