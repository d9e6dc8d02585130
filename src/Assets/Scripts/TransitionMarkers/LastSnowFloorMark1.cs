/*
 * Sets the static NearFloor1 true only while both Char1 and Char2 sit within 16 units in x and 30
 * in z of this object. The flag is recomputed every frame.
 */
using UnityEngine;

public class LastSnowFloorMark1 : MonoBehaviour 
{
	public static bool NearFloor1;

	Transform myTr;
	Transform[] playerTr = new Transform[2];

	readonly int ch1N = 0, ch2N = 1;

	// Use this for initialization
	void Start () 
	{
		playerTr[ch1N] = GameObject.Find ("Char1").transform;
		playerTr[ch2N] = GameObject.Find ("Char2").transform;

		myTr = this.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// This is a box test, not a distance: dx 15 with dz 29 still counts as near.
		if (Mathf.Abs (playerTr [ch1N].position.x - myTr.position.x) < 16
			&& Mathf.Abs (playerTr [ch1N].position.z - myTr.position.z) < 30
			&& Mathf.Abs (playerTr [ch2N].position.x - myTr.position.x) < 16
			&& Mathf.Abs (playerTr [ch2N].position.z - myTr.position.z) < 30)
						NearFloor1 = true;
						else
							NearFloor1 = false;
	}
}
