/*
 * Spins the object every frame around one local axis at speed degrees per second; on Z the sign is
 * negated, so a positive speed turns the other way.
 */
using UnityEngine;

public class RotatingXYZ : MonoBehaviour {
	
	public enum AXIS {
		X,
		Y,
		Z
		
	}
	
	Transform myTr;
	public AXIS rotateAxis;
	public float speed = 80;
	
	void Start(){
		myTr = transform;
	}
	
	void Update(){

		switch (rotateAxis) {
		
		case AXIS.X:
			myTr.localEulerAngles += new Vector3(speed * Time.deltaTime, 0, 0);
			break;
		case AXIS.Y:
			myTr.localEulerAngles += new Vector3(0, speed * Time.deltaTime, 0);
			break;
		case AXIS.Z:
			myTr.localEulerAngles += new Vector3(0, 0, -speed * Time.deltaTime);
				
				break;
		}
	
	}
	
}
