/*
 * While the gate is locked, this tracks whether character b has passed the gate's Bottom marker
 * and sets the shared CharacterManager.isInMyst flag to match. isInThisMyst records that this gate
 * set the flag, so the gate clears only a flag it set itself and does not undo one set by another
 * gate.
 */
using UnityEngine;

public class BlackGating : MonoBehaviour {
	public Transform aTr;
	public Transform bTr;

	float alpha = 1f;
	float alphaReduceSpeed = 0.5f;
	
	Transform myTr;
	Transform topTr;
	Transform bottomTr;
	
	public bool isUnlocked;
	
	SpriteRenderer[] blackRdr;

	bool isInThisMyst;

	// Use this for initialization
	void Start () {
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		myTr = transform;
		bottomTr = myTr.Find ("Bottom");
		blackRdr = myTr.Find ("BlackMask").GetComponentsInChildren<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (isUnlocked == false) {
						if (bTr.position.z > bottomTr.position.z) {
								if (!CharacterManager.isInMyst) {			
										isInThisMyst = true;
										CharacterManager.isInMyst = true;
								}
						} else {
								if (isInThisMyst) {
										isInThisMyst = false;
										CharacterManager.isInMyst = false;	
								}
						}
				} else {
			// Once unlocked, the gate releases the flag it holds even if b is still past the
			// marker.
			if (isInThisMyst) {
				isInThisMyst = false;
				CharacterManager.isInMyst = false;	
			}
		}
	}
	
}
