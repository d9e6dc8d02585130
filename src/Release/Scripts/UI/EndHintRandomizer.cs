/*
 * At Start, shifts the object along x by a random whole number from -125 to 124, since the integer
 * Random.Range excludes its maximum.
 */
using UnityEngine;

public class EndHintRandomizer : MonoBehaviour {

	
	void Start () {
		transform.position += new Vector3(1,0,0) * Random.Range(-125,125);
	}
}
