/*
 * Once at start, sets the particle material tint to mid grey at 0.1 alpha.
 */
using UnityEngine;

public class WhiteCloudTransparancy : MonoBehaviour {

	void Start () {
		transform.GetComponent<ParticleSystem> ().GetComponent<Renderer> ().material.SetColor("_TintColor", new Color (0.5f, 0.5f, 0.5f, 0.1f));
	}

	void Update () {
	
	}
}
