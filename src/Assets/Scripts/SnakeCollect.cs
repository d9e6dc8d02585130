/*
 * When charTr comes within collectingRange, speeds up and increases this object's particle
 * emission and adds one second to charTr's particle start lifetime. It then fades the "Cube"
 * child's tint alpha from 0.5 to 0 over deadTime seconds, and finally stops emission and hides the
 * cube.
 */
using UnityEngine;

public class SnakeCollect : MonoBehaviour {
	public Transform charTr;

	Transform myTr;
	bool isCollected;
	float collectingRange = 6f;

	float alpha = 0.5f;
	float deadTime = 1f;
	bool dead;
	// Use this for initialization
	void Start () {
		myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isCollected && Vector3.Distance (charTr.position, myTr.position) < collectingRange) {
			isCollected = true;

			ParticleSystem myPar = myTr.GetComponent<ParticleSystem> ();
			myPar.startSpeed = 20f;
			myPar.emissionRate = 30f;

			charTr.GetComponent <ParticleSystem> ().startLifetime ++;
		} else if (isCollected && alpha > 0f) {
			// Losing 0.5 / deadTime per second empties the starting 0.5 in exactly deadTime
			// seconds.
			alpha -= 0.5f / deadTime * Time.deltaTime;
			myTr.Find ("Cube").GetComponent <Renderer> ().material.SetColor ("_TintColor", new Color (0.5f, 0.5f, 0.5f, alpha));
		}

		// dead makes DisableEmission run only once.
		if (alpha <= 0f && !dead) {
			dead = true;
			DisableEmission ();
		}
	}

	void DisableEmission () {
		ParticleSystem myPar = myTr.GetComponent<ParticleSystem> ();
		myPar.enableEmission = false;
		
		myTr.Find ("Cube").GetComponent <Renderer> ().enabled = false;
	}
}
