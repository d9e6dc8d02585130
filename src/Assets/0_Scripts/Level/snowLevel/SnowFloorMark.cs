/*
 * Reports whether both players are within 16 units of this mark in x and less than 15 units past,
 * in z, the nearest stair still in the DARK state among the mark's siblings. Update refreshes that
 * lowest z every frame.
 */
using UnityEngine;

public class SnowFloorMark : MonoBehaviour {

	private readonly int a = 0;
	private readonly int b = 1;
	float WIDTH = 16f;
	float lowestInactivatedStairZpos;
	float inactivatedStairZoffSet = 15;

	public bool NearFloor{
		get{
			if(Mathf.Abs(playerTr[a].position.x - myTr.position.x) < WIDTH && Mathf.Abs(playerTr[b].position.x - myTr.position.x) < WIDTH){
					if(playerTr[a].position.z < lowestInactivatedStairZpos + inactivatedStairZoffSet && playerTr[b].position.z < lowestInactivatedStairZpos + inactivatedStairZoffSet){
						return true;
					}
			}
			return false;
		}
	}

	Transform[] playerTr = new Transform[2];
	Transform myTr;
	NewSnowStair[] stairScripts;

	// Use this for initialization
	void Start () {
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		myTr = transform;
		stairScripts = myTr.parent.GetComponentsInChildren<NewSnowStair>();
	}
	
	// Update is called once per frame
	void Update () {
		// Starts at infinity so that, with no dark stair left, the z test in NearFloor passes for
		// any finite player position.
		lowestInactivatedStairZpos = Mathf.Infinity;
		for(int j = 0; j < stairScripts.Length; ++j){
			if(stairScripts[j].myState == NewSnowStair.STATE.DARK){
				if(lowestInactivatedStairZpos > stairScripts[j].transform.position.z){
					lowestInactivatedStairZpos = stairScripts[j].transform.position.z;
				}
			}
		}
	}
}
