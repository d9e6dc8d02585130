/*
 * Grows a light column along z from the base of myTower while a player stands on the tower, and
 * shrinks it when the players leave the tower's x span. Once it reaches the tower's length it is
 * latched as charged, turns on particles, clears child clouds unless unlockable, and boosts both
 * players forward while they hover just above its tip. TopPosition is recomputed every frame and
 * read by LightStair.
 */
using UnityEngine;


public class LightHouse : MonoBehaviour {
	
	public GameObject myCloud;
	GameObject[] darkClouds;
	public Transform myTower;   //這是本LightHouse對應到的Tower
	public float scaleSpeed;
	readonly int player1 = 0, player2 = 1;
	public float chargeRange;
	public bool chargeDone = false;
	public Vector3 TopPosition;
	Transform myTr;
	public bool unlockable;
	public GameObject mygating;
	public float boostDist;

	public Transform myParticle; //放光效果的

	public Transform[] playerTr = new Transform[2];


	float upSpeedBoost;
	float upSpeedBoostMax = 10;
	float upSpeedBoostAc = 10;
	
	void Start () {

		myTr = transform;
		// Zeroing y and z hides the column; the z shift moves its centre back half the tower
		// length, so later growth starts from that end.
		transform.localScale = new Vector3 (transform.localScale.x, 0, 0);
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - myTower.localScale.z / 2);
		//光柱大小尺寸一開始為0，之後再隨著charging增加 
			
		GetComponent<Renderer>().enabled = false;
		chargeDone = false;

		myParticle.GetComponent<ParticleSystem> ().enableEmission = false;

	}
	
	void Update () {
		// The tip along z: centre plus half the current length.
		TopPosition = new Vector3(myTr.position.x, myTr.position.y, myTr.position.z + myTr.localScale.z/2);
		if (transform.localScale.z <= 0.01f) {
			GetComponent<Renderer>().enabled = false;
		}
		
		// If a player is within the x span but outside the z band, neither branch runs and the
		// column holds its length.
		if (!chargeDone) {
			if ((Mathf.Abs (playerTr [player1].position.x - myTr.position.x) <= myTower.localScale.x / 2) ||
				(Mathf.Abs (playerTr [player2].position.x - myTr.position.x) <= myTower.localScale.x / 2)) {
				if ((Mathf.Abs (playerTr [player1].position.z - myTower.position.z) <= myTower.localScale.z / 1.9f) ||
					(Mathf.Abs (playerTr [player2].position.z - myTower.position.z) <= myTower.localScale.z / 1.9f)) {

				
					Housecharging ();
				}
			}
			else {
			Housedecreasing();
			}
		}

        // Nothing shown ever clears chargeDone, so the charged state is permanent.
        if (transform.localScale.z >= myTower.localScale.z) {
            chargeDone = true;
        }


		if(chargeDone){
			myParticle.GetComponent<ParticleSystem>().enableEmission = true;

			if(unlockable == false){//光柱充滿之後就清掉雲朵
				// Runs every frame after charging, so clouds added under myCloud later are cleared
				// too.
				ClearDarkCloud [] darkClouds = myCloud.GetComponentsInChildren<ClearDarkCloud>();//移除雲朵
				foreach (ClearDarkCloud darkCloud in darkClouds) {
					darkCloud.ClearCould();
				} 
			}

			// Both players must be inside the tower's x span and strictly above the tip by less
			// than boostDist.
			if( (Mathf.Abs(playerTr[player1].position.x - myTr.position.x) <= myTower.localScale.x / 2) &&
				(Mathf.Abs(playerTr[player2].position.x - myTr.position.x) <= myTower.localScale.x / 2) &&
				(playerTr[player1].position.z - TopPosition.z > 0) &&
			    (playerTr[player2].position.z - TopPosition.z > 0) &&
				(playerTr[player1].position.z - TopPosition.z < boostDist) &&
				(playerTr[player2].position.z - TopPosition.z < boostDist)){
				
				upSpeedBoost += upSpeedBoostAc * Time.deltaTime;
				CharControl_upanddown2.hittingForcedEnd = true;
			}else{
				upSpeedBoost -= upSpeedBoostAc * Time.deltaTime;
			}

			upSpeedBoost = LimitValue(upSpeedBoost, 0, upSpeedBoostMax);
			
			// No push is applied while the end state is FALL, though the boost value still builds
			// and decays.
			if(upSpeedBoost > 0 && CharControl_upanddown2.myEndState != CharControl_upanddown2.EndState.FALL){
				playerTr[player1].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
				playerTr[player2].Translate(Vector3.forward * upSpeedBoost * Time.deltaTime);
			}

		}
	}
	
	private void Housecharging() {

		if (transform.localScale.z < myTower.localScale.z) {
						GetComponent<Renderer>().enabled = true;
						// Moving the centre by half the growth keeps the starting end fixed while
						// the far end advances.
						transform.localScale += new Vector3 (0, 0, Time.deltaTime * scaleSpeed);
						transform.position += new Vector3 (0, 0, Time.deltaTime * scaleSpeed / 2);
				}
		}

	private void Housedecreasing(){

		if(transform.localScale.z > 0){
			// Shrinks at half the charging speed, again moving the centre by half so the same end
			// stays fixed.
			transform.localScale -= new Vector3(0, 0, Time.deltaTime*scaleSpeed/2);
			transform.position -= new Vector3(0, 0, Time.deltaTime*scaleSpeed/4);
		}
	}


	
	float LimitValue(float val, float min, float max){
		if(min > max){
			float temp = min;
			min = max;
			max = temp;
		}
		
		if(val > max){
			val = max;
		}else if(val < min){
			val = min;
		}
		return val;
	}
}
