/*
 * Destroys this object, or its parent when destroyParent is set, once start lifetime plus duration
 * has elapsed and no particles remain.
 */
using UnityEngine;

public class ParticleSelfDestory : MonoBehaviour {

	float lifeTime;
	 
	public bool destroyParent;

	void Start () {
		lifeTime = GetComponent<ParticleSystem> ().startLifetime + GetComponent<ParticleSystem> ().duration;
	}
	
	// Update is called once per frame
	void Update () {
		lifeTime -= Time.deltaTime;
		if (GetComponent<ParticleSystem> ().particleCount == 0 && lifeTime <= 0) {
			if(destroyParent){
				Destroy(transform.parent.gameObject);
			}else{
				Destroy (gameObject);
			}
		}
	}
}
