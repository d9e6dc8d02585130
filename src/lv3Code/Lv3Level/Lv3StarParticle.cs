/*
 * Turns on this particle system's emission once stage III begins, then disables itself.
 */
using UnityEngine;

public class Lv3StarParticle : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
		if (CharacterManager.gameStage == CharacterManager.STAGE.III) {
			GetComponent<ParticleSystem>().enableEmission = true;
			enabled = false;
		}
	}
}
