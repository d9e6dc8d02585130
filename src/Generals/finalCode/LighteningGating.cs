/*
 * While locked, the second character crossing the Bottom child's z starts an ABYSS hit with flash
 * and zoom, while the first character only triggers flashes at random 0.5 to 1.5 second gaps. Once
 * isUnlocked is set, the BlackMask sprites fade from 1 to 0 in half a second and the object
 * destroys itself.
 */
using UnityEngine;

public class LighteningGating : MonoBehaviour {

	private Transform bottomTr, myTr, aTr, bTr;
	public bool isUnlocked;
	private SpriteRenderer[] blackRdr;
	
	private float alpha = 1;
	private float alphaReduceSpeed = 2;
	private float aHitEffectTimer = 1f;
	
	private static int lighteningTimes;
	
	private float hitCount;
	
	void Start () {
		myTr = transform;
		bottomTr = myTr.Find("Bottom");
		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();
		blackRdr = myTr.Find("BlackMask").GetComponentsInChildren<SpriteRenderer>();
	}
	
	private float runAwayTimer = 5;
	
	void Update () {
		//unlock
		if (isUnlocked) {
			alpha -= Time.deltaTime*alphaReduceSpeed;
			foreach(Renderer mesh in blackRdr){
				mesh.material.color = new Color(1, 1, 1, alpha);
			}
			if (alpha < 0) {
				Destroy(gameObject);
			}
		}
		
		//-----logic-----//
		//B hit, lock it and Flashfor10s
		if (!isUnlocked) {
			if (bTr.position.z > bottomTr.position.z && !CharacterManager.isHit[(int)CharacterManager.CHARACTER.ABYSS]) {
				CharacterManager.HitStart((int)CharacterManager.CHARACTER.ABYSS);
				CameraFlash.instance.Flash();
				CameraManager.Zoom(10, 2.5f);
				hitCount ++;
			}
			
			//A hit, Flash randomly
			if (aTr.position.z > bottomTr.position.z && aHitEffectTimer <= 0) {
				CameraFlash.instance.Flash();
				aHitEffectTimer = Random.Range(0.5f,1.5f);
			}
			
			if (aHitEffectTimer > 0) {
				aHitEffectTimer -= Time.deltaTime;
			}
			
			// After two hits, every 10 seconds (the first after 5) sets the second character's
			// intended target behind it by its speed if it is near the gate, not hit and climbing
			// faster than 5; each pull subtracts 0.5, so 2 drops to 1.5 and pulls stop until
			// another hit.
			if (hitCount >= 2) {
				if (runAwayTimer > 0) {
					runAwayTimer -= Time.deltaTime;
				} else {
					if (bTr.position.z > bottomTr.position.z - 30 && !CharacterManager.isHit[(int)CharacterManager.CHARACTER.ABYSS] && CharacterManager.upSpeed[(int)CharacterManager.CHARACTER.ABYSS] > 5) {
						runAwayTimer = 10;
						CharacterManager.SetIntendedTarget(bTr.position - new Vector3(CharacterManager.xSpeed[(int)CharacterManager.CHARACTER.ABYSS], 0, CharacterManager.upSpeed[(int)CharacterManager.CHARACTER.ABYSS])*1, 
							0.5f, 10.0f, 1.0f);
						hitCount -= 0.5f;
					}
				}
			}
			
			
		}
	}
}
