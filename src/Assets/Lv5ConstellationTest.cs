/*
 * Brightens a star sprite while either player is within 6 units and the end state is NONE.
 * Touching it once permanently marks it activated for Lv5ShowSprite.
 */
using UnityEngine;

public class Lv5ConstellationTest : MonoBehaviour {

	readonly int player1 = 0, player2 = 1;

	public Transform[] playerTr = new Transform[2];

	Transform myTr;

	public bool Lv5TestStarActivated;

	float chargeRange = 6;

	public float brightness;
	public float startBrightness = 0.3f;

	// Use this for initialization
	void Start () {
		myTr = transform;
		brightness = startBrightness;
	}
	
	// Update is called once per frame
	void Update () {
		GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, brightness);
		
		if((Vector3.Distance(playerTr[player1].position, myTr.position) < chargeRange) || (Vector3.Distance(playerTr[player2].position, myTr.position) < chargeRange)){
			if(CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.NONE){
				Recharging();
			}
		}
	}

	void Recharging(){
		// Set on the first qualifying frame and never cleared in this class.
		Lv5TestStarActivated = true;
		if (brightness <= 1.0f) {
			// Starting from 0.3, full brightness takes about 0.7 seconds of contact.
			brightness += Time.deltaTime;
		}
	}

}
