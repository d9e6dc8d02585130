/*
 * Drives one star through a per-frame state machine. The star drifts forward or sits frozen,
 * chases player a and then player b once either comes near, and finally steers into the top
 * station target, where it adds station energy and destroys itself. A frozen star thaws into
 * following when there is no wind. When wind blows, it thaws into a DEFROZEDRISE that flies back
 * to its snow floor and freezes again. Static flags on other managers connect it to the level.
 */
using UnityEngine;
using System;

public class SnowRisingStar : MonoBehaviour 
{
	/// <summary>
	/// RECHARGING is handled by doing nothing in Update, and STRUGGLE has no case in the switch.
	/// </summary>
	public enum STATE
	{
		NONE,TOFROZEN,FROZEN, DEFROZEDRISE,RECHARGING,FOLLOWING_1,FOLLOWING_2,RISING,STRUGGLE
	}
	
	private readonly int a = 0;
	private readonly int b = 1;
	public SnowRisingStar.STATE myState;
	private Transform myTr;		//Risingstar itself
	private Transform myStationTarget;	//The last target it finally rise
	private Transform myTopStationTarget;	//The last target it finally rise
	private Transform myMidStationTarget;
	private Transform myBotmStationTarget;

	public Transform myTargetSnowFloor;
	private Transform[] playerTr = new Transform[2];
	
	private GameObject[] mySnowFloors;

	//============================================

	
	public float SnowRisingStarSpeed = 15f;
	/// <summary>
	/// UpBoost runs only while player a is below this z, and a defrosted star that catches player b
	/// beyond it goes to RISING instead of back to its floor.
	/// </summary>
	public float FlyToStationHeight= 10400f;
	
	
	private float StormStartMark;
	private float Lv4ToLv5Mark;
	/// <summary>
	/// This is the forward speed UpBoost adds to both players, kept between 0 and upSpeedBoostMax;
	/// it grows at upSpeedBoostAc per second (half that past StormStartMark) and decays at the full
	/// rate.
	/// </summary>
	private float upSpeedBoost = 0f;
	private float upSpeedBoostMax = 20f;
	private float upSpeedBoostAc = 20f;
	private float upBoostRange = 10f;

	//Random Setting
	private int RandomShake;
	private float RandomReduceSpeed;
	private float RandomFrozePosition;

	
	private float originHaloAlpha;
	private float originPositionZ;
	public bool BeginWithFrozen;	//For the first three star.Let them always frozen.
	public bool LastStairStar;
	//Following
	private Vector3 direction_current = Vector3.forward;
	
	private float directionLerpRate = 1.2f;
	private float waitChargeTime;
	private float myIceAlpha;
	private float myHaloAlpha;
	private bool ToFollow = false;
	public bool ToFrozen = false;
	private Color myHaloColor;
	
	/// <summary>
	/// Moving adds acc to speed each second until speed times the direction length reaches
	/// speedMax, which rises from 50 to 75 when following ends.
	/// </summary>
	private float acc = 1f;
	private Vector3 direction_target;
	private float speed = 0;
	private float speedMax_Norm = 50;
	private float speedMax_Rising = 75;
	private float speedMax = 50;
	private float catchUpRange = 50;
	private float catchUpRangeEnd = 50;
	private float followingTimer = 0f;
	private float minFollowingTime = 2.5f;
	private float followingEndSpeedMod = 0f;

	//============
	//movement.
	private float SnowRisingStarLeaveSpeed = 35;
	
	/// <summary>
	/// Set when a frozen star thaws while wind blows; it stays set through following so
	/// State_Following_2 can send the star to DEFROZEDRISE, and is cleared there.
	/// </summary>
	public bool Defroze = false;
	private float waitDefrozeTime = 2f; 
	
	public bool FrozedFollow = false; 
	private bool CloseToMySnowFloor;
	
	//Vibrant
	private float A = 0.01f;
	private float w = 3;

	void Start () 
	{
		playerTr[a] = Utility.GetATr();
		playerTr[b] = Utility.GetBTr();
		myTr = transform;
		originPositionZ = transform.position.z;
		myStationTarget = GameObject.Find("StationTarget_Top").transform;
		StormStartMark = GameObject.Find("StormStartMark").transform.position.z;
		Lv4ToLv5Mark = GameObject.Find("Lv4ToLv5Mark").transform.position.z;
		mySnowFloors = GameObject.FindGameObjectsWithTag("SnowFloor");
		myTopStationTarget = GameObject.Find("StationTarget_Top").transform;
		
		if(!BeginWithFrozen)
			myState = STATE.NONE;
		else
			myState = STATE.TOFROZEN;
			
		speedMax = speedMax_Norm;
		
		// Integer Range excludes its max, so RandomShake is -2, -1, 0 or 1; at 0 the star does not
		// sway in State_None.
		RandomShake = UnityEngine.Random.Range(-2,2);
		// Used divided by 3 in TOFROZEN, so SnowRisingStarSpeed drains between about 0.67 and 2
		// per second.
		RandomReduceSpeed = UnityEngine.Random.Range(2f,6f);
		RandomFrozePosition = UnityEngine.Random.Range(0,200f);
		
		myIceAlpha = 0;
		myHaloAlpha = transform.Find("RisingStarBackLight").GetComponent<SpriteRenderer>().color.a;
		
		originHaloAlpha = transform.Find("RisingStarBackLight").GetComponent<SpriteRenderer>().color.a;
		myHaloColor = transform.Find("RisingStarBackLight").GetComponent<SpriteRenderer>().color;
		
		ToFrozen = false;
	}
	
	void Update () 
	{
		switch(myState)
		{
			case STATE.NONE:
			{
				State_None();
				break;
			}
			case STATE.TOFROZEN:
			{
				State_Tofrozen();
				break;
			}
			case STATE.FROZEN:
			{
				State_Frozen();
				break;
			}
			case STATE.DEFROZEDRISE:
			{
				State_DefrozedRise();
				break;
			}				
			case STATE.RECHARGING:
			{
				break;	
			}
			case STATE.FOLLOWING_1:
			{
				State_Following_1();
				break;
			}
			case STATE.FOLLOWING_2:
			{
				State_Following_2();
				break;
			}
			case STATE.RISING:
			{
				State_Rising();
				break;
			}
		}
		
		Vibrant();
		//================================================
		if(playerTr[a].position.z<FlyToStationHeight)UpBoost();
		
		if(transform.position.z>Lv4ToLv5Mark+10f)
		{
			Destroy(this.gameObject);
		}	
	}
	
	private void State_None()	//Risingstar is not found at all. Keep an eye or cross. 
	{
		//Start Flying.
		if(CharacterManager.gameStage == CharacterManager.STAGE.V)
		{
			// The star flies at base speed when within 1 unit of player a's height, otherwise at
			// 1.5 times that, e.g. 15 becomes 22.5 per second.
			if(Mathf.Abs(myTr.position.y-playerTr[a].position.y)<1f)
				myTr.position += new Vector3(0,0,SnowRisingStarSpeed*Time.deltaTime);
			else
				myTr.position += new Vector3(0,0,SnowRisingStarSpeed*1.5f*Time.deltaTime);
		}
		else
		{
			Destroy(this.gameObject);
		}
		
		if(!ToFrozen)
		{
			transform.position = new Vector3(transform.position.x+Mathf.Sin(Time.time)/4f*RandomShake,transform.position.y,transform.position.z);
			if( Vector3.Distance(myTr.position,playerTr[a].position) < 20f ||
			Vector3.Distance(myTr.position,playerTr[b].position) < 20f)
			{
				ToFollow = true;
			}
		}
		else {myState = STATE.TOFROZEN;ToFrozen=false;}
		
		if(ToFollow)
		{
			// waitChargeTime is never assigned, so it starts at 0 and the switch to FOLLOWING_1
			// happens on the same frame ToFollow is set.
			waitChargeTime -= Time.deltaTime;
			if(waitChargeTime <= 0)
			{
				followingTimer = minFollowingTime;
				myState = STATE.FOLLOWING_1;
				ToFollow = false;
			}
		}
	}
	
	private void State_Struggle()
	{
		if(CharacterManager.gameStage == CharacterManager.STAGE.V)
		{
			
		}
	}
	
	private void State_Following_1()
	{
		GetComponent<ParticleSystem>().enableEmission = true;

		// The target is the raw offset to player a, not normalized, and Moving uses its length
		// when limiting speed.
		direction_target = playerTr[a].position-myTr.position;
		Moving();
		// The check runs before the timer is decremented, so the star chases player a for at least
		// minFollowingTime and must then be within catchUpRange.
		if( Vector3.Distance(myTr.position,playerTr[a].position) < catchUpRange && followingTimer <= 0)
		{
			myState = STATE.FOLLOWING_2;
			followingTimer = minFollowingTime;
		}
		if(followingTimer >= 0)
		{
			followingTimer -= Time.deltaTime;
		}
	}
	
	private void State_Following_2()
	{
		direction_target = playerTr[b].position-myTr.position;
		Moving();
		if( Vector3.Distance(myTr.position,playerTr[b].position) < catchUpRange  && followingTimer <= 0)
		{
			// Without Defroze the star rises to the station; a defrosted star rises only if
			// already past FlyToStationHeight, otherwise it flies back to its snow floor and
			// Defroze is cleared.
			if(!Defroze){myState = STATE.RISING;}
			else 
			{
				if(myTr.position.z>FlyToStationHeight)
					myState = STATE.RISING;
				else
				{myState =STATE.DEFROZEDRISE;Defroze=false;}
			}
			speedMax = speedMax_Rising;
			followingEndSpeedMod = direction_current.magnitude;
		}
		if(followingTimer >= 0)
		{
			followingTimer -= Time.deltaTime;
		}
	}
	
	private void State_Rising()
	{
		if(Vector3.Distance(myTr.position,myTopStationTarget.position) < 53f)
		{
			// The shine starts at 53 units, and since 50 lies inside 53 it is also set on the
			// arrival frame.
			SnowStationManager.ShineTime = 1.5f;
		}
		if(Vector3.Distance(myTr.position,myTopStationTarget.position)<50f)
		{
			if(LastStairStar){
				SnowLevelManager.SnowBlizzardFinished = true;
				CameraManager.ZoomOut(3f);
			}
			Destroy(this.gameObject);
			//Counting.
			SnowStationManager.StationEnergy+=1;
			
		}
		direction_target = (myTopStationTarget.position-myTr.position)*0.5f;
		Moving();
	}
	
	private void State_Tofrozen()
	{
		ToFrozen=false;
		//Getting frozon starting turning off it's alpha
		transform.Find("SnowLevelIceStar1").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("SnowLevelIceStar2").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("SnowLevelIceStar3").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("RisingStarBackLight").GetComponent<SpriteRenderer>().color = new Color(myHaloColor.r,myHaloColor.g,myHaloColor.b,myHaloAlpha);
		
		//Change from toFrozen into Frozen.
		if(Defroze == false && FrozedFollow==false)
		{
			//===========================
			if(SnowRisingStarSpeed>0f)
			{
					
				// This state never moves the star, so SnowRisingStarSpeed acts only as a
				// countdown: from 15 at RandomReduceSpeed 3 it takes 15 seconds to reach 0.
				SnowRisingStarSpeed -= Time.deltaTime*RandomReduceSpeed/3f;
			}
			
			// With the default 15 this holds at once, so ice fades in and halo fades out at 1 per
			// second; FROZEN needs all three to finish.
			if(SnowRisingStarSpeed <= 15)
			{
				GetComponent<ParticleSystem>().enableEmission = false;
				if(myIceAlpha<1)myIceAlpha +=Time.deltaTime;
				if(myHaloAlpha>0)myHaloAlpha -= Time.deltaTime;
				if(myHaloAlpha<=0 && myIceAlpha>=1 && SnowRisingStarSpeed<=0)
				{
					myState = STATE.FROZEN;
					Defroze=false;
				}
			}
		}
		
		//============================
		
		if(myTargetSnowFloor!=null)
		{
			if(Vector3.Distance(myTr.position,myTargetSnowFloor.position)<60f)CloseToMySnowFloor = true;
			else CloseToMySnowFloor = false;
		}
		
		// A player within 10 units thaws the star unless it is near its floor: wind chooses
		// Defroze, calm chooses FrozedFollow.
		if(Vector3.Distance(myTr.position,playerTr[a].position)<10f || Vector3.Distance(myTr.position,playerTr[b].position)<10f)
		{
			if(!CloseToMySnowFloor)
			{
				if(SnowLevelManager.windSpeed!=0)
				{
					Defroze=true;
				}
				else
				{
					//follow.
					FrozedFollow = true;
				}
			}
		}
		
		if(Defroze || FrozedFollow)
		{
			if(SnowRisingStarSpeed>0){SnowRisingStarSpeed -= Time.deltaTime*RandomReduceSpeed/3f;}
			
			if(myIceAlpha>0){myIceAlpha -= Time.deltaTime;}
			if(myHaloAlpha<originHaloAlpha){myHaloAlpha += Time.deltaTime;}
			// Thawing ends when the ice is gone and the halo is back at its starting alpha;
			// FrozedFollow is cleared, while Defroze stays set and resets the speed to 15.
			if(myIceAlpha<=0 && myHaloAlpha>=originHaloAlpha)
			{
				if(FrozedFollow)
				{
					followingTimer = minFollowingTime;
					myState = STATE.FOLLOWING_1;
					FrozedFollow = false;
				}
						
				
				if(Defroze)
				{
					followingTimer = minFollowingTime;
					myState = STATE.FOLLOWING_1;
					SnowRisingStarSpeed = 15f;
				}
			}
		}
		
		// A floor whose symbol is LIGHTING thaws a star within 60 units even with no player near;
		// the floor must carry SnowLevelActiveSymbol.
		if(myTargetSnowFloor!=null && Vector3.Distance(myTargetSnowFloor.position,myTr.position)<60f && myTargetSnowFloor.gameObject.GetComponent<SnowLevelActiveSymbol>().mystate == SnowLevelActiveSymbol.STATE.LIGHTING)
		{
			FrozedFollow = true;
		}
	}
	
	private void State_Frozen()
	{
		
		//Reset them all.
		transform.Find("SnowLevelIceStar1").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("SnowLevelIceStar2").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("SnowLevelIceStar3").GetComponent<SpriteRenderer>().color = new Color(255,255,255,myIceAlpha);
		transform.Find("RisingStarBackLight").GetComponent<SpriteRenderer>().color = new Color(myHaloColor.r,myHaloColor.g,myHaloColor.b,myHaloAlpha);
		
		//Check if it is close to SnowFloor.
		if(myTargetSnowFloor!=null)
		{
			// Here nearness is player a's distance to the floor, while State_Tofrozen uses the
			// star's own distance.
			if(Vector3.Distance(playerTr[a].position,myTargetSnowFloor.position)<60f)CloseToMySnowFloor = true;
			else CloseToMySnowFloor = false;
		}
		
		if(Vector3.Distance(myTr.position,playerTr[a].position)<10f || 
			Vector3.Distance(myTr.position,playerTr[b].position)<10f)
		{
			if(!CloseToMySnowFloor)
			{
				if(SnowLevelManager.windSpeed!=0)
				{
					Defroze=true;
				}
				else
				{
					//follow.
					FrozedFollow = true;
				}
			}
		}

		if(Defroze || FrozedFollow)
		{
			if(myIceAlpha>0){myIceAlpha -= Time.deltaTime;}
			if(myHaloAlpha<originHaloAlpha){myHaloAlpha += Time.deltaTime;}
			if(myIceAlpha<=0 && myHaloAlpha>=originHaloAlpha)
			{
				if(FrozedFollow)
				{
					followingTimer = minFollowingTime;
					myState = STATE.FOLLOWING_1;
					FrozedFollow = false;
				}
						
				
				if(Defroze)
				{
					followingTimer = minFollowingTime;
					myState = STATE.FOLLOWING_1;
					SnowRisingStarSpeed = 15f;
				}
			}
		}
		
		if(myTargetSnowFloor!=null && Vector3.Distance(myTargetSnowFloor.position,myTr.position)<60f && myTargetSnowFloor.gameObject.GetComponent<SnowLevelActiveSymbol>().mystate == SnowLevelActiveSymbol.STATE.LIGHTING)
		{
			FrozedFollow = true;
		}
	}
	
	private void State_DefrozedRise()
	{
		GetComponent<ParticleSystem>().enableEmission = true;
	
		if(CharacterManager.gameStage == CharacterManager.STAGE.V)
		{
			// The star steers toward its floor only while its z is below player a's plus 300;
			// otherwise direction_target keeps its last value.
			if(myTr.position.z<playerTr[a].position.z+300f && myTargetSnowFloor!=null)
			{
				direction_target = (myTargetSnowFloor.position-myTr.position)*0.1f;
			}
		}
		
		//Near Statement.
		if(myTargetSnowFloor!=null)
		{
			// The catch distance is rolled each frame between 20 and 60, so the freeze point
			// varies.
			if(CharacterManager.gameStage == CharacterManager.STAGE.V && Vector3.Distance(myTr.position,myTargetSnowFloor.position)<UnityEngine.Random.Range(20,60f))
			{
				ToFrozen = true;
				//Turn back starting to frozen again
				if(ToFrozen)
				{
					myState = STATE.TOFROZEN;
					ToFrozen = false;
				}
			}
		}
		
		Moving();
	}
	
	/// <summary>
	/// Pushes both players forward while they ride close to a moving star. Before StormStartMark
	/// the boost climbs 20 per second and reaches the cap of 20 after 1 second; past the mark it
	/// takes 2 seconds. Otherwise it drains to 0 in 1 second.
	/// </summary>
	private void UpBoost()
	{
		if(myState == STATE.FOLLOWING_1||myState == STATE.FOLLOWING_2 || myState == STATE.RISING)
		{
			if(Vector3.Distance(playerTr[a].position, myTr.position) < upBoostRange &&
				Vector3.Distance(playerTr[b].position, myTr.position) < upBoostRange)
			{
				//is going to the station checkpoint.
				if(playerTr[b].position.z < constellationCheckpoint.maxZPos)
				{
					if(playerTr[a].position.z>StormStartMark)
					{
						upSpeedBoost += upSpeedBoostAc/2f*Time.deltaTime;
					}
					else
					{
						upSpeedBoost += upSpeedBoostAc*Time.deltaTime;
					}
				}
				else
					upSpeedBoost -= upSpeedBoostAc*Time.deltaTime;
			}
			else
				upSpeedBoost -= upSpeedBoostAc*Time.deltaTime;
		}
		else
			upSpeedBoost -= upSpeedBoostAc*Time.deltaTime;
		upSpeedBoost = LimitValue(upSpeedBoost,0,upSpeedBoostMax);
		if(upSpeedBoost > 0)
		{
			playerTr[a].Translate(Vector3.forward*upSpeedBoost*Time.deltaTime);
			playerTr[b].Translate(Vector3.forward*upSpeedBoost*Time.deltaTime);
		}
	}
	
	private void Moving()
	{
		// direction_current is not normalized, so its length follows the distance to the target,
		// and the cap limits speed*mag rather than speed.
		direction_current = Vector3.Lerp(direction_current,direction_target,directionLerpRate*Time.deltaTime);	//Turning
		float mag = direction_current.magnitude;
		// With mag 0 the first branch runs, so nothing divides by zero; over the cap, speed is
		// rescaled so speed*mag equals speedMax, e.g. mag 100 and cap 50 give speed 0.5.
		if(speed*mag < speedMax)	//Gasing
			speed += acc*Time.deltaTime;
		else if(speed*mag > speedMax)
			speed = speedMax/mag;
		
		myTr.position += direction_current*speed*Time.deltaTime;	//Move
	}
	
	private void Vibrant()
	{
		// The sine term is added to the current z each frame rather than to a fixed base, so it
		// nudges the position instead of setting an offset.
		myTr.position = new Vector3(myTr.position.x, myTr.position.y, myTr.position.z+A*Mathf.Sin(w*Time.time));
	}
	
	private float LimitValue(float val,float min, float max)
	{
		if(min>max)
		{
			float tmp;
			tmp = min;
			min = max;
			max = tmp;
		}
		if(val>max)
			val = max;
		else if(val<min)
			val = min;
		return val;
	}
}
