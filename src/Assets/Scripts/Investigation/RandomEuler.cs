/*
 * At Start, replaces one Euler angle with a random value between min and max (by default 0 to 360
 * on Y) and keeps the other two angles.
 */
using UnityEngine;

public class RandomEuler : MonoBehaviour {

	public enum AXIS {
		X,
		Y,
		Z
		
	}
	
	public float min;
	public float max = 360;
	public AXIS axis = AXIS.Y;
	
	void Start(){
		Vector3 _euler = transform.eulerAngles;
	
		switch (axis) {
		
		case AXIS.X:
			transform.eulerAngles = new Vector3(Random.Range(min, max), _euler.y, _euler.z);
			break;
		case AXIS.Y:
			transform.eulerAngles = new Vector3(_euler.x, Random.Range(min, max), _euler.z);
			break;
		case AXIS.Z:
			transform.eulerAngles = new Vector3(_euler.x, _euler.y, Random.Range(min, max));

			break;
		}
		

	}
}
