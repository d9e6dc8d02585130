/*
 * Drives a pooled meteor through a small state machine. It waits in NONE until the camera climbs
 * within triggerheight of its start and the game stage is VI or END, then falls along a slightly
 * randomised heading at a randomised speed. Moving comes from StarMovement; SpeedManger is
 * overridden so a falling meteor keeps its fixed falling speed. Once it drops far enough below the
 * camera it is either placed back above the camera for another fall, or destroyed or disabled.
 * Trigger contact with either character layer plays sounds, shakes the camera, starts a character
 * hit or breaks the meteor, and HitEffect spawns pooled crumbles that fall once without
 * respawning.
 */
using UnityEngine;

public class MeteorMovement : StarMovement {
	public enum STATE {NONE, FALLING,RISING};
	/// <summary>
	/// Half-width of the respawn x band, widened further by the camera's y position in Respawn.
	/// </summary>
	public const float xPosRandomRange = 40.0f;
	
	public STATE myState = STATE.NONE;
	private float triggerheight = 200;
	float startHeight;
	private float fallOutHeight = 200;
	private float fallingSpeed;
	public float fallingSpeedSet = 10;
	/// <summary>
	/// Falling speed is fallingSpeedSet times a random factor in [0.75, 1.25]; with the default 10
	/// that gives 7.5 to 12.5.
	/// </summary>
	private float fallingSpeedSetRandomMod = .25f;
	
	public float fallingDirectionOffSet = 0;
	public float fallingDirectionRandomRange = .2f;
	
	public Transform crumbleTr;
	public bool autoRespawn = true;
	/// <summary>
	/// Crumbles also get a random y component in their fall heading; whole meteors keep y at zero.
	/// </summary>
	public bool isCrumble = false;
	bool hasHitOnce = false;
	private NewSoundManager mySoundScrpit;
	
	private RandomSprite spriteRadmomizerScript;
	
	public bool isLargeMeteor = false;
	public Transform destroyDustParTr;
	public Transform breakdownShredTr;
	
	float deathRange = 200;
	
	Vector3 hitPos;
	
	bool destroyable = true;
	
	bool broken = false;
	
	const int aLayer = 8;
	const int bLayer = 9;
	const int a = 0;
	const int b = 1;
	
	int dustPoolSize = 15;
	float crumbleOriginOffSetRange = 3;
	// Use this for initialization
	
	public override void Start () {
		base.Start();
		startHeight = myTr.position.z;
		// The meteor's own y is subtracted from triggerheight, so y 20 leaves 180 and the camera
		// must come within 180 units below startHeight before the fall starts.
		triggerheight -= myTr.position.y;
		
		mySoundScrpit = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
		
		spriteRadmomizerScript = myTr.GetComponentInChildren<RandomSprite>();
		if (destroyDustParTr != null){
			PoolManager.instance.CreatePool(destroyDustParTr, dustPoolSize);
		}
		
		if (breakdownShredTr != null){
			PoolManager.instance.CreatePool(breakdownShredTr, dustPoolSize);
		}
	}
	
	// Update is called once per frame
	public override void Controller () {
		switch (myState){
			case STATE.NONE:
				// Non-respawning meteors, such as crumbles spawned by HitEffect, skip the height
				// check and fall as soon as the stage allows.
				if (cameraTr.position.z > startHeight - triggerheight || !autoRespawn){
					if (CharacterManager.gameStage == CharacterManager.STAGE.VI || CharacterManager.gameStage == CharacterManager.STAGE.END){
						myState = STATE.FALLING;
						FallSetup();
					}
				}
				break;
			case STATE.FALLING:
				Moving();
				// Respawning meteors recycle until the END stage; after that, and for
				// non-respawning ones, they are removed once far enough below the camera.
				if (autoRespawn && CharacterManager.gameStage != CharacterManager.STAGE.END){
					Respawn();
				}
				else {
					AutoDestroy();
				}
				break;
			case STATE.RISING:
				Moving();
				break;
		}
	}
	
	void FallSetup () {
		ResetDirection();
		
		fallingSpeed = fallingSpeedSet * Random.Range(1-fallingSpeedSetRandomMod,1+fallingSpeedSetRandomMod);
		
		hasHitOnce = false;
		
		myTr.rotation = Quaternion.LookRotation(direction);
	}
	
	void  ResetDirection (){
		float rnd;
		if (isCrumble)
			rnd = Random.Range(-fallingDirectionRandomRange,fallingDirectionRandomRange);
		else
			rnd = 0;
		direction = new Vector3(Random.Range(-fallingDirectionRandomRange,fallingDirectionRandomRange) + fallingDirectionOffSet,rnd,-1);
		targetDirection = direction;
	}
	
	void Respawn (){
		// The fall-out line sits fallOutHeight below the camera, shifted up by the meteor's own y.
		if (myTr.position.z < cameraTr.position.z - fallOutHeight + myTr.position.y){
			// A broken meteor is destroyed rather than recycled, since BreakMeteor turned off its
			// collider and trail.
			if(broken  ){
				Destroy (gameObject);
			
			}
			else{
				float playerHeight;
				// NONE compares the camera against startHeight, not this new position, so once the
				// camera has passed that threshold the meteor starts falling again on the next
				// frame.
				playerHeight = Mathf.Max(cameraTr.position.z + triggerheight,startHeight);
				// x is random within ±(40 + camera y) around the camera's x; for example, camera y
				// 10 gives a band of ±50.
				myTr.position = new Vector3(Random.Range(-(xPosRandomRange + cameraTr.position.y),xPosRandomRange + cameraTr.position.y) + cameraTr.position.x,myTr.position.y,playerHeight);
				myState = STATE.NONE;
			}
		}
	}
	
	void AutoDestroy (){
		if (myTr.position.z < cameraTr.position.z - deathRange + myTr.position.y){
			// Respawning meteors only get here at the END stage and are destroyed; non-respawning
			// ones are disabled for reuse.
			if (autoRespawn){
				Destroy (gameObject);
			}
			else{
				DisableSelf();
			}
		}
	}
	
	public override void SpeedManger(){
		switch (myState){
			case STATE.NONE:
				// Speed is left untouched while waiting.
				break;
			case STATE.FALLING:
				speed = fallingSpeed ;
				break;
			case STATE.RISING:
				base.SpeedManger();
				break;
		}
	}
	
	/// <summary>
	/// Caches the z of the object named bTrBreakingPoint on first use; zero doubles as the
	/// not-yet-found marker, so a point at z 0 is looked up on every call.
	/// </summary>
	static float _bTrBreakingPosZ = 0;
	static float bTrBreakingPosZ{
		get {
			if (_bTrBreakingPosZ == 0){
				_bTrBreakingPosZ = GameObject.Find("bTrBreakingPoint").transform.position.z;
			}
			
			return _bTrBreakingPosZ;
		}
	}
	
	void  OnTriggerEnter ( Collider col  ){	
		// Only the first contact after a fall counts; HitEffect sets hasHitOnce and FallSetup
		// clears it.
		if (hasHitOnce == false){
			// The hit point lies crumbleOriginOffSetRange units from the collider's centre, toward
			// this meteor.
			hitPos = (col.transform.position + (myTr.position-col.transform.position).normalized * crumbleOriginOffSetRange);

			if (col.gameObject.layer == aLayer){
				if (CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH){
					mySoundScrpit.PlayLv5Sounds(a);
					
				}
				
				// In REVIVE the index-a character smashes through: the meteor breaks, and
				// PlayerSpeedReduce gets -15 for large meteors or -8 otherwise.
				if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE){
					BreakMeteor();
					CameraManager.Shake(1,1);
					CharacterManager.DampenABrightness();
					if (isLargeMeteor){
						CharacterManager.PlayerSpeedReduce (-15);
					}
					else {
						CharacterManager.PlayerSpeedReduce (-8);
					}
				}
				else if (CharacterManager.gameStage != CharacterManager.STAGE.END && CharacterManager.Lv6Stage != CharacterManager.LV6STAGE.DEATH){
					// A hit starts for index a only when index b is not already hit.
					if (CharacterManager.isHit[b] == false){
						CharacterManager.HitStart(a);				
					}					
					HitEffect(hitPos);
					CameraManager.Shake(1,2);
				}
			}
			else if (col.gameObject.layer == bLayer){
				//bTr
				if (CharacterManager.gameStage == CharacterManager.STAGE.END || CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH || Utility.GetBTr().position.z > bTrBreakingPosZ){
					// The bLayer character breaks the meteor at END, in DEATH, or once it is past
					// the breaking point's z; otherwise it takes a hit.
					BreakMeteor();
				}
				else {
					mySoundScrpit.PlayLv5Sounds(0);
					
					CameraManager.Shake(1,2);
					
					if (CharacterManager.isHit[a] == false){
						CharacterManager.HitStart(b);
					}
					
					HitEffect(hitPos);
				}
			}
		}
	}
	
	void BreakMeteor (){
		HitEffect(hitPos,2);
		HitEffect(hitPos,1,2);
		// Dividing by timeScale keeps the real-time fade rate steady: at timeScale 0.5 alpha drops
		// 6 per scaled second, which is 3 per real second.
		myTr.Find("SpriteContainer").GetComponent<RandomSprite>().Fade( 3 / Time.timeScale);
		if (GetComponent<Collider>() != null){
			GetComponent<Collider>().enabled = false;
		}
		myTr.Find("ParticleTrail").GetComponent<ParticleSystem>().enableEmission = false;
		
		// broken makes Respawn destroy the meteor instead of recycling it, and tells OnObjectReuse
		// to restore the collider and trail.
		broken = true;
		
		
		CreateDust(myTr.position);
		
		// Large meteors spawn a second dust and shred pair.
		if (isLargeMeteor){
			CreateDust(myTr.position);
		}
		
	}
	
	/// <summary>
	/// Returns a pooled meteor to the waiting state, undoes BreakMeteor's changes and shows its
	/// sprite at full alpha at once.
	/// </summary>
	public override void OnObjectReuse (){
		myState = STATE.NONE;		
		
		if (broken){
			if (GetComponent<Collider>() != null){
				GetComponent<Collider>().enabled = true;
			}
			myTr.Find("ParticleTrail").GetComponent<ParticleSystem>().enableEmission = true;
			broken = false;
		}
		
		GetComponentInChildren<RandomSprite>().ReApearImediately();
		
		
		
	}
	
	void CreateDust (Vector3 pos){
		Transform ins =  PoolManager.instance.ReuseObject(destroyDustParTr, pos,Quaternion.identity);
		Transform shred = PoolManager.instance.ReuseObject(breakdownShredTr, pos, Quaternion.identity);
		
		Vector3 scale = myTr.lossyScale;
		// Small meteors use a fixed half-size effect; large ones copy the meteor's world scale.
		if (isLargeMeteor == false){
			ins.localScale = Vector3.one * .5f;
			shred.localScale = Vector3.one * .5f;
		}
		else {
			ins.localScale = scale;
			shred.localScale = scale;
		}
	}
	
	void HitEffect ( Vector3 hitPos ,float size = 1,float intensity = 1){
		if (crumbleTr != null){
			// The integer Random.Range gives 3 to 7, which is scaled by intensity and rounded; for
			// example, 5 at intensity 2 gives 10 crumbles.
			int count = Mathf.RoundToInt(Random.Range(3,8) * intensity);
			for (int x =0; x < count; x++){
				Transform ins = PoolManager.instance.ReuseObject(crumbleTr, hitPos + new Vector3(Random.Range(-crumbleOriginOffSetRange,crumbleOriginOffSetRange),0, Random.Range(-crumbleOriginOffSetRange,crumbleOriginOffSetRange)), Quaternion.identity);
				ins.localScale = Random.Range(0.8f,1.5f) * size * Vector3.one;
				
				MeteorMovement ins_Mm = ins.GetComponent<MeteorMovement>();
		
				// Each crumble inherits this meteor's sideways heading and base speed, and is set
				// not to respawn, so it falls once and is then disabled.
				ins_Mm.fallingDirectionOffSet = direction.normalized.x;
				
				ins_Mm.fallingSpeedSet = fallingSpeedSet;
				
		
				ins_Mm.autoRespawn = false;
			}
		}
		
		CameraManager.ZoomOut(3);

		hasHitOnce = true;
		
		// The heading is re-randomised after contact, changing the rest of the fall path.
		ResetDirection();
	}
}
