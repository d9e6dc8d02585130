/*
 * Loops a background meteor, whose speed grows by a third of deltaTime every frame while it drifts
 * sideways by direction times that speed. Past z -50 it returns to a random x from -30 to 29 and z
 * from 10 to 19. It then waits up to a second before falling again.
 */
using UnityEngine;

public class MenuMeteor : MonoBehaviour {

	
	private float Acspeed;
	float timer;
	bool startfall;
	float direction;
	bool startTimer;
	// Use this for initialization
	void Start () {
		startfall = true;
		startTimer = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(startTimer)
		{
			timer -= Time.deltaTime;
			if(timer <= 0)
				startfall = true;
		}

		if(startfall)
		{
			Acspeed += Time.deltaTime/3; 
			transform.position += new Vector3(-Acspeed*direction,0, - Acspeed);
		}

		if(transform.position.z < -50)
		{
			transform.position = new Vector3(Random.Range(-30,30),
			                                 transform.position.y,
			                                 Random.Range(10,20));
			Acspeed = 0;
			direction = Random.Range(-1f,1f);
			startfall = false;
			startTimer = true;
			timer = Random.Range(0f,1f);
		}

	}
}
