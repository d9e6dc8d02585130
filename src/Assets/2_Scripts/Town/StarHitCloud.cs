/*
 * Holds usedUp, which cloud triggers set to mark a fallen star as spent.
 */
using UnityEngine;

public class StarHitCloud : MonoBehaviour {
	public bool usedUp;
	void Start () {
	
	}

	void Update () {
	
	}
}
