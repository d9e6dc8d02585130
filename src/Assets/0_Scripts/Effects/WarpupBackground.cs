/*
 * Moves an object on x as a parallax layer, distanceRatio units per unit of camera travel since
 * the last origin, and wraps it by 400 units once it is more than 200 from the camera.
 */
using UnityEngine;

public class WarpupBackground : MonoBehaviour {
	Transform myTr;
	Transform cameraTr;
	public float distanceRatio;
	float screenWidth = 200;
	float cameraOr;
	float myOr;
	Vector3 scaleOr;

	float cameraSizeOr;
	// Use this for initialization
	void Start () {
		myTr = transform;
		cameraTr = Camera.main.transform;
		setOrigin ();
		scaleOr = myTr.localScale;
		cameraSizeOr = Camera.main.orthographicSize;
	}
	
	// Update is called once per frame
	void Update () {
		float distance = myOr + (cameraTr.position.x - cameraOr) * distanceRatio;
		myTr.position = new Vector3(distance, myTr.position.y, myTr.position.z);
		if(myTr.position.x < cameraTr.position.x - screenWidth){
			// setOrigin then re-bases both origins so the next frame's offset builds on the
			// wrapped position instead of snapping back.
			myTr.position = new Vector3(myTr.position.x + 2 * screenWidth, myTr.position.y, myTr.position.z);
			setOrigin();
		}else if(myTr.position.x > cameraTr.position.x + screenWidth){
			myTr.position = new Vector3(myTr.position.x - 2 * screenWidth, myTr.position.y, myTr.position.z);
			setOrigin();
		}
	}

	void setOrigin(){
		myOr = myTr.position.x;
		cameraOr = cameraTr.position.x;
	}
}
