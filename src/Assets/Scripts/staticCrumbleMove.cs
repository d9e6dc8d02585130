/*
 * Moves the object forward at a randomised speed, requests a slow fade of its sprite and destroys
 * it once its lifetime runs out.
 */
using UnityEngine;

public class staticCrumbleMove : MonoBehaviour {
	
	Transform myTr;
	
	float speed = 15;
	
	float lifeTime = 1;

	float fadeSpeed = 0.3f;
	
	void Start () {
		speed *= Random.Range(0.5f,1.5f);
		
		lifeTime = Random.Range(0.9f,1.1f);

		myTr = transform;
		
		myTr.GetComponentInChildren<RandomSprite>().Fade(fadeSpeed);
		// 1/0.3 adds about 3.3 seconds, for a total lifetime of roughly 4.2 to 4.4 seconds.
		lifeTime += 1/fadeSpeed;

	}
	
	// Update is called once per frame
	void Update () {
		
		myTr.Translate(Vector3.forward * speed  * Time.deltaTime);
		
		if (lifeTime > 0){
			lifeTime-=Time.deltaTime;
		}
		
		else {
			Destroy(gameObject);
		}	
	}
}
