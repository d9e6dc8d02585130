/*
 * A pooled object whose Start and Update do nothing.
 */
using UnityEngine;

public class SingleWave : PoolObject
{
	void Start () {
	
	}

	void Update () {
	
	}
}
