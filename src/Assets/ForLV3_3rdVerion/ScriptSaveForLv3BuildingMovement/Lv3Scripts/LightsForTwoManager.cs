using UnityEngine;

/// <summary>
/// Lights this object once both linked lights are FULL in the same frame.
/// </summary>
public class LightsForTwoManager : MonoBehaviour {

	private Lights myScript, aLightScript, bLightScript;
	
	public Transform aLightTr, bLightTr;

	private bool isActivated;
	public bool isConjugated;
	
	void Start () {
		//get script
		myScript = GetComponent<Lights>();
		aLightScript = aLightTr.GetComponent<Lights>();
		bLightScript = bLightTr.GetComponent<Lights>();
	}
	
	// Update is called once per frame
	void Update () {
		// Latches: once activated, nothing here runs again.
		if (!isActivated) {
			//check if they are lighted both
			if (aLightScript.myState == Lights.STATE.FULL && bLightScript.myState == Lights.STATE.FULL) {
				isActivated = true;
				myScript.ToFull();
				// A conjugated pair stays lit for good: auto fading is turned off before both are
				// forced FULL.
				if (isConjugated) {
					aLightScript.autoFading = false;
					bLightScript.autoFading = false;
					aLightScript.ToFull();
					bLightScript.ToFull();
				}
			} else if (isConjugated) {
				//check if is no longer close to.
				if (aLightScript.myState == Lights.STATE.FULL && !aLightScript.AisClose()) {
					aLightScript.myState = Lights.STATE.DARK;
				}
				if (bLightScript.myState == Lights.STATE.FULL && !bLightScript.BisClose()) {
					bLightScript.myState = Lights.STATE.DARK;
				}
			}
		}
	}
}
