using UnityEngine;

public class HitSparkSelfDestroy : MonoBehaviour {
	float lifeTime = 5;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Counts down in scaled time, so the 5-second life stretches while time is slowed.
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0) {
			Destroy(gameObject);
		}
	}
}
