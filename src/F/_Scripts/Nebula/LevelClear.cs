/*
 * Unlocks gates once. On the first frame this object lies beyond the z of any still-locked gate,
 * every such gate is unlocked, and later frames skip the check.
 */
using UnityEngine;

public class LevelClear : MonoBehaviour {
	bool usedUp;

	public Transform[] gates;
	LevelGating[] levelScripts;
	int i;
	Transform myTr;
	// Use this for initialization
	void Start () {
		myTr = transform;


	}
	
	// Update is called once per frame
	void Update () {

		if (! usedUp) {
			foreach(Transform gate in gates){
				LevelGating gateScript = gate.GetComponent<LevelGating>();
				if (myTr.position.z > gate.position.z && gateScript.levelUnlocked == false){
					gateScript.levelUnlocked = true;
					usedUp = true;
				}
			}

		}

	}
}
