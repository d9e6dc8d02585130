/*
 * Pulls the object back deltaHeight along z at start and slides it forward once B's z passes it.
 * The speed gains 30 per second but is capped in proportion to the distance left, so the motion
 * eases in. With deltaHeight 100, the cap is 15 at the full distance and 1.5 with 10 left, plus
 * 30×deltaTime. The object snaps to its original z when the next step would overshoot.
 */
using UnityEngine;

public class TowerTopGrow : MonoBehaviour 
{
	private float ac = 30f;
	private Transform myTr;
	public float deltaHeight;

	private float originZpos;

	private Transform bTr;

	private bool started;
	private float sp;

	private bool finish;

	void Awake()
	{

	}

	void Start () 
	{
		if (GameController.isInGame) 
		{
			myTr = transform;
			originZpos = myTr.position.z;
			bTr = Utility.GetBTr ();

			myTr.position -= Vector3.forward * deltaHeight;
		}
		else
			enabled = false;


	}
	
	void Update () 
	{
		if(!started)
		{
			if(bTr.position.z > myTr.position.z)
			{
				started = true;
			}
		}

		if(started && !finish)
		{
			sp += ac * Time.deltaTime;

			var appSp = Mathf.Abs(originZpos - myTr.position.z)/deltaHeight * 15f;
			
			if(sp > appSp + 30f * Time.deltaTime)
			{
				sp = appSp + 30f * Time.deltaTime;
			}



			// Snapping instead of stepping keeps the object from passing originZpos.
			if(myTr.position.z < originZpos - sp * Time.deltaTime)
			{
				myTr.position += Vector3.forward * sp * Time.deltaTime;
			}
			else
			{
				myTr.position = new Vector3(myTr.position.x, myTr.position.y, originZpos);
				finish = true;
			}
		}
	}
}
