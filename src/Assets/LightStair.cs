/*
 * Grows a stair column along z after the linked LightHouse's tip has passed this stair's bottom
 * end, and shrinks it again when the tip falls back below. Awake records the full size before
 * Start collapses it, and that size caps the growth.
 */
using UnityEngine;


public class LightStair : MonoBehaviour {
	
	GameObject[] darkClouds;
	public Transform myTower;   //這是本LightStair對應到的Tower
	public float scaleSpeed;
	readonly int player1 = 0, player2 = 1;
	public float chargeRange;
	bool chargeDone = false;
	Vector3 BottomPosition;
	Transform myTr;
	public bool begincharge;
	bool firstStair;
	public Transform mybase;
	Vector3 originalscale;
	
	public Transform[] playerTr = new Transform[2];
	
	void Awake(){
		// Awake runs before Start, so this captures the scene size before Start zeroes y and z.
		originalscale = transform.localScale;
	}

	void Start () {
		myTr = transform;
		transform.localScale = new Vector3 (transform.localScale.x, 0, 0);
		// Moves the centre back half the full length, so the bottom end sits where the full
		// stair's bottom was.
		transform.position = new Vector3 (transform.position.x, transform.position.y, transform.position.z - originalscale.z / 2);
		//光柱大小尺寸一開始為0，之後再隨著charging增加 
			
		GetComponent<Renderer>().enabled = false;
		chargeDone = false;
		begincharge = false;

	}
	
	void Update () {
		// The end nearest the base; it stays fixed while charging and shrinking, because the
		// centre moves by half of each length change.
		BottomPosition = new Vector3 (myTr.position.x, myTr.position.y, myTr.position.z - myTr.localScale.z/2);
		if (transform.localScale.z < 0.01f) {
					GetComponent<Renderer>().enabled = false;
				} else {
						GetComponent<Renderer>().enabled = true;
				} 
		// GetComponent runs every frame, and mybase must carry a LightHouse.
		if (mybase.GetComponent<LightHouse>().TopPosition.z > BottomPosition.z) {
						Housecharging ();
				} else {
						Housedecreasing ();
				}
		}
	
	private void Housecharging() {

		// Growth stops at the size recorded in Awake, so a stair can reach that size and slightly
		// overshoot it, but it never keeps extending.
		if (transform.localScale.z < originalscale.z) {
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
