/*
 * A collectible light that bobs in z until the object named Char2 comes within 6 units. It then
 * adds 1 to the static smalllight count, which DragControl turns into its fade value, and rises
 * away with its particles and sound on.
 */
using UnityEngine;

public class NewCollect : MonoBehaviour {
	
	private const float SPEED = 12.0f;

	private GameObject myPlayer;
	private bool rising;
	private float TempX;
	private float TempZ;
	private Vector3 direction;
	private Vector3 prevDirect;
	private Vector3 originPos;
	private float A = 0.3f;
	private float w = 3;
	private float riseSpeedMax  = 6;
	private float upAc = 0.1f;
	private float Risespeed;
	private float collectDistance = 6f;
	private float increment;
	private float risingClock;
	private Transform myTr;
	public static float smalllight = 5;
	// Use this for initialization
	void Start () {
		myPlayer = GameObject.Find("Char2");
		GetComponent<ParticleSystem>().enableEmission = false;
		TempX = transform.position.x;
		TempZ = transform.position.z;
		direction = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(0f, 1f));
		originPos = transform.position;
		GetComponent<AudioSource>().enabled = false;
		myTr = transform;
		// Each copy's bob frequency is scaled by 1 to 1.2, so neighbouring lights move out of
		// step.
		w *= Random.Range(1f, 1.2f);
	}
	
	// Update is called once per frame
	void Update () {
		if(!rising)
		{
			myTr.position = new Vector3(myTr.position.x, myTr.position.y, originPos.z + A * Mathf.Sin(w*Time.time));
			
			if(Vector3.Distance(transform.position, myPlayer.transform.position) < collectDistance)
			{
				// rising is never cleared, so each light adds to smalllight only once.
				rising = true;
				smalllight+=1;
			}
		}
		
		if(rising)
		{
			GetComponent<ParticleSystem>().enableEmission = true;

			GetComponent<AudioSource>().enabled = true;
			// Risespeed grows by 0.1 per second up to about 6, but it is applied per frame without
			// deltaTime scaling.
			if(Risespeed < riseSpeedMax)
				Risespeed += upAc*Time.deltaTime;
			transform.position += new Vector3(0, 0, Risespeed);
		}
	}
}
