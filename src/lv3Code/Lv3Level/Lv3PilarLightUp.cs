/*
 * Hides the pillar at Start by stopping child particle emission and zeroing child sprite alpha.
 * Once the level is finished and the camera passes the Bottom child in z, it restarts emission,
 * activates the ShootingLight, moves itself under the Level_4_Speeding object and fades the
 * sprites in.
 */
using UnityEngine;

public class Lv3PilarLightUp : MonoBehaviour {
	
	private ParticleSystem[] pars;
	private SpriteRenderer[] rdrs;
	private Transform myTr, bottomTr, camTr;
	private ShootingLight shootingScript;
	private bool active = false;
	
	private float alpha;
	private float alphaSp = .5f;
	
	// Use this for initialization
	void Start () {
		//get
		myTr = transform;
		bottomTr = myTr.Find("Bottom");
		camTr = Camera.main.transform;
		pars = GetComponentsInChildren<ParticleSystem>();
		rdrs = GetComponentsInChildren<SpriteRenderer>();
		shootingScript = GetComponentInChildren<ShootingLight>();
		
		//set alpha
		foreach(ParticleSystem p in pars){
			p.enableEmission = false;
		}
		foreach(SpriteRenderer r in rdrs){
			Color newCol = r.color;
			newCol.a = alpha;
			r.color = newCol;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//first logic
		if (camTr.position.z > bottomTr.position.z &&
			Level3Finished.isFinished &&
			!active) {
				active = true;
				foreach(ParticleSystem p in pars){
					p.enableEmission = true;
				}
				
				shootingScript.active = true;
				myTr.parent = GameObject.Find("Level_4_Speeding").transform;
				
			}
		
		
		//second logic
		if (active && alpha < 1) {
			// At 0.5 per second the sprites reach full alpha in 2 seconds.
			Utility.Approach(ref alpha, 1f, alphaSp);
			foreach(SpriteRenderer r in rdrs){
			Color newCol = r.color;
			newCol.a = alpha;
			r.color = newCol;
		}
		}
		
	}
}
