/*
 * Keeps child sprites invisible and child particles off until either transform from Utility.GetATr
 * or Utility.GetBTr comes within LightRange in 2D, outside stage PRE. From then on every sprite
 * fades toward opaque at one alpha unit per second and all particle emission is switched on.
 */
using UnityEngine;

public class LightUpIsland : MonoBehaviour {
	private readonly int a = 0;
	private readonly int b = 1;

	SpriteRenderer[] myrenders;
	ParticleSystem[] myParticles;
	float LightRange=12f;
	
	bool beginlightup;
	float originalAlpha;
	
	Transform myTr;
	Transform[] playerTr = new Transform[2];
	
	void Awake () {
		// GetComponentsInChildren includes this object's own components as well as its children's.
		myParticles = GetComponentsInChildren <ParticleSystem>();
		foreach (ParticleSystem p in myParticles) {
			p.enableEmission = false;
		}
		
		myrenders = GetComponentsInChildren <SpriteRenderer>();
		foreach (SpriteRenderer r in myrenders) {
			// This object's own sprite starts half-visible at 0.6 alpha while the others start at
			// 0.
			if (r != GetComponent <SpriteRenderer>()) {
				r.color = new Color (r.color.r, r.color.g, r.color.b, 0f);
			}
			else {
				r.color = new Color (r.color.r, r.color.g, r.color.b, 0.6f);
			}
		}
		
		myTr = transform;
	}
	
	// Use this for initialization
	void Start () {
		beginlightup = false;
		playerTr [a] = Utility.GetATr ();
		playerTr [b] = Utility.GetBTr ();
	}
	
	// Update is called once per frame
	void Update () {
		// beginlightup is never cleared, so lighting up is permanent.
		if (!beginlightup) {
			if ((Utility.Distance2D (playerTr [a].position, myTr.position) < LightRange || 
			    Utility.Distance2D (playerTr [b].position, myTr.position) < LightRange)
			    && CharacterManager.gameStage != CharacterManager.STAGE.PRE) {
				beginlightup = true;
			}
		}
		
		if (beginlightup) {
			foreach  (SpriteRenderer sR in myrenders) {
				// The check only stops further additions, so the last frame can leave alpha
				// slightly above 1, e.g. 0.99 + 0.016.
				if (sR.color.a < 1f) {
					sR.color += new Color (0f, 0f, 0f, Time.deltaTime);
				}
			}
			
			// Emission is re-enabled every frame while lit, not just once.
			foreach (ParticleSystem p in myParticles) {
				p.enableEmission = true;
			}
		}
	}
}
