/*
 * Waits until the parent's Level3SublevelManager reports SublevelActivated, then calls
 * EmitEnergyFlow.Emit toward each of nextBuildings once per second, count times in total.
 */
using UnityEngine;
using System.Collections;

public class TestArchitectureBeam : MonoBehaviour {
	Level3SublevelManager buildingScript;
	Transform myTr;
	public Transform[] nextBuildings;
	
	int count = 5;
	
	// Use this for initialization
	void Start () {
		myTr = transform;
		buildingScript = myTr.parent.GetComponent <Level3SublevelManager>();
		StartCoroutine (ShootBeam ());
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator ShootBeam () {
		// Polls once per frame until the sublevel is activated.
		while (!buildingScript.SublevelActivated) {
			yield return null;
		}
		
		while (count > 0) {
			// A null array skips emitting, but count still falls and the coroutine still ends.
			if (nextBuildings != null) {
				foreach (Transform t in nextBuildings) {
					EmitEnergyFlow.Emit	(myTr, t, 135f, 15, 1f, 1f);
				}
			}
			count --;
			yield return new WaitForSeconds (1f);
		}
	}
}
