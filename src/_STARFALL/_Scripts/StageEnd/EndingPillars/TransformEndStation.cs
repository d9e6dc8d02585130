/*
 * Moves the object along moveDist once the parent EndStationManager is LIT and delay has run out.
 * Speed rises at a constant rate for t/2 and then falls until it reaches zero. The constants come
 * from |moveDist| and SP_MAX: with |moveDist|=100 and SP_MAX=20, t=10 and ac=4. The peak is 20 and
 * the triangle covers 0.5×20×10 = 100 units.
 */
using UnityEngine;

public class TransformEndStation : MonoBehaviour 
{
	private bool started;

	private EndStationManager myStationManager;

	public float SP_MAX = 20f;

	public Vector3 moveDist;

	private Transform myTr;

	private float sp;

	private float t;
	private float timer;

	private float ac;

	public float delay;

	void Start () 
	{
		myStationManager = GetComponentInParent<EndStationManager>();
		
		myTr = transform;

		t = 2f * moveDist.magnitude / SP_MAX;
		ac = 2f * SP_MAX / t;
	}

	void Update () 
	{
		if(!started && myStationManager.myState == EndStationManager.STATE.LIT)
		{
			started = true;
		}

		if(started && delay > 0f)
		{
			delay -= Time.deltaTime;
		}
		else if(started && timer < t/2f)
		{
			timer += Time.deltaTime;

			sp += ac * Time.deltaTime;
			
			myTr.position += moveDist.normalized * sp * Time.deltaTime;
		}
		else if(sp > 0)
		{
			sp -= ac * Time.deltaTime;
			
			myTr.position += moveDist.normalized * sp * Time.deltaTime;
		}
	}
}
