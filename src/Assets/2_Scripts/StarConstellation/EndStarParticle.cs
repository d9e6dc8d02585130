/*
 * Turns on particle emission 15 seconds after the end state becomes LIGHTENED, counting only while
 * it stays LIGHTENED.
 */
using UnityEngine;

public class EndStarParticle : MonoBehaviour {
	bool isActivated;
	float delay = 15;
	void Start () {
	
	}

	void Update () {
		if(!isActivated && CharacterManager.endState == CharacterManager.EndState.LIGHTENED){
			if(delay > 0)
				delay -= Time.deltaTime;
			else{
				isActivated = true;
				GetComponent<ParticleSystem>().enableEmission = true;
			}
		}
	}
}
