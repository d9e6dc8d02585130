/*
 * Rotates this transform every frame about its local X, Y or Z axis, chosen by myAxis, at speed
 * degrees per second through Transform.Rotate.
 */
using UnityEngine;

public class Spinning : MonoBehaviour {
	
	public enum AXIS
	{
		X,Y,Z
	}
	Transform myTr;
	
	public float speed = 80f;
	public AXIS myAxis = AXIS.Y; 
	
	// Use this for initialization
	void Start () {
		
		myTr = this.transform;
	}
	
	// Update is called once per frame
	void Update () {
		
		switch( myAxis ){

		case AXIS.X : 	myTr.Rotate( new Vector3( speed * Time.deltaTime,0,0));	break;
		
		case AXIS.Y :	myTr.Rotate( new Vector3( 0,speed * Time.deltaTime ,0));	break;
		
		case AXIS.Z :	myTr.Rotate( new Vector3( 0,0,speed * Time.deltaTime) );	break;
			
		}
		
	}
}
