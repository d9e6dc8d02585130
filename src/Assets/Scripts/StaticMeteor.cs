/*
 * Stationary pooled meteor that reacts to trigger contact from either character layer. Depending
 * on the game and Lv6 stages it either breaks, spawning pooled dust and shards, fading its sprite
 * and disabling itself after five seconds, or starts a hit on the touching character with sound
 * and camera shake. OnObjectReuse restores the sprite and collider and gives the meteor a random y
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class StaticMeteor : PoolObject {
	

	Transform myTr;
	Transform aTr;	
	Transform explosionTr;

	const int aLayer = 8;
	const int bLayer = 9;
	const int a = 0;
	const int b = 1;
	public Transform destroyDustParTr;
	public Transform breakdownParTr;
	public Transform   crumbleTr;

	private NewSoundManager mySoundScrpit;

	
	bool destroyable = true;
	
	int dustPoolSize = 15;
	
	float crumbleOriginOffSetRange = 2;
	void Awake () {		
		myTr = transform;
		
		aTr = Utility.GetATr();
		
		mySoundScrpit = GameObject.Find("SoundManager").GetComponent<NewSoundManager>();
		
		// The offset range grows with the meteor's x scale.
		crumbleOriginOffSetRange *= myTr.localScale.x;
		
		// Each meteor requests pools of dustPoolSize for both effects on Awake.
		PoolManager.instance.CreatePool(destroyDustParTr, dustPoolSize);
		PoolManager.instance.CreatePool(breakdownParTr, dustPoolSize);

	}

	
	// Update is called once per frame
	void Update () {
	}
	
	static float _bTrBreakingPosZ = 0;
	static float bTrBreakingPosZ{
		get {
			// Same lazy lookup as in MeteorMovement: zero means the point has not been found yet.
			if (_bTrBreakingPosZ == 0){
				_bTrBreakingPosZ = GameObject.Find("bTrBreakingPoint").transform.position.z;
			}

			return _bTrBreakingPosZ;
		}
	}
	
	void  OnTriggerEnter ( Collider col  ){			
		if (col.gameObject.layer == aLayer){				
			// In REVIVE, END or DEATH the index-a character breaks through, and its speed is
			// reduced only while its upSpeed is positive.
			if (CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.REVIVE || CharacterManager.gameStage == CharacterManager.STAGE.END|| CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH) {
				BreakMeteor();
				CameraManager.Shake(1,1);
				CharacterManager.DampenABrightness();
				if (CharacterManager.upSpeed[a] > 0)	{
					CharacterManager.PlayerSpeedReduce (-8);
				}
			}
			else if (CharacterManager.isHit[a] == false && CharacterManager.isHit[b] == false){
				mySoundScrpit.PlayLv5Sounds(a);
				CharacterManager.HitStart(a);
				
				CameraManager.Shake(1,2);
			}
		}
		else if (col.gameObject.layer == bLayer) {
			// The bLayer character breaks the meteor at END, in DEATH, or once it is past the
			// breaking point's z.
			if (CharacterManager.gameStage == CharacterManager.STAGE.END|| CharacterManager.Lv6Stage == CharacterManager.LV6STAGE.DEATH || Utility.GetBTr().position.z > bTrBreakingPosZ){
				BreakMeteor();
			}
			else if (CharacterManager.isHit[a] == false && CharacterManager.isHit[b] == false){
				mySoundScrpit.PlayLv5Sounds(0);
				CharacterManager.HitStart(b);
				CameraManager.Shake(1,2);
			}
		}
	}
	
	public override void OnObjectReuse ( ){
		myTr.Find("SpriteContainer").GetComponent<RandomSprite>().ReApearImediately();

		GetComponent<Collider>().enabled = true;
		
		StopCoroutine(destroySelf());
		
		// The integer Random.Range gives 0 to 359 degrees, varying how reused meteors look.
		myTr.eulerAngles = new Vector3(0,Random.Range(0,360),0);
	}
	
	void BreakMeteor (){
		Transform dust =  PoolManager.instance.ReuseObject(destroyDustParTr, myTr.position,Quaternion.identity);
		Transform shardTr = PoolManager.instance.ReuseObject(breakdownParTr, myTr.position, Quaternion.identity);
		
		// Both effects are half the meteor's local scale.
		dust.localScale = myTr.localScale * .5f;
		shardTr.localScale = myTr.localScale * .5f;
		
		// Dividing by timeScale keeps the real-time fade rate steady: at timeScale 0.5 alpha drops
		// 6 per scaled second, which is 3 per real second.
		myTr.Find("SpriteContainer").GetComponent<RandomSprite>().Fade(3 / Time.timeScale);
		// Disabling the collider stops further triggers while the sprite fades.
		GetComponent<Collider>().enabled = false;
		StartCoroutine(destroySelf());

		mySoundScrpit.PlayLv5Sounds(a);
	}
	
	IEnumerator  destroySelf (){
		// Five seconds lets the fade and effects play before DisableSelf.
		yield return new WaitForSeconds(5);
		DisableSelf();
	}
	
	void HitEffect ( Vector3 hitPos ,float size = 1,float intensity = 1){
		if (crumbleTr != null){
			int count = Mathf.RoundToInt(Random.Range(3,8) * intensity);
			for (int x =0; x < count; x++){
				Transform newCrumble = (Transform)Instantiate(crumbleTr, hitPos + new Vector3(Random.Range(-crumbleOriginOffSetRange,crumbleOriginOffSetRange),0, Random.Range(-crumbleOriginOffSetRange,crumbleOriginOffSetRange)),Quaternion.identity);
				newCrumble.localScale *= Random.Range(0.8f,1.5f) * size;
				newCrumble.rotation = Quaternion.LookRotation( newCrumble.position - hitPos);
            }
        }
    }
}
