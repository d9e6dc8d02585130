/*
 * Places the object in x and y along the line from "SnowPillarTop" to "EndTowerBottom", matching
 * the camera's progress in z, and keeps its own z. The range is pulled in by 200 at each end. The
 * camera is clamped to an endpoint outside that range and interpolated linearly inside it. The
 * script disables itself outside the game.
 */
using UnityEngine;

public class EndEnergyPillarPositioning : MonoBehaviour 
{
	private Transform _topPointTr;
	private Transform topPosTr
	{
		get
		{
			if(_topPointTr == null)
			{
				// The object named "EndTowerBottom" is found on first use and cached.
				_topPointTr = GameObject.Find("EndTowerBottom").transform;
			}
			return _topPointTr;
		}
	}

	private Transform bottomPosTr;
	private Transform myTr;
	private Transform cameraTr;

	private float topPosZ;
	private float bottomPosZ;

	private float offSet = 200f;

	private Vector3 pos;

	void Start () 
	{
		if (GameController.isInGame)
		{
			bottomPosTr = GameObject.Find("SnowPillarTop").transform;

			myTr = transform;
			cameraTr = Camera.main.transform;
		}
		else
			enabled = false;
	}
	
	void Update () 
	{
		bottomPosZ = bottomPosTr.position.z + offSet;
		topPosZ = topPosTr.position.z - offSet;

		Positioning();
	}

	void Positioning()
	{



		if(cameraTr.position.z < bottomPosZ)
		{
			pos = bottomPosTr.position;
		}
		else if(cameraTr.position.z > topPosZ)
		{
			pos = topPosTr.position;
		}
		else
		{
			// With z at 0 and 1000, the range is 200 to 800, so a camera at z=500 gives t=0.5.
			pos = Vector3.Lerp(bottomPosTr.position, topPosTr.position, (cameraTr.position.z - bottomPosZ) / (topPosZ - bottomPosZ));
		}

		myTr.position = new Vector3(pos.x, pos.y, myTr.position.z);

	}
}
