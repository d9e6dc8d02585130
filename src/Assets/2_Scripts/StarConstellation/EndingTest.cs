/*
 * Moves two transforms forward at 5 units per second and sways them sideways along a sine of time.
 * Every 0.1 seconds it calls EmitEnergyFlow.Emit between them.
 */
using UnityEngine;

public class EndingTest : MonoBehaviour {
	public Transform aTr;
	public Transform bTr;

	float timer = 0.1f;
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
		if(timer < 0){
			EmitEnergyFlow.Emit(aTr, bTr, 35, 1, 1, 1);
			timer = 0.1f;
		}
		else{
			timer -= Time.deltaTime;
		}

		aTr.position += Vector3.forward * 5 * Time.deltaTime;
		bTr.position += Vector3.forward * 5 * Time.deltaTime;

		aTr.position += Vector3.right * 5 * Mathf.Sin (Time.time) * Time.deltaTime;
		bTr.position += Vector3.right * 5 * Mathf.Sin (Time.time) * Time.deltaTime;
	}
}
