/*
 * Runs the snow level's wind for the two players from Utility.GetATr and GetBTr, and publishes its
 * state through static fields that other scripts read and that the static Blow call feeds. Each
 * Update runs the gust state machine, the direction machine, wind speed and the push near
 * Circle3FallingMark, in that order. Gusts become per-player push speeds that move both transforms
 * directly. SnowBlizzardFinished latches true once circle 3 is unlocked or stage VI is reached.
 */
using UnityEngine;

public class SnowLevelManager : MonoBehaviour {
	
	private readonly int a = 0;
	private readonly int b = 1;

	[SerializeField]
	//좌표
	private Transform windTrailPrefab;
	float centerMarkXpos;

	//Trigger
	float StormStartMark;
	float StormEndMark;
	float Circle3FallingMark;

	//wind
	public enum BLOW_STATE
	{
		TO_PRE,PRE,BLOW,TO_NONE,NONE
	}

	public enum DIRECTION
	{
		TO_LEFT, LEFT, TO_RIGHT, RIGHT
	}
	/// <summary>
	/// Read by the particle scripts. windDirectionY is in degrees: negative while the wind blows
	/// rightward, positive while it blows leftward.
	/// </summary>
	public static float windSpeed, windDirectionY;
	readonly float B_APPROACH_SP_DIST_RATE = 1.0f;
	readonly float B_APPROACH_SP_MAX = 15.0f;
	readonly float B_APPROACH_OFFSET = 2.0f;
	readonly float B_APPROACH_AC = 30.0f;
	float bApproachAsp;
	float bApproachOffsetWave;
	float bApproachAspSet;
	/// <summary>
	/// Push speed in x for each player, indexed by a (0) and b (1). WindBlowManager adds
	/// blowAwaySpTogether to it and applies the sum to the player's position.
	/// </summary>
	float[] blowAwaySp = new float[2];
	readonly float BLOW_AWAY_SP_TOGETHER_MAX = 15.0f;
	readonly float[] BLOW_AWAY_SP_MAX = new float[]{35.0f, 65.0f};
	readonly float[] BLOW_AWAY_AC_LERP_RATE = new float[]{5.0f, 5.0f};
	readonly float[] BLOW_AWAY_DE = new float[]{10.0f, 10.0f};
	readonly float[] BLOW_AWAY_DE_CONTROL = new float[]{60.0f, 30.0f};
	float[] blownAwayTimer = new float[2];
	readonly float[] BLOWN_AWAY_TIME = new float[]{0.2f, 0.5f};
	float blowAwaySpTogether;
	/// <summary>
	/// Static because the static Blow writes it; Blow only ever raises it, so overlapping calls
	/// keep the longest remaining time.
	/// </summary>
	static float _blowingTime; //blow none로 보내는 timer //None 상태일땐 무시
	float preTimer; //Pre -> blow로 보내는 timer
	static float _preTime;
	static bool _blockable;
	public static float upDistMod;

	float windChangeDirectionTimer;
	private float changeDirectionWidth = 200;

	public static float[] xSpeedMaxOffSetBlowingLeft = new float[2];
	public static float[] xSpeedMaxOffSetBlowingRight = new float[2];
	float NORMAL_WIN_DIRECTION = 60;
	public const float MAX_WIN_DIRECTION = 80;
	const float PRE_WIN_DIRECTION = 65;

	float TOP_BLOW_AWAY_SP = 30;
	float toTopZoffSet = 100;
	float WIND_CHANGE_TIME_MAX = 60;
	float WIND_CHANGE_TIME_MIN = 30;
	float TURNING_SP = 100;

	float xPosMid;
	float aSize = 2.2f;
	float bSize = 1.5f;

	float windMOD;

	float topBlowTimer;
	public static bool SnowBlizzardFinished;
	const float PRE_TIME_DEFUALT = 5;
	public const float B_BLOWN_AWAY_OFFSET = 2.0f;
	public static DIRECTION directionState = DIRECTION.RIGHT;

	static SnowFloorMark[] mySnowFloorMarks;

	Transform aTr, bTr;

	public static BLOW_STATE blowState;
	// Use this for initialization
	void Awake(){

	}
	/// <summary>
	/// Static fields keep their values for the life of the program rather than the scene, so Start
	/// calls this to clear the wind and blizzard state.
	/// </summary>
	public static void StaticValueInitialization(){
		windSpeed = 0;
		windDirectionY = 0;
		blowState = BLOW_STATE.NONE;
		directionState = DIRECTION.RIGHT;
		_blowingTime = 0;
		SnowBlizzardFinished = false;
		upDistMod = 1.0f;

		SnowLevelActiveSymbol.StaticValueInitialization();
		SnowLevelCircleManager.StaticValueInitialize();
	}

	void Start () {
		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();

		// GameObject.Find returns null for a missing name, so each of these marks must exist in
		// the scene or Start throws here.
		centerMarkXpos = GameObject.Find("SnowPillarCenterMark").transform.position.x;
		StormEndMark =GameObject.Find("StormEndMark").transform.position.z;
		StormStartMark =GameObject.Find("StormStartMark").transform.position.z;
		Circle3FallingMark = GameObject.Find("Circle3FallingMark").transform.position.z;

		StaticValueInitialization();
	}
	
	// Update is called once per frame
	void Update () {
		xPosMid = (aTr.position.x + bTr.position.x)/2;
		WindBlowManager();
		WindDirectionManager();
		WindSpeedManager();
		UpDistModManager();

		if(SnowLevelCircleManager.Circle3Unlocked || CharacterManager.gameStage == CharacterManager.STAGE.VI){
			SnowBlizzardFinished = true;
		}
	}

	/// <summary>
	/// TO_PRE copies _preTime into preTimer, and PRE counts it down. BLOW drops to TO_NONE when
	/// _blowingTime runs out, when the midpoint is more than changeDirectionWidth (200) downwind of
	/// the centre mark, or, in an unblockable gust, when a player being pushed downwind gets more
	/// than CharacterManager.upDist ahead of the other. TO_NONE eases all push speeds to zero
	/// before settling in NONE.
	/// </summary>
	void WindBlowManager(){
		switch(blowState){
		case BLOW_STATE.TO_PRE:
			preTimer = _preTime;
			blowState = BLOW_STATE.PRE;
			break;
		case BLOW_STATE.PRE:
			if(preTimer > 0){
				preTimer -= Time.deltaTime;
			}else{
				blowState = BLOW_STATE.BLOW;
			}
			WindTrailGenerateBothStars(3);
			CameraManager.Shake(1,0.5f);
			break;
		case BLOW_STATE.BLOW:
			CameraManager.Shake(3,1.0f);
			if(_blowingTime > 0){
				_blowingTime -= Time.deltaTime;
			}else{
				blowState = BLOW_STATE.TO_NONE;
			}
			if(BlowingRightward()){
				if(xPosMid > centerMarkXpos + changeDirectionWidth){
					blowState = BLOW_STATE.TO_NONE;
				}
			}else{
				if(xPosMid < centerMarkXpos - changeDirectionWidth){
					blowState = BLOW_STATE.TO_NONE;
				}
			}

			if(!_blockable){
				if(BlowingRightward()){
					if(blowAwaySp[b] > 0){
						if((bTr.position.x - aTr.position.x) > CharacterManager.upDist){
							blowState = BLOW_STATE.TO_NONE;
						}
					}
					if(blowAwaySp[a] > 0){
						if((aTr.position.x - bTr.position.x) > CharacterManager.upDist){
							blowState = BLOW_STATE.TO_NONE;
						}
					}
				}else{
					if(blowAwaySp[b] < 0){
						if((aTr.position.x - bTr.position.x) > CharacterManager.upDist){
							blowState = BLOW_STATE.TO_NONE;
						}
					}
					if(blowAwaySp[a] < 0){
						if((bTr.position.x - aTr.position.x) > CharacterManager.upDist){
							blowState = BLOW_STATE.TO_NONE;
						}
					}
				}

			}

			WindTrailGenerateBothStars(6);
			BlowForce();
			if(BlowingRightward()){
				Utility.Approach(ref blowAwaySpTogether, BLOW_AWAY_SP_TOGETHER_MAX, 10);
			}else{
				Utility.Approach(ref blowAwaySpTogether, -BLOW_AWAY_SP_TOGETHER_MAX, 10);
			}
			break;
		case BLOW_STATE.TO_NONE:
			Utility.Approach(ref blowAwaySpTogether, 0, 10);
			
			
			// While A's push decays, A's own xSpeed is nudged the same way at BLOW_AWAY_DE per
			// second.
			if(blowAwaySp[a] > 0){
				CharacterManager.xSpeed[a] += BLOW_AWAY_DE[a] * Time.deltaTime;
			}else if(blowAwaySp[a] < 0){
					CharacterManager.xSpeed[a] -= BLOW_AWAY_DE[a] * Time.deltaTime;
			}
			Utility.Approach(ref blowAwaySp[a], 0, BLOW_AWAY_DE[a]);

			Utility.Approach(ref blowAwaySp[b],0, BLOW_AWAY_DE[b]);
			// NONE is reached only when all three push speeds are exactly zero.
			if(blowAwaySp[a] == 0 && blowAwaySp[b] == 0 && blowAwaySpTogether == 0){
				blowState = BLOW_STATE.NONE;
			}
			break;
		case BLOW_STATE.NONE:
			break;
		}
		aTr.position += Vector3.right * (blowAwaySp[a]+ blowAwaySpTogether)*Time.deltaTime; 
		bTr.position += Vector3.right * (blowAwaySp[b]+ blowAwaySpTogether)*Time.deltaTime; 
		BApproachA();
	}
	/// <summary>
	/// During BLOW, while A holds input against the wind, B's target speed is its distance to a
	/// point 2 units downwind of A plus a random wobble; otherwise the target is zero. The speed
	/// eases toward the target and is clamped to ±15. Example: wind rightward, A at x=10, wobble 0,
	/// B at x=5 gives a target of (10+2−5)×1 = 7.
	/// </summary>
	void BApproachA(){
		// A random value below deltaTime is a chance of deltaTime per frame, so the wobble changes
		// about once per second.
		if(((Random.Range(0.0f, 1.0f)/Time.deltaTime) < 1)){ //평균 수행 틱
			bApproachOffsetWave = Random.Range(-1.0f, 1.0f) * B_APPROACH_OFFSET;
		}
		bApproachAspSet = 0;
		if(blowState == BLOW_STATE.BLOW){
			if(BlowingRightward()){
				if(CharacterManager.InputLeft()){
					bApproachAspSet = (aTr.position.x + B_APPROACH_OFFSET + bApproachOffsetWave - bTr.position.x) * B_APPROACH_SP_DIST_RATE;
				}
			}else{
				if(CharacterManager.InputRight()){
					bApproachAspSet = (aTr.position.x - B_APPROACH_OFFSET + bApproachOffsetWave - bTr.position.x) * B_APPROACH_SP_DIST_RATE;
				}
			}

		}
		Utility.Approach(ref bApproachAsp, bApproachAspSet, B_APPROACH_AC);
		Utility.LimitValue(ref bApproachAsp, -B_APPROACH_SP_MAX, B_APPROACH_SP_MAX);
		bTr.position += Vector3.right * bApproachAsp *Time.deltaTime;;
	}


	/// <summary>
	/// A resists by pressing against the wind. B resists only in a blockable gust, while A is
	/// upwind of B or less than 2 units downwind of it. Resisting drags that player's push toward
	/// zero (60 for A, 30 for B) and resets its timer. After 0.2 s for A or 0.5 s for B without
	/// resisting, the push lerps toward 35 for A or 65 for B in the wind's direction.
	/// </summary>
	void BlowForce(){
		blownAwayTimer[a] += Time.deltaTime;

		if(BlowingRightward()){
			if(CharacterManager.InputLeft()){
				Utility.Approach(ref blowAwaySp[a], 0f, BLOW_AWAY_DE_CONTROL[a]);
				blownAwayTimer[a] = 0;
			}else{
				//none
			}
		}else{
			if(CharacterManager.InputRight()){
				Utility.Approach(ref blowAwaySp[a], 0f, BLOW_AWAY_DE_CONTROL[a]);
				blownAwayTimer[a] = 0;
			}else{
				//none
			}
		}

		blownAwayTimer[b] += Time.deltaTime;
		if(BlowingRightward()){
			if((aTr.position.x < bTr.position.x + B_BLOWN_AWAY_OFFSET) && _blockable){
				Utility.Approach(ref blowAwaySp[b], 0f, BLOW_AWAY_DE_CONTROL[b]);
				blownAwayTimer[b] = 0;
			}else{
				//none
			}
		}else{
			if((aTr.position.x > bTr.position.x - B_BLOWN_AWAY_OFFSET) && _blockable){
				Utility.Approach(ref blowAwaySp[b], 0f, BLOW_AWAY_DE_CONTROL[b]);
				blownAwayTimer[b] = 0;
			}else{
				//none
			}
		}


		if(blownAwayTimer[a] >= BLOWN_AWAY_TIME[a]){
			if(BlowingRightward()){
				Utility.LerpApproach(ref blowAwaySp[a], BLOW_AWAY_SP_MAX[a], BLOW_AWAY_AC_LERP_RATE[a]);
			}else{
				Utility.LerpApproach(ref blowAwaySp[a], -BLOW_AWAY_SP_MAX[a], BLOW_AWAY_AC_LERP_RATE[a]);
			}
		}
		if(blownAwayTimer[b] >= BLOWN_AWAY_TIME[b]){
			if(BlowingRightward()){
				Utility.LerpApproach(ref blowAwaySp[b], BLOW_AWAY_SP_MAX[b], BLOW_AWAY_AC_LERP_RATE[b]);
			}else{
				Utility.LerpApproach(ref blowAwaySp[b], -BLOW_AWAY_SP_MAX[b], BLOW_AWAY_AC_LERP_RATE[b]);
			}
		}
	}
	public static bool BlowingRightward(){
		return directionState == DIRECTION.RIGHT || directionState == DIRECTION.TO_RIGHT;
	}
	/// <summary>
	/// Starts a gust only from NONE and not while the wind is turning; otherwise it only extends
	/// the duration. blockable and preTime are overwritten on every call, even one that starts
	/// nothing.
	/// </summary>
	public static void Blow(float t, float preTime= PRE_TIME_DEFUALT, bool blockable = true){
		_blockable = blockable;
		_preTime = preTime;
		
		if(blowState == BLOW_STATE.NONE && directionState != DIRECTION.TO_LEFT && directionState != DIRECTION.TO_RIGHT){
			blowState = BLOW_STATE.TO_PRE;
		}
		
		if(_blowingTime < t){
			_blowingTime = t;
		}
	
	}

	/// <summary>
	/// In RIGHT or LEFT the angle eases toward 60 degrees between gusts, 65 in PRE and 80 in BLOW.
	/// In PRE and BLOW it targets 90 instead once A is past Circle3FallingMark minus 100. The sign
	/// follows the direction.
	/// </summary>
	void WindDirectionManager(){
		switch(directionState){
			case DIRECTION.RIGHT:
			if(blowState == BLOW_STATE.PRE){
				if(aTr.position.z > Circle3FallingMark - toTopZoffSet){
					Utility.Approach(ref windDirectionY, -(90), TURNING_SP);
				}else{
					Utility.Approach(ref windDirectionY, -(PRE_WIN_DIRECTION), TURNING_SP);
				}
			}else if(blowState == BLOW_STATE.BLOW){
				if(aTr.position.z > Circle3FallingMark - toTopZoffSet){
					Utility.Approach(ref windDirectionY, -(90), TURNING_SP);
				}else{
					Utility.Approach(ref windDirectionY, -(MAX_WIN_DIRECTION), TURNING_SP);
				}
				
			}else{
				Utility.Approach(ref windDirectionY, -(NORMAL_WIN_DIRECTION), TURNING_SP);
			}
			
			if(blowState == BLOW_STATE.NONE){
				// && binds tighter than ||. With the centre at 0, a midpoint of 250 turns the wind
				// at once, while a midpoint of 0 turns it only after windChangeDirectionTimer runs
				// out; both cases wait for NONE.
				if(xPosMid > centerMarkXpos + changeDirectionWidth || xPosMid > centerMarkXpos - changeDirectionWidth && windChangeDirectionTimer <=0){
					directionState = DIRECTION.TO_LEFT;
				}
			}
			break;
			case DIRECTION.LEFT:
			if(blowState == BLOW_STATE.PRE){
				if(aTr.position.z > Circle3FallingMark - toTopZoffSet){
					Utility.Approach(ref windDirectionY, 90, TURNING_SP);
				}else{
					Utility.Approach(ref windDirectionY, PRE_WIN_DIRECTION, TURNING_SP);
				}
			}else if(blowState == BLOW_STATE.BLOW){
				if(aTr.position.z > Circle3FallingMark - toTopZoffSet){
					Utility.Approach(ref windDirectionY, 90, TURNING_SP);
				}else{
					Utility.Approach(ref windDirectionY, MAX_WIN_DIRECTION, TURNING_SP);
				}
			}else{
				Utility.Approach(ref windDirectionY, NORMAL_WIN_DIRECTION, TURNING_SP);
			}
			
			if(blowState == BLOW_STATE.NONE){
				if(xPosMid < centerMarkXpos - changeDirectionWidth || xPosMid < centerMarkXpos + changeDirectionWidth && windChangeDirectionTimer <=0){
					directionState = DIRECTION.TO_RIGHT;
				}
			}
			break;
		case DIRECTION.TO_RIGHT:
			// Swings to −60, settles in RIGHT and draws a wait of 30 to 60 seconds before the
			// timer can allow the next automatic turn.
			Utility.Approach(ref windDirectionY, - NORMAL_WIN_DIRECTION, TURNING_SP);
			if(windDirectionY <= - NORMAL_WIN_DIRECTION)	{	
				directionState = DIRECTION.RIGHT;
				windChangeDirectionTimer = Random.Range(WIND_CHANGE_TIME_MIN, WIND_CHANGE_TIME_MAX);
			}
			break;
		case DIRECTION.TO_LEFT:
			Utility.Approach(ref windDirectionY, NORMAL_WIN_DIRECTION, TURNING_SP);
			if(windDirectionY >= NORMAL_WIN_DIRECTION){	
				directionState = DIRECTION.LEFT;
				windChangeDirectionTimer = Random.Range(WIND_CHANGE_TIME_MIN, WIND_CHANGE_TIME_MAX);
			}
			break;
		}

		if(windChangeDirectionTimer > 0){
			windChangeDirectionTimer -= Time.deltaTime;
		}

	}

	/// <summary>
	/// Targets 300 during PRE and BLOW and 50 otherwise; after the blizzard ends it falls to zero
	/// whatever the gust state.
	/// </summary>
	void WindSpeedManager(){
		if(SnowBlizzardFinished){
			Utility.Approach(ref windSpeed, 0, 300);
		}else{
			if(blowState == BLOW_STATE.PRE || blowState == BLOW_STATE.BLOW){
				Utility.Approach(ref windSpeed, 300, TURNING_SP);
			}else{
				Utility.Approach(ref windSpeed, 50, TURNING_SP);
			}
		}

	}

	/// <summary>
	/// A trail spawns for each player when a random value is at most numPerSecond×deltaTime, which
	/// averages numPerSecond per second at ordinary frame rates. Trails are placed 2.2 (A) or 1.5
	/// (B) upwind of the player.
	/// </summary>
	void WindTrailGenerateBothStars(float numPerSecond){
		float aOffSet;
		float bOffSet;
		
		if(BlowingRightward()){
			aOffSet = -aSize;
			bOffSet = -bSize;
		}else{
			aOffSet = aSize;
			bOffSet = bSize;
		}
		if(((Random.Range(0.0f, 1.0f)/Time.deltaTime) <= numPerSecond)){ //평균 수행 틱numPerSecond보다 낮아야
			Transform windTrailA =  Instantiate(windTrailPrefab, aTr.position + new Vector3(aOffSet,0,0), Quaternion.identity) as Transform;
		}
		
		if(((Random.Range(0.0f, 1.0f)/Time.deltaTime) <= numPerSecond)){ //평균 수행 틱
			Transform windTrailB =  Instantiate(windTrailPrefab, bTr.position+ new Vector3(bOffSet,0,0), Quaternion.identity) as Transform;
		}
	}

	/// <summary>
	/// Within 30 units before Circle3FallingMark this only adds trails and shake. Past the mark,
	/// with circle 3 locked, nobody near a floor mark and the blizzard still running, it drives
	/// both pushes toward 30 downwind and lowers CharacterManager.upSpeed[b] by 50 per second.
	/// </summary>
	void UpDistModManager(){
		if(aTr.position.z > Circle3FallingMark - 30){
			if(!SnowBlizzardFinished){
				WindTrailGenerateBothStars(1);
				CameraManager.Shake(1,0.5f);
			}
		}
		
		if(aTr.position.z > Circle3FallingMark &&!SnowLevelCircleManager.Circle3Unlocked && !NearFloor() && !SnowBlizzardFinished){
			CameraManager.Shake(3,1.0f);
			if(topBlowTimer <=0){
				topBlowTimer = 10;
			}else{
				topBlowTimer -= Time.deltaTime;
			}
			
			if(BlowingRightward()){
				Utility.Approach(ref blowAwaySp[a], TOP_BLOW_AWAY_SP,50);
				Utility.Approach(ref blowAwaySp[b], TOP_BLOW_AWAY_SP,TURNING_SP);
			}else{
				Utility.Approach(ref blowAwaySp[a], -TOP_BLOW_AWAY_SP,50);
				Utility.Approach(ref blowAwaySp[b], -TOP_BLOW_AWAY_SP,TURNING_SP);
			}
			// The state is held in TO_NONE every frame here, so Blow cannot start a gust while
			// this push lasts.
			blowState = BLOW_STATE.TO_NONE;
			CharacterManager.upSpeed[b] -= 50* Time.deltaTime;
		}else{
			topBlowTimer = 0;
			upDistMod = 1.0f;
		}	
	}

	/// <summary>
	/// Looks up SnowCircles and gathers its SnowFloorMark children on every call; returns true as
	/// soon as any mark reports both players near it.
	/// </summary>
	public static bool NearFloor(){
		mySnowFloorMarks = GameObject.Find("SnowCircles").GetComponentsInChildren<SnowFloorMark>();
		for(int i = 0; i < mySnowFloorMarks.Length; ++i){
			if(mySnowFloorMarks[i].NearFloor){
				return true;
			}
		}
		return false;
	}
}
