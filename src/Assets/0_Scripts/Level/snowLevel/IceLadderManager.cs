using UnityEngine;

public class IceLadderManager : MonoBehaviour {

	float offCameraZOffSet = 60;	//from camera.position.z

	public bool isInFront;

	Transform camTr;
	Transform myTr;


	// Use this for initialization
	void Start () {
		myTr = transform;
		camTr = Camera.main.transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Between the two thresholds isInFront keeps its last value. It only flips once the camera
		// is 60 past either end of the ladder.
		if(camTr.position.z > myTr.position.z + myTr.localScale.z/2 + offCameraZOffSet){
			isInFront = false;
		}else if(camTr.position.z < myTr.position.z - myTr.localScale.z/2 - offCameraZOffSet){
			isInFront = true;
		}
	}
}
