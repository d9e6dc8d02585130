/*
 * Spins the object about its local y axis at a rate chosen once at start, within ±speedRange
 * degrees per second.
 */
using UnityEngine;

public class MeteorSpriteRotate : MonoBehaviour {
	
	Transform myTr;

	float speed;
	public float speedRange = 80;
	void Start () {
		myTr = transform;
		
		speed = Random.Range(-speedRange,speedRange);
	}
	
	// Update is called once per frame
	void Update () {
		myTr.localEulerAngles = myTr.localEulerAngles + new Vector3(0,speed * Time.deltaTime,0);
	}
}
