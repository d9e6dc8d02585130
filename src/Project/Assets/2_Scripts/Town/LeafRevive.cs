/*
 * Clears a dark particle cloud when the player touches it, when the ending starts, or when the
 * cloud falls below constellationCheckpoint.minZPos. Clearing stops emission, disables the
 * collider and starts the child Rain. The object then destroys itself 15 seconds later.
 */
using UnityEngine;

public class LeafRevive : MonoBehaviour {
	bool isClear;
	float clearSizeMod = 10;
	float clearSizeLerpRate = 3;
	public bool clearable = true;
	
	Vector3 originSize;
	float deadTimer = 15;
	
	Transform myTr;
	
	AudioContainer thunderContainer;
	
	void Start () {
		myTr = transform;
		originSize = myTr.localScale;
		thunderContainer = GameObject.FindGameObjectWithTag ("Container_Thunder").GetComponent<AudioContainer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isClear) {
			deadTimer -= Time.deltaTime;
			if(deadTimer <= 0){
				Destroy(gameObject);
			}
		}
		
		if (!isClear && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.NONE ) {
			ClearCould ();		
		}
		
		// only for constellation
		if (!isClear) {
			if(myTr.position.z < constellationCheckpoint.minZPos){
				ClearCould();
			}
		}
	}
	
	void OnTriggerEnter(Collider col){
		if (!isClear) {
			if(col.tag == "FallenStar"){
				StarHitCloud script = col.GetComponent<StarHitCloud>();
				// Each fallen star flashes the camera once; after that, usedUp makes later clouds
				// ignore it.
				if(!script.usedUp){
					script.usedUp = true;
					if(clearable){
					}
					CameraFlash.instance.Flash();
				}
			}
			else if(col.tag == "Player"){
				if(col.gameObject.layer == 9){ // player layer
					// While RISING, contact does not set hittingInitial, but it can still clear
					// the cloud.
					if(CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.RISING)
						CharControl_upanddown2.hittingInitial = true;
					
					// The cloud clears only if the player is not already hit and this cloud is
					// clearable.
					if(!CharControl_upanddown2.isHit && clearable){
						ClearCould();
					}
					
					thunderContainer.PlayRandomWithoutRepeat();
				}
				// The flash runs for any Player-tagged collider, even one off layer 9.
				CameraFlash.instance.Flash();
			}
		}
	}
	
	public void ClearCould () {
		isClear = true;
		
		// particle stuffs
		GetComponent<ParticleSystem> ().enableEmission = false;
		GetComponent<Collider> ().enabled = false;
		transform.Find ("Rain").GetComponent<Rain> ().startRainning = true;
	}
}
