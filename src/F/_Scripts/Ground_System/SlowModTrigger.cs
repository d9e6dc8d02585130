/*
 * Applies its acMod and upSpMod through SlowModManager on each frame in which both characters are
 * inside its rectangle. The rectangle's size comes from the object's x and z scale. Values of 1
 * are skipped because 1 is already the manager's default.
 */
using UnityEngine;

public class SlowModTrigger : MonoBehaviour {

	Transform aTr;
	Transform bTr;
	float width;
	float height;
	Transform myTr;

	//for Gizmos
	Color gizmosColor = Color.red;

	public float acMod = 1f;
	public float upSpMod = 1f;

	void Start () {
		myTr = transform;
		aTr = Utility.GetATr ();
		bTr = Utility.GetBTr ();
		width = myTr.localScale.x;
		height = myTr.localScale.z;
	}
	
	void Update () {
		if (Utility.WithinRect (aTr,myTr,width,height) && Utility.WithinRect (bTr,myTr,width,height)) {
			if (acMod != 1f){
				SlowModManager.SetAcMod(acMod);
			}
			if (upSpMod != 1f){
				SlowModManager.SetUpSpMod(upSpMod);
			}
		}
	}

	void OnDrawGizmos(){
		// In the editor Start may not have run yet, so the first gizmo call only caches the
		// transform and drawing begins on later calls.
		if (myTr == null){
			myTr = transform;
		}else{
			Gizmos.color = gizmosColor;
			Gizmos.DrawWireCube(myTr.position, new Vector3(myTr.localScale.x, 0, myTr.localScale.z));
		}
	}
}
