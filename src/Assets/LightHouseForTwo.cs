/*
 * Works like the single-player light column, but both players must stand on the tower together for
 * it to grow. chargeDone is static, so every instance shares one flag, and each instance's Start
 * sets it back to false. When full, it starts particles and keeps forcing
 * CharControl_upanddown2.hittingForcedEnd every frame.
 */
using UnityEngine;


public class LightHouseForTwo : MonoBehaviour {
	
	public GameObject myCloud;
	GameObject[] darkClouds;
	public Transform myTower;   //這是本LightHouseForTwo對應到的Tower
	public float scaleSpeed;
	readonly int player1 = 0, player2 = 1;
	public float chargeRange;
	public static bool chargeDone;
	public Vector3 TopPosition;
	Transform myTr;
	
	public Transform[] playerTr = new Transform[2];
	

	void Start () {

		myTr = transform;
		transform.localScale = new Vector3 (transform.localScale.x, 0, 0);
		// Shifts the centre back half the tower length, so growth starts from that end.
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - myTower.localScale.z / 2);


		//光柱大小尺寸一開始為0，之後再隨著charging增加
			
		GetComponent<Renderer>().enabled = false;
		chargeDone = false;
		
		GetComponent<ParticleSystem> ().enableEmission = false;

	}
	
	void Update () {
		TopPosition = new Vector3(myTr.position.x, myTr.position.y, myTr.position.z + myTr.localScale.z/2);
		if (transform.localScale.z <= 0.01f) {
			GetComponent<Renderer>().enabled = false;
		}

		if (!chargeDone) {
			// While not charged, hittingInitial is raised on any frame where isHit is false.
			if (CharControl_upanddown2.isHit == false) {
				CharControl_upanddown2.hittingInitial = true;
			}

			// Uses && for both checks, unlike LightHouse, so one player alone cannot charge it.
			if ((Mathf.Abs (playerTr [player1].position.x - myTr.position.x) <= myTower.localScale.x / 2) &&
				(Mathf.Abs (playerTr [player2].position.x - myTr.position.x) <= myTower.localScale.x / 2)) {
				if ((Mathf.Abs (playerTr [player1].position.z - myTower.position.z) <= myTower.localScale.z / 1.9f) &&
				    (Mathf.Abs (playerTr [player2].position.z - myTower.position.z) <= myTower.localScale.z / 1.9f)) {
					
					
					Housecharging ();
				}
			}
			else {
				Housedecreasing();
			}
		}
		
		// Not guarded by chargeDone, so these flags are set again on every frame while full.
		if (transform.localScale.z >= myTower.localScale.z) {
			chargeDone = true;
			GetComponent<ParticleSystem>().enableEmission = true;//充滿才會頂上去並且開始放特效
			CharControl_upanddown2.hittingForcedEnd = true;
		}
		}
	
	private void Housecharging() {
		
		if (transform.localScale.z < myTower.localScale.z) {
			GetComponent<Renderer>().enabled = true;
			transform.localScale += new Vector3 (0, 0, Time.deltaTime * scaleSpeed);
			transform.position += new Vector3 (0, 0, Time.deltaTime * scaleSpeed / 2);
		}
	}
	
	private void Housedecreasing(){
		
		if(transform.localScale.z > 0){
			transform.localScale -= new Vector3(0, 0, Time.deltaTime*scaleSpeed/2);
			transform.position -= new Vector3(0, 0, Time.deltaTime*scaleSpeed/4);
		}
	}
}
