/*
 * Enables the end hint's HintCollect once character B passes this object's z, and destroys the end
 * hint once the character's end state becomes FALL; each action happens once.
 */
using UnityEngine;

public class EndHInt : MonoBehaviour {

	public Transform endHint;
	public Transform bTr;
	
	bool isUsed;
	bool endHintDestroyed;
	Transform myTr;
	
	void Start () {
		myTr = transform;
	}
	
	void Update () {
		if (isUsed == false) {
			if (bTr.position.z > myTr.position.z) {
				isUsed = true;
				
				endHint.GetComponent<HintCollect>().enabled = true;
			}
		}
		
		if (endHintDestroyed == false) {
			if (CharControl_upanddown2.myEndState == CharControl_upanddown2.EndState.FALL) {
				endHintDestroyed = true;
				Destroy(endHint.gameObject);
			}
		}
	}
}
