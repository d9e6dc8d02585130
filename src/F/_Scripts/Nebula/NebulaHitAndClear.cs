/*
 * A nebula cloud that reacts when a collider on layer 8 or 9 enters it. It registers a hit on
 * character 0 or 1, stops all four particle systems, flashes the camera and plays a sound. After
 * that, Update lowers the tint alpha of the clouds each frame and destroys the object once alpha
 * drops below zero.
 */
using UnityEngine;

public class NebulaHitAndClear : MonoBehaviour {
	float alpha = 1f;
	/// <summary>
	/// At 0.015 per second, fading from 1 to below 0 takes about 67 seconds.
	/// </summary>
	float alphaReduceSpeed = 0.015f;
	public bool canClear = true;
	bool isClear;

	Transform myTr;
	ParticleSystem myPar;
	ParticleSystem purplePar;

	ParticleSystem redPar;
	ParticleSystem texturePar;
	public Transform blueTr;
	NewSoundManager mySoundScrpit;

	// Use this for initialization
	void Start () {
		myTr = transform;
		myPar = GetComponent<ParticleSystem> ();
		purplePar = myTr.Find ("Cloud_Purple_huge").GetComponent<ParticleSystem> ();
		redPar = myTr.Find ("Cloud_Red_huge").GetComponent<ParticleSystem> ();
		texturePar = myTr.Find ("Cloud_Red_Texture").GetComponent<ParticleSystem> ();
		mySoundScrpit = GameObject.Find ("SoundManager").GetComponent<NewSoundManager> ();
		if (mySoundScrpit == null) {
			Debug.LogWarning ("Character Manager cannot find SoundManager");
				}

		}
	
	// Update is called once per frame
	void Update () {
		if (isClear) {
			alpha -= alphaReduceSpeed * Time.deltaTime;
			SetAlpha (ref myPar);
			SetAlpha (ref purplePar);
			SetAlpha (ref redPar);
			SetAlpha (ref texturePar);
			if (alpha < 0f){
				Destroy (gameObject);
			}
						}
		}

	void SetAlpha (ref ParticleSystem par){
		// Reads the current _TintColor so that only its alpha changes and the cloud keeps its hue.
		Color matColor = par.GetComponent<Renderer> ().material.GetColor ("_TintColor");
		par.GetComponent<Renderer> ().material.SetColor ("_TintColor", new Color (matColor.r, matColor.g, matColor.b, alpha));
	}

	void OnTriggerEnter(Collider col){
		// isClear makes the hit register only once, and canClear lets a scene keep the cloud from
		// reacting at all.
		if (! isClear && canClear){
			if (col.gameObject.layer == 8){
				CharacterManager.HitStart(0);
				Clear ();
			}
			if (col.gameObject.layer == 9){
				CharacterManager.HitStart(1);
				Clear ();
			}
		}
	}

	/// <summary>
	/// Setting isClear first blocks repeat triggers while the fade in Update runs.
	/// </summary>
	void Clear(){
		isClear = true;
		myPar.enableEmission = false;
		purplePar.enableEmission = false;
		redPar.enableEmission = false;
		texturePar.enableEmission = false;
		CameraFlash.instance.Flash();
		mySoundScrpit.PlayLv5Sounds (1);
	}
	
}
