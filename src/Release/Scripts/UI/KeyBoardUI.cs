/*
 * Shows a keyboard arrow sprite near a player whose alpha depends on how low and how close
 * horizontally the player is, and follows the player's x until they land inside the show zone.
 */
using UnityEngine;

public class KeyBoardUI : MonoBehaviour {
	
	Transform myTr;
	
	public Transform playerTr;
	
	SpriteRenderer myRdr;
	float alpha;
	
	bool landed;
	
	public bool isP2;
	
	float showHeight = 2f;
	float turnOffHeight = 20f;
	float showWidth = 30f;
	
	bool showHint = true;
	
	void Start () {
		myTr = transform;
		
		if (isP2) {
			// Player 2's arrow is deactivated unless two-player mode is forced; the rest of Start
			// still runs, so its references are still set.
			if (GameObject.Find("GameController").GetComponent<CharacterManager>().forcedTwoPlayerMod == false) {
				this.gameObject.SetActive(false);
			}
			playerTr = Utility.GetBTr();
		} else {
			playerTr = Utility.GetATr();
		}
		// Needs a child named KeyboardArrow that has a SpriteRenderer.
		myRdr = myTr.Find("KeyboardArrow").GetComponent<SpriteRenderer>();
	}
	
	void Update () {
		float widthDif = Mathf.Abs(myTr.position.x - playerTr.position.x);
		if (playerTr.position.z <= showHeight && widthDif <= showWidth && showHint == true) {
			// Height factor times width factor; for example, z = 1 and a 15-unit x gap give 0.5 ×
			// 0.5 = 0.25.
			alpha = (showHeight - playerTr.position.z) / showHeight * (showWidth - widthDif) / (showWidth);
			// Once landed, the arrow stops following the player's x and stays where the player
			// came down, until the player rises above showHeight.
			landed = true;
		} else {
			alpha = 0;
		}
		
		if (landed == false) {
			myTr.position =  new Vector3(playerTr.position.x, myTr.position.y, myTr.position.z);
		}
		
		if (playerTr.position.z > showHeight) {
			landed = false;
		}
		
		// Forces the colour to white, so only alpha varies.
		myRdr.color = new Color(1,1,1,alpha);
	}
}
