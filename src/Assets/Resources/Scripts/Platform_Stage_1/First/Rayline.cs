/*
 * Each frame, stretches the line from this object through its parent to twice the offset beyond
 * the parent.
 */
using UnityEngine;

public class Rayline : MonoBehaviour 
{
	private LineRenderer lineRdr;
	private Transform myTr;

	void Start () 
	{
		myTr = transform;
		lineRdr = GetComponent <LineRenderer> ();
	}

	void Update()
	{
		lineRdr.SetPosition (1, myTr.position);
		lineRdr.SetPosition(0, myTr.parent.position - 2 * (myTr.position - myTr.parent.position));
	}
}
