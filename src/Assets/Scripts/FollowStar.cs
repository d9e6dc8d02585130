/*
 * Once GameStart.GameBegin is set, zooms the main orthographic camera in and glides this object
 * toward the falling meteor. If copy2 is set, it aims for the midpoint between the meteor and its
 * clone instead. Throughout, y stays at 1 and z is locked to the meteor.
 */
using UnityEngine;

public class FollowStar : MonoBehaviour {

	Transform myfallstar;
	Transform myClone;
	float increment;
	float fallspeed;
	float sizeshrink;

	// Use this for initialization
	void Start () {
		myfallstar = GameObject.Find ("fallingGeminiMeteor").transform;
		sizeshrink = 0.1f;

	}
	
	// Update is called once per frame
	void Update () {
		if (GameStart.GameBegin) {
			if (Camera.main.orthographicSize > 2) {
				if(sizeshrink > 0)
				sizeshrink -= Time.deltaTime / 800;
				Camera.main.orthographicSize -= sizeshrink;
			}
			// The Lerp fraction grows by 0.00125 per frame and passes 1 after about 800 frames, so
			// the follow tightens over time.
			if(increment <= 1)
				increment += 0.125f/100;
			if (myfallstar.GetComponent<GameStart>().copy2) {
				myClone = GameObject.Find ("GeminiMeteor(Clone)").transform;
				transform.position = Vector3.Lerp (new Vector3 (transform.position.x, 1f, transform.position.z), new Vector3 ((myfallstar.position.x + myClone.position.x) / 2 , 1f, myfallstar.position.z), increment);

			}else{
				transform.position = Vector3.Lerp (new Vector3 (transform.position.x, 1f, transform.position.z), new Vector3 (myfallstar.position.x , 1f, myfallstar.position.z), increment);
			}
			transform.position = new Vector3(transform.position.x, 1f, myfallstar.position.z);
		}
	}
}
