using UnityEngine;

public class Shine : MonoBehaviour {

	float ShineClock;
	float between;
	// Use this for initialization
	void Start () {
		ShineClock = Time.time;
		between = Random.Range(2f,5f);
	
	}
	
	// Update is called once per frame
	void Update () {
		// Waits a random 2 to 5 s, drawn once in Start, then grows 0.002 per frame to 0.05. It
		// then resets to 0.02 and waits again.
		if ((Time.time - ShineClock) > between)
		{
			if (transform.localScale.x < 0.05f)
				transform.localScale += new Vector3(0.002f, 0.002f, 0.002f);
			else
			{
				transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
				ShineClock = Time.time;	
			}
		}	
	}
}
