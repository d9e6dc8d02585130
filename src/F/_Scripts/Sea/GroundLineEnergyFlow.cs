/*
 * Calls EmitEnergyFlow.Emit for the top and bottom child markers on a repeating timer of 1.5
 * seconds, jittered by 10 percent so each interval falls between 1.35 and 1.65 seconds.
 */
using UnityEngine;

public class GroundLineEnergyFlow : MonoBehaviour {

	Transform topTr;
	Transform bottomTr;
	Transform myTr;

	float energyFlowTimer;
	float energyFlowTime = 1.5f;

	// Use this for initialization
	void Start () {
		myTr = transform;
		topTr = myTr.Find ("top");
		bottomTr = myTr.Find ("bottom");
	}
	
	// Update is called once per frame
	void Update () {

		// The timer starts at zero, so the first emission happens on the first frame.
		if (energyFlowTimer <= 0f) {
				
						energyFlowTimer = energyFlowTime * Random.Range(0.9f, 1.1f);
						EmitEnergyFlow.Emit (myTr, topTr, 0f, 3, 1f, 1f);
						EmitEnergyFlow.Emit (myTr, bottomTr, 0f, 1, 1f, 1f);
				}

		energyFlowTimer -= Time.deltaTime;
	}
}
