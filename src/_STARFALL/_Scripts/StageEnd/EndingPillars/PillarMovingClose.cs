/*
 * Raises the object's y from -200 to closeY as B's z moves from "EndingTowerBottom" to
 * "EndTowerTop", and holds y at either end outside that range. closeY is never assigned, so it
 * stays 0 and depth is 200. With the bottom at 1000 and the top at 2000, B at 1500 gives y = -100.
 * The script disables itself outside the game.
 */
using UnityEngine;

public class PillarMovingClose : MonoBehaviour 
{
	private float farY = -200f;

	private float topZ;
	private float bottomZ;

	private Transform bTr;

	private Transform myTr;

	private float closeY;

	private float height;
	private float depth;
	private float yPos;
	
	void Start () 
	{
		if (GameController.isInGame)
		{
			bottomZ = GameObject.Find("EndingTowerBottom").transform.position.z;
			topZ = GameObject.Find("EndTowerTop").transform.position.z;
			
			bTr = Utility.GetBTr();
			
			height = topZ - bottomZ;
			depth = closeY - farY;
			
			myTr = transform;
		}
		else
			enabled = false;
	}
	
	void Update () 
	{
		if(bTr.position.z > bottomZ && bTr.position.z < topZ)
		{
			yPos = farY + depth * (bTr.position.z - bottomZ) / height;
		}
		else if(bTr.position.z <= bottomZ)
		{
			yPos = farY;
		}
		else
		{
			yPos = closeY;
		}

		myTr.position = new Vector3(myTr.position.x, yPos, myTr.position.z);
	}
}
