/*
 * While start is set, moves the object backward along z at a speed that ramps up toward 50, raises
 * emission on its own and its "Smoke" child's particle systems with that speed, and fades the
 * parent sprite's _AlphaPivot and then _AlphaWidth to zero. It then stops emission and destroys
 * itself once both systems have no live particles.
 */
using UnityEngine;

public class AvalancheTest : MonoBehaviour {
	
	float sp;
	public float dist = 700f;
	
	float alphaPivot = 1f;
	float alphaWidth = 0.1f;
	
	Material pillarMat;
	ParticleSystem myPar;
	ParticleSystem myChildPar;
	
	float particleSpRatio = 0.25f;
	
	bool start;
	bool finished;
	
	void Start () {
		pillarMat = transform.parent.GetComponent <SpriteRenderer>().material;
		myPar = GetComponent <ParticleSystem>();
		myChildPar = transform.Find ("Smoke").GetComponent <ParticleSystem>();
		
		myPar.enableEmission = false;
		myChildPar.enableEmission = false;
	}
	
	void Update () {
		if (start) {
			transform.Translate (- Vector3.forward * sp * Time.deltaTime);
			
			// Emission grows linearly with speed: at sp 40 it is 0.25 * 40 + 25 = 35.
			myPar.emissionRate = particleSpRatio * sp + 25f;
			myChildPar.emissionRate = particleSpRatio * sp + 25f;
			
			if (sp < 50f) {
				sp += 10f * Time.deltaTime;
			}
			
			// The fade rate is tied to speed over dist, so a larger dist stretches the fade.
			Utility.Approach (ref alphaPivot, 0f, sp/dist);
			
			// Width only starts shrinking once the pivot drops below 0.1, and at ten times the
			// pivot rate.
			if (alphaPivot < 0.1f) {
				Utility.Approach (ref alphaWidth, 0f, 10f * sp/dist);
			}
			
			if (alphaPivot <= 0f && alphaWidth <= 0f) {
				start = false;
				myPar.enableEmission = false;
				myChildPar.enableEmission = false;
				finished = true;
			}
		}
		
		if (finished && myPar.particleCount == 0 && myChildPar.particleCount == 0) {
			Destroy (gameObject);
		}
		
		pillarMat.SetFloat ("_AlphaPivot", alphaPivot);
		pillarMat.SetFloat ("_AlphaWidth", alphaWidth);
	}
}
