/*
 * Spins this transform at speed degrees per second, about local z (negative direction) when
 * rotateX is set and about local y otherwise. With speedChangingAsExpression on, the rate is
 * scaled by speedMod. Each frame speedMod is passed to Utility.Approach with a target built from
 * the game stage and the character's speed.
 */
using UnityEngine;

public class SkeletonRotate : MonoBehaviour {

	[SerializeField] bool speedChangingAsExpression;
	[SerializeField] bool is2P;
	
	Transform myTr;

	public bool rotateX;

	public float speed = 80f;

	float modBase;
	float speedPower;
	float speedMod = 1;

	// Use this for initialization
	void Start () {

		myTr = this.transform;
	}
	
	// Update is called once per frame
	void Update () {


		if(!speedChangingAsExpression){
			if( rotateX){
				myTr.localEulerAngles += new Vector3( 0 , 0, -speed * Time.deltaTime );	
			}else{
				myTr.localEulerAngles += new Vector3(  0, speed * Time.deltaTime , 0 );		
			}
		}else{

			UpdateParameters ();
			// UpdateParameters must run first so that speedModTarget reads this frame's modBase
			// and speedPower.
			Utility.Approach(ref speedMod, speedModTarget  , 2f );

			if( rotateX){
				myTr.localEulerAngles += new Vector3( 0 , 0, -speed * speedMod * Time.deltaTime );	
			}else{
				myTr.localEulerAngles += new Vector3(  0, speed * speedMod * Time.deltaTime , 0 );		
			}
		}
	}

	float bIntentionMod{
		get{
			if( CharacterManager.AIState == CharacterManager.AISTATE.INTENT ){
				return 0.5f;
			}else{
				return 0;
			}
		}
		
	}

	float speedModTarget{
		get{

			if( !is2P){

				// Example: stage III (modBase 1, speedPower 1.5) with aSpeed 20 gives 0.7 + 20 ×
				// 0.03 × 1.5 = 1.6.
				return 0.7f * modBase + CharacterManager.aSpeed * 0.03f * speedPower;

			}else{
				
				// The second character also gets bIntentionMod, which adds 0.5 while the AI state
				// is INTENT.
				return  0.7f * modBase + CharacterManager.bSpeed * 0.03f * speedPower + bIntentionMod;	

			}


		}
	}

	/// <summary>
	/// Maps the game stage to modBase and speedPower. Stages IV and VI differ between the two
	/// characters, and stage V depends on whether the snow blizzard has finished.
	/// </summary>
	void UpdateParameters(){

		switch( CharacterManager.gameStage ){
			
			
		case CharacterManager.STAGE.PRE :	modBase = 1f;	speedPower = 1f;	break;
			
		case CharacterManager.STAGE.ATTEMPT :	modBase = 1f;	speedPower = 1f;	break;
			
		case CharacterManager.STAGE.I :	modBase = 1f;	speedPower = 1f;	break;
			
		case CharacterManager.STAGE.II :	modBase = 1f;	speedPower = 1f;	break;
			
		case CharacterManager.STAGE.III :	modBase = 1f;	speedPower = 1.5f;	break;
			
		case CharacterManager.STAGE.IV		:	
			
			if( !is2P ){
				
				modBase = 1f;	speedPower = 2f;	
				
			}else{
				
				modBase = 1.2f;	speedPower = 2f;	
			}
			
			break;
			
		case CharacterManager.STAGE.V :	
			
			if( !SnowLevelManager.SnowBlizzardFinished ){
				
				modBase = 0.7f;	speedPower = 0.7f;	

			}else{
				
				modBase = 1;	speedPower = 1.2f;	
				
			}
			
			break;
			
		case CharacterManager.STAGE.VI : 
			
			if(!is2P){
				// A Lv6Stage value not listed here leaves modBase and speedPower as they were on
				// an earlier frame.
				switch(CharacterManager.Lv6Stage){
					
				case CharacterManager.LV6STAGE.PRE 		: 	modBase = 1;	speedPower = 1;	break;
				case CharacterManager.LV6STAGE.ENTER 	: 	modBase = 1;	speedPower = 1;	break;
				case CharacterManager.LV6STAGE.FALL 	: 	modBase = 1;	speedPower = 1;	break;
				case CharacterManager.LV6STAGE.REVIVE :	modBase = 2;	speedPower = 2;	break;
				case CharacterManager.LV6STAGE.DEATH 	: 	modBase = 0.7f;	speedPower = 0.5f;	break;
					
				}
			}else{
				switch(CharacterManager.Lv6Stage){
					
				case CharacterManager.LV6STAGE.PRE 		: 	
					modBase = 1;	
					speedPower = 1;	
					break;
					
				case CharacterManager.LV6STAGE.ENTER 	: 	
					modBase = 0.7f;	
					speedPower = 0.7f;	
					break;
					
				case CharacterManager.LV6STAGE.FALL 	: 	
					modBase = 0.3f;	
					speedPower = 0.3f;	
					break;
					
				case CharacterManager.LV6STAGE.REVIVE :	
					modBase = 1.2f;	
					speedPower = 1.2f;	
					break;
					
				case CharacterManager.LV6STAGE.DEATH 	: 	
					modBase = 0.7f;	
					speedPower = 1;	
					break;
					
				}
			}
			
			break;
			
		case CharacterManager.STAGE.END : 	modBase = 0.7f;	speedPower = 1;	break;
			
		default : 	modBase = 1f;	speedPower = 1f;	break;
			
		}
		
	}
}
