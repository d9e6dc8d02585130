/*
 * Cycles a rising-wind particle effect near player B. It waits 15 to 25 seconds, jumps to a random
 * spot within 40 units of player B on x and 50 units below on z, emits for AppearTime seconds,
 * then waits again.
 */
using UnityEngine;

public class RisingWind : MonoBehaviour {
	
	public float RisingWindSpeedMax = 15;
	float RisingWindSpeed;
	public float RisingwindRange = 25;
	public float AppearTime = 10;
	float AppearTimer;
	float WaitAppeartime;

	readonly int playerA = 0;
	readonly int playerB = 1;
	Transform[] playerTr = new Transform[2];

	bool startEmit;
	
	// Use this for initialization
	void Start () {
        RisingWindSpeed = 0;
        this.playerTr[playerA] = Utility.GetATr();
        this.playerTr[playerB] = Utility.GetBTr();
        AppearTimer = AppearTime;
		WaitAppeartime = Random.Range(15f, 25f);
		GetComponent<ParticleSystem>().enableEmission = false;
	}
	
	// Update is called once per frame
	void Update () {
		Debug.Log(WaitAppeartime +" "+ AppearTimer);
		// The wait counts down only while not emitting. When it reaches zero, a new wait is rolled
		// at the moment emission starts, and the countdown resumes after emission ends.
		if(WaitAppeartime > 0 && !startEmit){
			WaitAppeartime -= Time.deltaTime;
		}
		else if(WaitAppeartime <= 0){
			startEmit = true;
			WaitAppeartime = Random.Range(15f, 25f);
			transform.position = new Vector3(playerTr[playerB].position.x + Random.Range(-40f, 40f), 0, playerTr[playerB].position.z - 50);
		}
		
		if(startEmit){
			GetComponent<ParticleSystem>().enableEmission = true;
			// On expiry AppearTimer is restored to AppearTime, ready for the next cycle.
			if(AppearTimer > 0){
				AppearTimer -= Time.deltaTime;
			}
			else{
				startEmit = false;
				AppearTimer = AppearTime;
			}
		}
		else{
			GetComponent<ParticleSystem>().enableEmission = false;
		}
	}
}
