/*
 * Fades this halo sprite toward an opacity chosen from the state of the parent Lights component: 0
 * for NONE, 0.3 for DARK and 1 for FULL.
 */
using UnityEngine;

public class DarkLightHalo : MonoBehaviour {

	Transform myTr;
	Lights lightScript;

	float alpha;
	float alphaSet;

	SpriteRenderer myRdr;
	// Use this for initialization
	void Start () {
		myTr = transform;
		myTr.localScale = Vector3.one;
		lightScript = myTr.parent.GetComponent<Lights> ();
		myRdr = GetComponent<SpriteRenderer> ();
	}
	
	// Update is called once per frame
	void Update () {
		switch (lightScript.myState) {
			case Lights.STATE.NONE :
				alphaSet = 0f;
				break;
			case Lights.STATE.DARK :
				alphaSet = 0.3f;
				break;
			case Lights.STATE.FULL :
				alphaSet = 1f;
				break;
				}
		// alpha persists across frames and is passed by reference along with the target, so
		// Approach updates it in place before SetAlpha applies it.
		Utility.Approach (ref alpha, alphaSet, 0.1f);
		Utility.SetAlpha (ref myRdr, alpha);
	
	}
}
