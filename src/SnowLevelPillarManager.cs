/*
 * Shrinks this object's x and y scale as player a moves from CheckPoint_2 toward CheckPoint_3,
 * starting from the scale captured in Start.
 */
using UnityEngine;

public class SnowLevelPillarManager : MonoBehaviour
{
	private readonly int a = 0;
	private readonly int b = 1;
	private Transform[] playerTr = new Transform[2];
	private float myCheckpoint3Z;
	private float myCheckpoint2Z;
	private float myRatio;
	private Vector3 OriginScale;
	// Use this for initialization
	void Start ()
	{
		myCheckpoint3Z = GameObject.Find("CheckPoint_3").transform.position.z;
		myCheckpoint2Z = GameObject.Find("CheckPoint_2").transform.position.z;
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		OriginScale = transform.localScale;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(playerTr[a].position.z > myCheckpoint2Z)
		{
			// The ratio is 0 at CheckPoint_2 and 1 at CheckPoint_3 and is not clamped; at ratio 1,
			// x and y become the original divided by 1.2511, and z never changes.
			myRatio = ( playerTr[a].position.z - myCheckpoint2Z ) / ( myCheckpoint3Z - myCheckpoint2Z );
			transform.localScale = new Vector3(OriginScale.x/(1+0.2511f*myRatio),OriginScale.y/(1+0.2511f*myRatio),OriginScale.z);
		}
	}
}
