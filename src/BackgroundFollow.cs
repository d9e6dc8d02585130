/*
 * Keeps the background in view once the camera moves past either end tower. Each frame it shifts
 * the background on x by exactly how far the camera is beyond that tower.
 */
using UnityEngine;

public class BackgroundFollow : MonoBehaviour {

	Transform camTr;
	Transform myTr;

	Transform leftTr;
	Transform rightTr;
	// Use this for initialization
	void Start () {
		// Outside the game scene the component disables itself, so Update never runs with unset
		// references.
		if (!GameController.isInGame) {
			enabled = false;
		} else {
			leftTr = GameObject.Find ("EndTower_Left").transform;
			rightTr = GameObject.Find ("EndTower_Right").transform;
			myTr = transform;
			camTr = Camera.main.transform;
		}
		}
	
	// Update is called once per frame
	void Update () {
		if (camTr.position.x > rightTr.position.x){
			myTr.position += Vector3.right* (camTr.position.x - rightTr.position.x) ;
		}else if (camTr.position.x < leftTr.position.x){
			myTr.position += Vector3.right* (camTr.position.x - leftTr.position.x) ;
		}
	}
}
