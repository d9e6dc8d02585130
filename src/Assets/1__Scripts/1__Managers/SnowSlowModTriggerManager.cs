/*
 * Each frame, every child SlowModTrigger whose far z edge (centre plus half its z scale) has been
 * passed by both players gets its upSpMod set back to 1. The whole object destroys itself once
 * SnowLevelManager.SnowBlizzardFinished is true.
 */
using UnityEngine;

public class SnowSlowModTriggerManager : MonoBehaviour {

	SlowModTrigger[] childrenScripts;
	// Use this for initialization
	void Start () {
		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();
		// The children are collected once here. SlowModTriggers added later are not seen by
		// Update.
		childrenScripts = GetComponentsInChildren<SlowModTrigger>();
	}
	
	// Update is called once per frame
	Transform aTr, bTr;
	void Update () {
		foreach (SlowModTrigger childScript in childrenScripts) {
			if (aTr.position.z > childScript.transform.position.z + childScript.transform.localScale.z/2)
				if (bTr.position.z > childScript.transform.position.z + childScript.transform.localScale.z / 2)
					childScript.upSpMod = 1;

		}
		if (SnowLevelManager.SnowBlizzardFinished)
			Destroy(gameObject);
	}
}
