/*
 * Runs a two-character flight game each frame: a player-steered character (index a, aTr), a
 * companion (index b, bTr) driven by scripted AI or by a second player, and two mirrored
 * reflection copies (indices a2, b2). Update calls the managers in a fixed order: VariableUpdate
 * recomputes separations and speed multipliers, StageManager advances the level state machine, the
 * camera updates, MovementManager changes xSpeed/upSpeed and moves the transforms,
 * ExpressionManager sets brightness, color and trails, InteractionManager handles faint, hit and
 * boost states, and ReflectionMove places the mirrors. Horizontal motion runs along world x and
 * "up" motion along world z. Many static fields (speeds, stages, hit flags, colors, input queries)
 * are shared with other scripts, which request hits, intents, colors and boosts through the public
 * static methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour {
	//Singleton Part+++
	static CharacterManager _insatnce;
	/// <summary>
	/// Lazily looks up the scene's CharacterManager with FindObjectOfType on first access and
	/// caches it; if none exists the cast yields null and the lookup is retried on the next access.
	/// </summary>
	public static CharacterManager instance{
		get{
			if (_insatnce == null) _insatnce = FindObjectOfType(typeof(CharacterManager)) as CharacterManager;
			return _insatnce;
		}
	}
	//Singleton Part---

	//0: for a
	//1: for b
	//2: for a's reflection
	//3: for b's reflecrion
	private const int a = 0; 
	/// <summary>
	/// Indices 0 and 1 address the two characters in every array; 2 and 3 address their reflections
	/// and are used only with the four-slot arrays (charTr, particle and renderer holders), not
	/// with xSpeed, upSpeed or isHit.
	/// </summary>
	private const int b = 1;
	private const int a2 = 2; 
	private const int b2 = 3;
	private Transform[] charTr = new Transform[4];
	/// <summary>
	/// Per-character multiplier on horizontal acceleration, rebuilt every frame in VariableUpdate
	/// from hit slowdown, ending, speeding, pre-stage and slow-mode factors; input, repulsion, wind
	/// and dance forces all scale by it.
	/// </summary>
	private float[] xSpeedDeltaMod = new float[2];
	/// <summary>
	/// Velocity along world x in units per second for each character; MovementManager adds
	/// xSpeed*deltaTime to the position, and other scripts may read or change it through the static
	/// field.
	/// </summary>
	public static float[] xSpeed = new float[2];
	/// <summary>
	/// Velocity along world z (the climbing direction) for each character; negative values mean
	/// falling. Start sets the player's to -aFallSpeedMax so the game begins with a fall.
	/// </summary>
	public static float[] upSpeed = new float[2];
	private float bSpeedMax = 20f;
	private float aAc = 20f;
	private float aDe = 40f;
	private float aSpeedDifMin = 2f;
	private float aSpeedDifMax = 30f;
	private float A_SPEED_PRE_MAX = 12f;
	private float aSpeedMaxMeteor = 20f;
	/// <summary>
	/// Base horizontal separation; xDistMax is this value times speedingHorizontalMod and sets
	/// where PlayerXSpeedDifMax and NPCNotGoingFar stop allowing the two characters to drift
	/// further apart.
	/// </summary>
	private float xDistMaxSet = 80f;
	private float xDistMaxMod = 1f;
	private float PRE_ACMOD_SET = 0.5f;
	private float bUpSpeedMax = 10f;
	private float aFallSpeedMax = 10f;
	private float aRiseSpeedMax = 20f;
	private float zDiffSet = 8f;
	private float aSpeedingSpeed = 35f;
	private float speedingUpSpeedDifMax = 30f;
	private float speedingZdistMax = 50;
	private float speedingZdistMin = 20;
	private float speedingbAcMod = 2f;
	/// <summary>
	/// Boost tuning per character, indexed like xSpeed: acceleration while boosting, deceleration
	/// afterwards, speed cap and maximum boost duration.
	/// </summary>
	private float[] boostAc = new float[2]{50,50};
	private float[] boostDe = new float[2]{20,30};
	private float[] boostSpeedMax = new float[2]{40,25};
	private Timer[] boostTimer = new Timer[2]{new Timer(0.5f),new Timer(0.5f)};
	private float[] upAc = new float[2]{20f, 15f};
	private float jumpSpeed = 5f;
	private float jumpSpeedHigh = 10f;
	/// <summary>
	/// Filled in Awake with every MeshRenderer under each of the four character transforms; ring
	/// alpha and tint are set through these arrays.
	/// </summary>
	private RingRdr[] ringMeshRdrs = new RingRdr[4]; //[0] is A's; [1] is B's, [2] is A's reflection, [3] is B's reflection

	/// <summary>
	/// While true the reflection copies are moved and rendered; VariableUpdate turns it off once b
	/// passes stageMark[0] and back on only while the stage is at most II and b is below that mark
	/// again.
	/// </summary>
	private bool showReflection = true;

	/// <summary>
	/// Inspector override; when set, VariableUpdate forces twoPlayerMod on every frame regardless
	/// of the title screen choice.
	/// </summary>
	public bool forcedTwoPlayerMod = false;
	/// <summary>
	/// When true, b is steered by the second player's input instead of by AI, and SetIntendedTarget
	/// does nothing.
	/// </summary>
	public static bool twoPlayerMod = false;

	public static Transform aTr;
	public static Transform bTr;
	public static Transform a2Tr;
	public static Transform b2Tr;
	public static STAGE gameStage;
	public static bool deathDisolveStarted = false;
	public static bool reachGround = false;
	private Transform snowStartMark;
	private float bSpeedMaxMod;
	private bool isGoingRight;
	public static float xDistMax;
	private float preAcMod;
	public static float upDist;
	private float bUpSpeedMaxMod;
	private float xDiff;
	private float xDist;
	private float zDiff;
	private float zDist;
	private float zPosMid;
	private float xSpeedDif;
	private float distance2D;
	private Vector3 aOriginScale;
	private float speedingLvDelay = 31f;
	private CameraManager cameraScript;
	public static float aSpeed;
	public static float bSpeed;
	public Transform[] stageMark; //[0]=1A, [1]=1B [2]=2A, [3]=2B [4]=3A, [5]=3B [6]=4A, [7]=4B [8]=5EndA, [9]=5EndB
	private bool elevateTryCounted = false;
	private int elevateTryCount = 0;
	private Transform AsteroidMarkTr;
	private Transform deathMarkTr;
	public static LV6STAGE Lv6Stage;
	private bool lv6FallCorountineStarted = false;
	private int asteroidHitCount = 0;
	/// <summary>
	/// Number of asteroid hits in the level VI ENTER phase before the next hit on b starts the
	/// fall: 3 with one player, 6 with two.
	/// </summary>
	private int asteroidHitCountMax
	{
		get
		{
			if(twoPlayerMod) return 3*2;
			else return 3;
		}
	}
	private bool asteroidHitCounted = false;
	private int deathHitCount = 0;
	private int deathHitCountMax = 2;
	private float maxBlurAmount = 1.2f;
	private float minBlurAmount = 0.8f;
	private float becomeBigDelay = 10f;
	private bool deathHitCounted = false;
	private bool becomeBig = false;
	private float deathBrightnessMod = 1f;
	private float lv6ReviveSpeedMaxMod = 1f;
	private Vector3 deathPos = Vector3.zero;
	private float reviveStartZpos = 0f;
	private float bRaiseSpeed = 0;
	private float aRaiseSpeed = 0;
	private float bRaiseAc = 20f;
	private float bRaiseDe = 30f;
	private float B_RAISE_SPEED_MAX = 20f;

	private float mergeRange = 0.1f;
	public bool isTesting = false;
	/// <summary>
	/// Counts successful lifts in the ATTEMPT stage; isTesting sets it to 1000, which makes
	/// StageManager leave ATTEMPT on the next frame.
	/// </summary>
	private int elevateCount = 0;
	private bool elevateCounted = false;
	public PlayerVerticalState playerVerticalState;
	private bool enterLevelV = false;

	/// <summary>
	/// Blend weight used by ReAttach: 1 means a keeps its own remembered up speed, 0 means it fully
	/// follows b's. Detach resets it to 1 and ReAttach lowers it over time.
	/// </summary>
	private float abUpSpeedDifRatio = 1f;
	private float abUpSpeedDifRatioReducingRate = 0.5f;
	private float abUpSpeedDifRatioReducingTimeDefualt = 2f;
	private float catchUpSpeedMod = 0.5f;
	private float aUpSpeedOld = 0f;
	private float FLOAT_HEIGHT = 1f;
	private bool layWave = false;
	private Transform wavePrefab
	{
		get
		{
			return WaveOnLake.instance.waveTriplePrefab;
		}
	}
	#region Intended Target Variables
	//INTENDED TARGET+++
	public static AISTATE AIState = AISTATE.REACT;
	/// <summary>
	/// Point b steers toward while in INTENT; y is always stored as 0 so only the x-z plane
	/// matters.
	/// </summary>
	private static Vector3 intendedTargetPos;
	/// <summary>
	/// When not null, MoveToIntendedTarget refreshes intendedTargetPos from this transform every
	/// frame so b chases a moving target.
	/// </summary>
	private static Transform intendedTargetTr;
	private float AIRotateLerpMod = 80f; //for rotating velocity's direction toward target
	/// <summary>
	/// Base distance at which the intent counts as reached; AIStateManager adds b's travel for the
	/// current frame to it.
	/// </summary>
	private static float AIreachRange;
	private float AIAc = 20f;
	private float AIDe = 40f;
	private static float AIspeedMin;
	private const float AIspeedMinDefualt = 20f;
	private const float AIreachRangeDefualt = 1f;
	#endregion

	private const int ItoII = 0;
	private const int IItoIII = 1;
	private const int IIItoIV = 2;
	private const int IVtoV = 3;
	private const int VtoVI = 4;
	/// <summary>
	/// Countdown for the current intent; INTENT switches to TOREACT when it reaches zero even if
	/// the target was not reached.
	/// </summary>
	public static Timer intentionTimer;

	private bool levelVIhasBeenHit = false;
	private Timer hitAttractionRecoverTime = new Timer(20f);
	private float snowFallingTimer = 0f;
	private readonly float hideBeindTargetOffSet = 3f;
	private float snowFallingMaxTime = 3f;
	private float PRE_B_SPEED_MAX = 10f;
	private float PRE_B_SPEED_RUN_MAX = 20f;
	private float PRE_B_AC = 20f;
	private float PRE_B_APPROACH_DIST = 35f;
	/// <summary>
	/// Cached on the first DarkAreaSeekingLight call; positions of all objects tagged
	/// DarkAreaLight, in the same order as darkAreaScripts.
	/// </summary>
	private Vector3[] darkAreaLightPos;
	private LightStar[] darkAreaScripts;
	private float DARK_SEEKING_AC_MAX = 20f;
	private float darkSeekingAcMod = 0.5f;
	private float DARK_SEEKING_DIST_MIN = 30f;
	/// <summary>
	/// Cached on the first SpeedingSeekingLight call; every posHolders position of every
	/// SpeedingLightGenerator in the scene, flattened into one array.
	/// </summary>
	private Vector3[] SpeedingLightsPos;
	private float speedingMaxAcHorizontal = 50f;
	private float speedingAttractionMod = 1000f;
	private float npcFriction = 1f;
	private float fearRange = 0.5f;
	/// <summary>
	/// Five-second cooldown between RunAway triggers; it keeps decreasing below zero between
	/// triggers.
	/// </summary>
	private Timer runAwayColdDown = new Timer(5f);
	private float runAwayDistX = 15;
	private float runAwayDistZ = 10;
	/// <summary>
	/// RunAway only flees rightward while b is left of RUN_RIGHT_BOUNDARY (-85) and only flees
	/// leftward while b is right of RUN_LEFT_BOUNDARY (100).
	/// </summary>
	private float RUN_LEFT_BOUNDARY = 100;
	private float RUN_RIGHT_BOUNDARY = -85;
	private float RUN_AWAY_HEIGHT_MAX = 400;
	private float RUNAWAY_BOUNDARY = 100;
	private int runAwayTriggerCount = 0;
	private readonly float repulsionMax = 20f;
	private readonly float repulsionDeMod = 240f; //should times character's xSpeed
	private readonly float repulsionAcMod = 120f;
	private float repulsionAc;
	private readonly float attractionMax = 20f;
	private readonly float attractionAcModLow = 60f;
	private readonly float attractionAcModHigh = 100f;
	private float attractionAc;
	private readonly float windAcMod = 3f;
	private readonly float windAcMax = 10f;
	private float windAc;
	private Timer danceDelayTimer = new Timer(1f);
	private readonly float danceAcMax = 10f;
	private readonly float danceAcMod = 0.5f;
	private float danceAc;
	private const float BOUNDARY_LEFT_DEFAULT = -329f;
	private const float BOUNDARY_RIGHT_DEFAULT = 373f;
	/// <summary>
	/// Width of the soft zone outside the default boundary; PlayerStagePreBoundary's allowed
	/// outward speed falls to zero across it.
	/// </summary>
	private float BOUNDARY_BUFFER = 20f;
	private float boundaryWithdrawRange = 50f;


	#region Lv1~?
	//Level1+++
	private Transform Lv1BoundaryLeftTr;
	private Transform Lv1BoundaryRightTr;
	//Level1---

	//Level3+++
	private Transform Lv3BoundaryLeftTr;
	private Transform Lv3BoundaryRightTr;
	//Level3---

	//Level5+++
	private Transform Lv5BoundaryLeftTr;
	private Transform Lv5BoundaryRightTr;
	//Level5---
	#endregion
	//+++EndEvent+++/
	private Transform _endStraightUpPoint;
	/// <summary>
	/// Found by name on first access and cached; MIRRORCROSS switches to STRAIGHTUP once b passes
	/// its z.
	/// </summary>
	private Transform EndStraightUpPoint{
		get{
			if(_endStraightUpPoint == null) _endStraightUpPoint = GameObject.Find ("EndToFadeMark").transform;
			return _endStraightUpPoint;
		}
	}
	private Transform _topPointTr;
	/// <summary>
	/// Found by name on first access and cached; its x is the final mirror axis and its z is where
	/// the ending stops climbing.
	/// </summary>
	private Transform TopPointTr{
		get{
			if(_topPointTr == null) _topPointTr = GameObject.Find("EndTowerTop").transform;
			return _topPointTr;
		}
	}
	/// <summary>
	/// Current x of the vertical line b is mirrored across during the ending; MirrorAxis moves it
	/// along a parabola in zPosMid toward mirrorAxisXTarget.
	/// </summary>
	private float mirrorAxisX;
	private float axisXDiffStart;
	private float zEndStart;
	private float zEndTop;
	/// <summary>
	/// Parabola coefficient from EndStateManager's PRE step, chosen so the axis starts at the
	/// characters' midpoint and reaches the target x at zEndTop.
	/// </summary>
	private float axisModA;
	private float axisModB;
	private int powerMirrorApproachCurve = 2;
	public static EndState endState = EndState.PRE;
	private float mirrorAxisXTarget;
	private float mirrorOldSp;
	private float mirrorSp;
	private Timer mirrorSwitchTimer = new Timer(10f); //to smooth out reverse of mirror x speed
	private Timer endBackToTitleTimer = new Timer(20f);
	private readonly float END_ZOOM_TIME = 12f;
	/// <summary>
	/// Zoom progress from 0 to 1 during EndState.LIGHTENED, read by other scripts; Awake resets it
	/// because statics keep their values across scene loads.
	/// </summary>
	public static float endZoomProcessRatio = 0f;
	private float endZoomTimer = 0f;
	private float endLightRangeSpeed = 5f;
	private float endLightRangeSpeedAc = 5f;
	/// <summary>
	/// Radius of the ending light, growing with an accelerating rate in EndLightingRangeExpand;
	/// Start resets it to zero.
	/// </summary>
	public static float endLightenedRange = 0f;
	private float endUpSpeedMaxMod = 1f;
	private float endUpSpeedMaxMod_MAX = 1.5f;
	private float endUpSpeedMaxModBoostAc = 0.5f;
	private bool endingSlowingDown = false;
	private float endingStartSlowRange = 30f;
	private float endingSlowingDownUpSpeedOrigin = 0f;
	private float endingSlowingDownTimer = 0f;
	private Timer fadeEnergyFlowTimer = new Timer(0.01f);
	private float endAcMod = 1;
	private const float END_FADE_MOD_MAX_BEFORE_EXPLOSION = 1.3f;
	private float distMaxEndMod = 1f;
	private float distMaxEndModStart = 3f;
	private float lerpToMirrorPosRate = 1f;
	private float crossPlayerAttraction;
	private float crossPlayerAttractionAc = 10f;
	private float crossPlayerAttractionDe = 5f;
	//EndEvent---/

	public static bool isFromLv4 = false;
	private float fromLv4RisingDelay = 1f;
	private float fromLv4SpeedDe = 5f;
	private float _2PModFromLv4SpeedDe = 1f;
	private float bSavingMentorDivingSpMod = 1f;
	private int NPCJumpCount = 0;
	/// <summary>
	/// In the pre-stage bounce cycle, the number of bounces counted before the counter resets;
	/// NPCJump rerolls it to 2 or 3 on each reset.
	/// </summary>
	private int NPCJumpHighIndex = 3; //only these numbers of jump will be high
	/// <summary>
	/// Target for upDist, the range within which both characters count as close enough to fly;
	/// UpDistManager chooses it per stage.
	/// </summary>
	private float upDistSet = 20;
	private float upDistMod = 1f;
	private float zDiffSin = 0f;

	//checkpoint+++/
	public static float checkPointZPos;
	//checkpoint---/
	#region adhoc+++
	private float checkPointUpAc = 5f;
	private float checkPointUpSpeed = 0f;
	private float checkPointUpSpeedMax = 20f;
	#endregion adhoc---
	/// <summary>
	/// Widens horizontal limits and acceleration during stage IV: it rises toward 2.5 at 1 per
	/// second there and returns toward 1 elsewhere.
	/// </summary>
	private float speedingHorizontalMod = 1f;
	private float speedingHorizontalModSet = 2.5f;
	private float speedingHorizontalModAc = 1f;

	#region Interaction Variables
	//INTERACTION+++
	//slow maneger variables
	private float slowModSet = 0.3f;
	//slow manager variables

	//faint manager variables
	private bool isFaint = false;
	/// <summary>
	/// Set by other scripts; while isInMyst is true and isInLight false, faintTime drains.
	/// FaintManager clears isInLight every frame, so a light must set it again each frame.
	/// </summary>
	public static bool isInMyst;
	public static bool isInLight;
	private Timer faintTime = new Timer(3f);
	private Transform[] haloTr = new Transform[2];
	private float HALO_SCALE_ORIGIN = 2f;
	private float HALO_SCALE_MIN = 0.3f;
	//faint manager variables end

	//hit manager variables
	public static bool[] isHit;
	private static bool[] hitInitiate;
	private static bool[] hitForceEnd;
	private float hitUpSpeedMax = -5f;
	private Timer[] hitTime = new Timer[2]{new Timer(1.5f), new Timer(3f)}; //for 0, because we need SaveMentor's intent to move backward after, we need hitTime to be smaller then savingMentorDelay(so that intent 's priority is higher at the end. For index 1, we have no intent for it to move backward, so that we can have a higher value
	private Timer loopSaveTimer;
	private float aHitSpeedMod = 1f;
	private float bHitSpeedMod = 1f;
	private float hitSpeedModMin = 0.3f;
	private float hitSpeedModLerp = 5f;
	private float savingMentorDelay = 1f;
	//hit manager variables end

	//speeding lightboost manager+++/
	private static bool reviveATrHit = false;
	public static float playerReviveHitSpeed = 0f;
	//speeding lightboost manager---/

	//INTERACTION---
	#endregion
	#region EXPRESSION Variables
	//EXPRESSION+++
	//motionBlur manager
	private float motionBlurAmount = 0f;
	private MotionBlur motionBlurScript;
	//motionBlur manager end

	public static float controlBrightnessMod = 1f;
	public readonly float controlBrigntnessModMin = 0.2f;
	private float controlBrightnessModLerpRate = 7.5f;
	private float ringsBrightnessMod = 0f;
	private ParticleSystem[] sparkPar = new ParticleSystem[4];
	private ParticleSystem[] shortTrailPar = new ParticleSystem[4];
	private ParticleSystem[] trailPar = new ParticleSystem[4];
	private ParticleSystem[] hitSparkPar = new ParticleSystem[4];
	private SpriteRenderer[] coreWhiteSprtRdr = new SpriteRenderer[4];
	private SpriteRenderer[] skeletonRdr = new SpriteRenderer[4];
	private SpriteRenderer[] starShapeRdr = new SpriteRenderer[4];
	private SpriteRenderer[] starShapeLitRdr = new SpriteRenderer[4];
	private SpriteRenderer[] cloudTexture = new SpriteRenderer[4];
	private float[] trailParEmissionRate = new float[4];
	private float[] shortTrailParEmissionRate = new float[4];
	private float aParticleMod; 
	private float bParticleMod;
	public Material NormalMat;
	public Material SnowMat;
	private float mirrorBrightnessMod = 0.4f;
	//Brightness Manager Variables
	private float aBrightness = 1f; 
	private float bBrightness = 1f;
	private float reviveHitBrightnessMod = 1f;
	private float REVIVE_HIT_BRIGHTNESS_ADD_SET = 1.5f;
	private float REVIVE_HIT_BRIGHTNESS_LOSE_RECOVER_AC = 3f;
	private float aCoreBrightness = 1f;
	private float bCoreBrightness = 1f;
	public static float endBurningBrightnessMod = 1f;
	private float brightnessHeartBeatMod;
	private float heartBeatRate = 5f;
	private float heartBeatPhase = 0f;
	//Credit's End Control
	[HideInInspector]
	public float endPhantomDelay = 5f;
	private float PHANTOM_CONTROL_BRIGHTNESS = 0.1f;
	private float phantomControlBrightnessAddition = 0f;

	//Control 1P Brightness
	private Timer controlReleasedTimer = new Timer(0.1f);

	//Control 2P Brightness
	private Timer controlReleasedTimer2P = new Timer(0.1f);
	private float controlBrightnessMod2P = 1f;

	//BrightnessManager's faintBrightnessMod
	private float faintBrightnessMod = 1f;
	private float faintBrightnessModMin = 0.1f;
	//BrightnessManager's hitBrightnessMod
	private float[] hitBrightnessMod = new float[2]{1f, 1f};
	private float hitBrightnessModMin = 0.1f;
	private float hitBrightnessLerp = 5f;
	private readonly float OUTSHAPE_LIT_BRIGHTNESS_MOD = 0.4f;

	//Energy Transmit Manager Variables
	private float bEnergyBrightnessMod;
	private bool energyTransitAlready = false;
	private float bEmitChance = 0f;
	private Timer energyRefillTimer = new Timer(5f);

	#region trail color change and brightness
	private TrailRenderer[] trailRdr = new TrailRenderer[4];
	#region color manager
	//Color Manager variables
	private Color[] colorCurrent = new Color[2];
	/// <summary>
	/// Target color per slot. Start replaces it with a four-element array so ColorManager can copy
	/// slots 0 and 1 into 2 and 3 for the reflections each frame.
	/// </summary>
	private static Color[] colorSet = new Color[2];
	public static Color[] colorSetDefault = new Color[]{Color.cyan, Color.cyan};
	private float colorLerpRate = 2f;
	/// <summary>
	/// Shared by all color overrides; while positive, ColorManager keeps the override in colorSet,
	/// and when it runs out slots 0 and 1 return to colorSetDefault.
	/// </summary>
	private static Timer colorChangingTimer = new Timer(2f); //the seconds this change will take
	//for LV6
	public static readonly Color meteorCyanColor = new Color(58f/255f, 96f/255f, 112f/255f);
	private Color quietSnowLevelDefualtColor = Color.white;
	//for LV6
	#endregion

	#region trail manager
	//BrightnessManager's trail lifetime transition
	private float[] currentTrailLife = new float[]{trailLife[0][0], trailLife[1][0]};
	//define basic trail life model
	private static readonly float[][] trailLife = new float[][]{new float[]{8, 8, 8, 6, 4, 3, 1, 0},
		new float[]{0.5f, 1, 2, 6, 7, 8, 9, 9}};
	private float trailToParMod = 0.6f;
	private float trailLifeMode = 1f;
	private float trailDelta = 0.05f; 

	#endregion
	#endregion

	//EXPRESSION---
	#endregion
	#region POWER READOUT
	//POWER READOUT+++
	private const float speedingTrailBoostSpMAX = 40f;
	/// <summary>
	/// Extra upward speed from BoostSpeed per character, added to z each frame by
	/// SpeedingLightBoostManager.
	/// </summary>
	public static float[] speedingBoostSp = new float[2] {0f,0f};
	public static bool[] isBoosting = new bool[2]{false,false};
	/// <summary>
	/// Extra upward speed gained from the other character's trail in TrailBoostInstance, capped at
	/// speedingTrailBoostSpMAX.
	/// </summary>
	public static float[] speedingTrailBoostSp = new float[2] {0f,0f};

	//POWER READOUT---
	#endregion

	#region input control
	//InputWrapper+++
	private static string axisLeft;
	private static string axisRight;
	public static Vector2 touchPosLeft;
	public static Vector2 touchPosRight;
	//InputWrapper---
	#endregion
	#region control schema
	public static iOS_CONTROL_SCHEME iOSControlScheme = iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
	private const float TOUCH_AREA_HORIZONTAL_SPLIT_RATIO = 0.33f;
	#endregion
	public static bool swipeControl = true;

	/// <summary>
	/// Resets the static stage flags because static fields keep their values when the scene
	/// reloads, then caches scene objects that are looked up by name, so those objects must exist
	/// under exactly these names.
	/// </summary>
	void Awake () {
		isFromLv4 = false;
		reachGround = false;
		gameStage = STAGE.PRE;

		#region Initiate Scene

		#region ohterObjectHolder
		snowStartMark = GameObject.Find("StormStartMark").transform;
		AsteroidMarkTr = GameObject.Find ("AsteroidMark").transform;
		deathMarkTr = GameObject.Find ("DeathMark").transform;

		#region boundaryHolders
		//Level1
		Lv1BoundaryLeftTr = GameObject.Find("Lv1_LeftBoundary").transform;
		Lv1BoundaryRightTr = GameObject.Find("Lv1_RightBoundary").transform;
		//Level3
		Lv3BoundaryLeftTr = GameObject.Find("Lv3_LeftBoundary").transform;
		Lv3BoundaryRightTr = GameObject.Find("Lv3_RightBoundary").transform;
		//Level5
		Lv5BoundaryLeftTr = GameObject.Find("Lv5_LeftBoundary").transform;
		Lv5BoundaryRightTr = GameObject.Find("Lv5_RightBoundary").transform;
		#endregion
		#endregion
		motionBlurScript = Camera.main.GetComponent<MotionBlur>();
		cameraScript = Camera.main.GetComponent<CameraManager>();

		// Must run before any input query so the trigger axis names are set.
		SetupPS4Input ();

		aTr = Utility.GetATr();
		bTr = Utility.GetBTr();
		a2Tr = GameObject.Find("Char1_2").transform;
		b2Tr = GameObject.Find("Char2_2").transform;
		charTr[a] = aTr;
		charTr[b] = bTr;
		charTr[a2] = a2Tr;
		charTr[b2] = b2Tr;
		#endregion

		// Needs all four entries of charTr assigned just above; writing through the array element
		// stores into the RingRdr struct held in the array, not into a copy.
		for(int i = 0; i < ringMeshRdrs.Length; i ++)
		{
			ringMeshRdrs[i].rdrs = charTr[i].GetComponentsInChildren<MeshRenderer>();
		}

		//+++EndEvent+++
		endZoomProcessRatio = 0f;
	}

	/// <summary>
	/// Runs after every Awake, so the character transforms and ring renderers found there are
	/// available to BrightnessSetUp; resets the remaining shared statics for a new run.
	/// </summary>
	void Start () {
		#region Initialization
		upDist = upDistSet;
		TrailList.Initialize();
		xDistMax = xDistMaxSet;
		xSpeed = new float[2]{0,0};
		upSpeed = new float[2]{0,0};
		Lv6Stage = LV6STAGE.PRE;
		endState = EndState.PRE;
		// Must come before the halo lookups and particle use below, since it fills the particle
		// and sprite holder arrays that later managers index every frame.
		BrightnessSetUp();
		#region ManagerStateInitials
		playerVerticalState = PlayerVerticalState.FALL;
		#endregion

		endLightenedRange = 0;
		upSpeed[a] = -aFallSpeedMax;
		checkPointZPos = float.NegativeInfinity;
		intentionTimer = new Timer(0f);
		isInMyst = false;

		isHit = new bool[2];
		hitInitiate = new bool[2];
		hitForceEnd = new bool[2];

		speedingBoostSp = new float[2] {0f,0f};
		isBoosting = new bool[2]{false,false};
		speedingTrailBoostSp = new float[2] {0f,0f};
		haloTr[0] = charTr[0].Find ("Halo");
		haloTr[1] = charTr[1].Find ("Halo");

		// Four slots so ColorManager can mirror the character colors into the reflection slots 2
		// and 3.
		colorSet = new Color[4]{Color.cyan, Color.cyan, Color.cyan, Color.cyan};
		endBurningBrightnessMod = 1f;
		reviveATrHit = false;
		playerReviveHitSpeed = 0;
		deathDisolveStarted = false;
		aOriginScale = aTr.localScale;
		controlBrightnessMod = 1f;

		#endregion


	}
	// Update is called once per frame
	void Update () {
		#region Update Functions Called
		// Order matters: VariableUpdate computes the separations and multipliers the later
		// managers read in the same frame, and StageManager changes the stage before movement and
		// expression react to it.
		VariableUpdate();
		StageManager();
		cameraScript.CameraUpdate();
		MovementManager();
		ExpressionManager();
		InteractionManager();
		ReflectionMove();
		SnowLevelParticleChange();
		#endregion
	}

	#region CharacterManagerUpdateFunctions
	/// <summary>
	/// Rebuilds per-frame derived values. Signs follow a minus b: a at x = 10 and b at x = 4 give
	/// xDiff = 6 (a to the right) and xDist = 6; zDiff &gt; 0 means a is above b.
	/// </summary>
	void VariableUpdate()
	{
		aSpeed = new Vector2(xSpeed[a], upSpeed[a]).magnitude;
		bSpeed = new Vector2(xSpeed[b], upSpeed[b]).magnitude;

		//to turn off showReflection flags
		if (showReflection && bTr.position.z > stageMark[0].position.z) showReflection = false;
		if(!showReflection && gameStage <= STAGE.II && bTr.position.z < stageMark[0].position.z) showReflection = true;

		#region Two Player Mod
		if (forcedTwoPlayerMod) twoPlayerMod = true;
		else twoPlayerMod = TitleScreenManager.twoPlayerMode;
		#endregion

		#region Distance and Diff
		xDiff = aTr.position.x - bTr.position.x;
		xDist = Mathf.Abs (xDiff);
		zDiff = aTr.position.z - bTr.position.z;
		zDist = Mathf.Abs (zDiff);
		zPosMid = (aTr.position.z + bTr.position.z) / 2f;
		xSpeedDif = xSpeed[a]-xSpeed[b];

		distance2D = Vector2.Distance (new Vector2(aTr.position.x, aTr.position.z), new Vector2(bTr.position.x,bTr.position.z));
		#endregion

		#region StageDependentMeasures
		#region preAcMod
		if (gameStage == STAGE.PRE)
		{
			preAcMod = PRE_ACMOD_SET;
		}
		else preAcMod = 1f;
		#endregion
		//for lv2+HitMod
		xSpeedDeltaMod [0] = aHitSpeedMod * endAcMod * speedingHorizontalMod * preAcMod * SlowModManager.acMod;
		xSpeedDeltaMod [1] = bHitSpeedMod * endAcMod * speedingHorizontalMod * SlowModManager.acMod;

		// Scales b's allowed up speed; the level VI revive value 3 and slow mode from
		// SlowModManager both act here.
		bUpSpeedMaxMod = endUpSpeedMaxMod * lv6ReviveSpeedMaxMod * SlowModManager.upSpMod;
		xDistMaxMod = speedingHorizontalMod;
		xDistMax = xDistMaxMod * xDistMaxSet;
		//Up Dist Manager
		if(gameStage == STAGE.V)upDistMod = SnowLevelManager.upDistMod;
		else upDistMod = 1f;

		// During the final ending states b's allowed horizontal speed becomes 0, so the clamps in
		// NPCReact and TOREACT stop its sideways motion.
		if (endState == EndState.STRAIGHTUP ||
			endState == EndState.LIGHTENED ||
			endState == EndState.END)
			bSpeedMaxMod = 0f;
		else bSpeedMaxMod = SlowModManager.acMod;

		#endregion
	}

	#region GamePlayUpdateFunctions
	/// <summary>
	/// Advances gameStage at most one step per frame, mostly when b passes the matching stageMark
	/// z; stage III waits for Level3Finished and a delay, and stage VI hands control to the
	/// LV6STAGE machine.
	/// </summary>
	void StageManager()
	{
		#region level manager
		switch (gameStage) {
			case STAGE.PRE:
				if (Elevating ())
					gameStage = STAGE.ATTEMPT;
				break;
			case STAGE.ATTEMPT:
				if (!(Elevating () && zDiff > 10f)) {
					elevateCounted = false;
				} else if (!elevateCounted) {
					elevateCounted = true;
					elevateCount++;
				}
				if (!Elevating ()) {
					elevateTryCounted = false;
				} else if (!elevateTryCounted) {
					elevateTryCounted = true;
					elevateTryCount++;
				}
				if (elevateCount > 0 || elevateTryCount > 5)
					gameStage = STAGE.I;
				break;

			case STAGE.I:
				if (bTr.position.z > stageMark [ItoII].position.z)
					gameStage = STAGE.II;
				break;
			case STAGE.II:
				if (bTr.position.z > stageMark [IItoIII].position.z)
					gameStage = STAGE.III;
				break;
			// After Level3Finished reports done, waits speedingLvDelay seconds (31 by default) of
			// game time before switching to stage IV.
			case STAGE.III:
				if (Level3Finished.isFinished) {
					if (speedingLvDelay > 0)
						speedingLvDelay -= Time.deltaTime;
					else
						gameStage = STAGE.IV;
				}
				break;
			case STAGE.IV:
				if (bTr.position.z > stageMark [IVtoV].position.z)
					gameStage = STAGE.V;
				break;
			case STAGE.V:
				if (bTr.position.z > stageMark [VtoVI].position.z)
					gameStage = STAGE.VI;
				break;
			case STAGE.VI:
				LV6StageManager ();
				break;
			case STAGE.END:
				break;

		}
		#endregion
	}

	/// <summary>
	/// Level VI sub-states: PRE until b passes the asteroid mark, ENTER while asteroid hits
	/// accumulate, FALL during the scripted coroutine, REVIVE while climbing to the death mark,
	/// then DEATH.
	/// </summary>
	void LV6StageManager()
	{
		switch (Lv6Stage) {
		case LV6STAGE.PRE:
			if (bTr.position.z > AsteroidMarkTr.position.z)
				Lv6Stage = LV6STAGE.ENTER;
			break;
		case LV6STAGE.ENTER:
			if (asteroidHitCount < asteroidHitCountMax) {
				// Each hit counts once: the flag stays set until neither character is hit. Blur
				// grows with the count; with a maximum of 3 hits it is 0.8, about 0.93 and about
				// 1.07 for the first three hits.
				if (!asteroidHitCounted) {
					if (isHit [0] || isHit [1]) {
						asteroidHitCounted = true;
						motionBlurAmount = minBlurAmount + (maxBlurAmount - minBlurAmount) * asteroidHitCount / asteroidHitCountMax;
						asteroidHitCount++;
					}
				}
				if (asteroidHitCounted && !isHit [0] && !isHit [1])
					asteroidHitCounted = false;
			} else {
				// Once the count is full, a hit on a only maxes the blur, while a hit on b also
				// starts the fall sequence.
				if (isHit [0]) {
					motionBlurAmount = maxBlurAmount;
				} else if (isHit [1]) {
					motionBlurAmount = maxBlurAmount;
					Lv6Stage = LV6STAGE.FALL;
				}
			}
			break;
		// Starts LV6Falling once; the raise speeds set by BTrRaise move both characters along
		// their local forward axis each frame while falling.
		case LV6STAGE.FALL:
			if (!lv6FallCorountineStarted) {
				lv6FallCorountineStarted = true;
				StartCoroutine ("LV6Falling");
			}
			aTr.Translate (Vector3.forward * aRaiseSpeed * Time.deltaTime);
			bTr.Translate (Vector3.forward * bRaiseSpeed * Time.deltaTime);
			break;
		case LV6STAGE.REVIVE:
			EndFadeAndEnergyTransmission();
			// The enlargement starts only after becomeBigDelay has run out and b has been hit, and
			// a grows toward scale 5 only while b is not hit.
			becomeBigDelay -= Time.deltaTime;
			if(!becomeBig && isHit[1]&&becomeBigDelay <= 0f) becomeBig = true;
			float becomeBigSize = 5f;
			if(becomeBig && !isHit[1]) aTr.localScale = Vector3.Lerp(aTr.localScale, becomeBigSize*Vector3.one, 1f*Time.deltaTime);

			lv6ReviveSpeedMaxMod = 3f; //nearly recover speed

			// Crossing the death mark slows time, starts the dissolve coroutine and locks the
			// stage to DEATH; deathDisolveStarted keeps this from running twice.
			if (bTr.position.z > deathMarkTr.position.z && !deathDisolveStarted) {
				GameController.SetTimeScaleBase (.3f, .5f);
				StartCoroutine ("DeathDisolve");
				deathDisolveStarted = true;
				Lv6Stage = LV6STAGE.DEATH;
				sparkPar[0].enableEmission = false;
			}
			break;
		case LV6STAGE.DEATH:
			EndFadeAndEnergyTransmission();
			break;
		}
	}

	/// <summary>
	/// Fades deathBrightnessMod from 1 to at most 0 in about 0.2 seconds of unscaled time, so
	/// slowed time does not stretch it; the later WaitForSeconds use scaled time, then the stage
	/// becomes END and a shrinks to scale 2.3.
	/// </summary>
	IEnumerator DeathDisolve() {
		DeathDissolveParticle.play = true;

		while (deathBrightnessMod > 0) {
			deathBrightnessMod -= Time.unscaledDeltaTime * 5;
			yield return null;
		}
		yield return new WaitForSeconds(5f);
		GameController.SetTimeScaleBase (.5f, .1f);
		yield return new WaitForSeconds(10f);
		gameStage = STAGE.END;
		while(aTr.localScale.x > 2.3f)
		{
			aTr.localScale -= Vector3.one*1f*Time.deltaTime;
			yield return null;
		}
		aTr.localScale = 2.3f * Vector3.one; //so that it can reach the reenter range
	}

	/// <summary>
	/// Scripted fall: four energy flows from a to b and three BTrRaise bursts spread over 17.7
	/// seconds of scaled time, after which time scale returns to 1 and REVIVE begins, remembering
	/// a's z as the start of the brightness ramp.
	/// </summary>
	IEnumerator LV6Falling()
	{
		GameController.SetTimeScaleBase (.7f, .5f);
		yield return new WaitForSeconds(2.5f);
		EmitEnergyFlow.Emit (aTr, bTr, 135f, 15, 1, 1);
		StartCoroutine ("BTrRaise");

		yield return new WaitForSeconds(3);
		EmitEnergyFlow.Emit (aTr, bTr, 135f, 15, 1, 1);
		StartCoroutine ("BTrRaise");

		yield return new WaitForSeconds(2);
		EmitEnergyFlow.Emit (aTr, bTr, 135f, 15, 1, 1);
		yield return new WaitForSeconds(1);
		EmitEnergyFlow.Emit (aTr, bTr, 135f, 15, 1, 1);
		StartCoroutine ("BTrRaise");

		yield return new WaitForSeconds(9.2f);
		GameController.SetTimeScaleBase (1f, .5f);
		Lv6Stage = LV6STAGE.REVIVE;
		reviveStartZpos = aTr.position.z;
	}

	/// <summary>
	/// Ramps bRaiseSpeed up at 20 per second to 20 (about one second), dragging aRaiseSpeed up with
	/// it, then brakes b at 30 per second to 0 and then a. Overlapping instances share these
	/// fields, so a second burst adds to the first.
	/// </summary>
	IEnumerator BTrRaise()
	{
		while (bRaiseSpeed < B_RAISE_SPEED_MAX) {
			bRaiseSpeed += bRaiseAc * Time.deltaTime;
			if (bRaiseSpeed > aRaiseSpeed)
				aRaiseSpeed = bRaiseSpeed;
			yield return null;
		}
		while (bRaiseSpeed>0) {
			Approach (ref bRaiseSpeed, 0f, bRaiseDe);
			yield return null;
		}
		while (aRaiseSpeed > 0) {
			Approach(ref aRaiseSpeed, 0, bRaiseDe);
			yield return null;
		}
	}
	/// <summary>
	/// Horizontal control runs first, then b's AI, then the player's vertical state; the position
	/// update at the end uses the speeds all of them produced.
	/// </summary>
	void MovementManager()
	{
		#region Player Manager
		#region Horizontal (mainly automatic elevation)
		PlayerMove();
		#endregion Horizontal Manager
		#region Vertical 
		AIStateManager();
		PlayerVerticalStateManager();
		UpDistManager();
		ZDiffSetManager();
		#endregion Vertical Manager
		#endregion Player Manager
		#region PlayerMovementTest
		if (isTesting) elevateCount = 1000;
		#endregion PlayerMovementTest
		#region endManager
		if (gameStage == STAGE.END) EndStateManager();
		#endregion
		#region EndMoveManager
		// In LIGHTENED and END the speeds are not integrated; EndStateManager lerps both
		// characters toward the tower top instead.
		if(endState != EndState.LIGHTENED && endState != EndState.END)
		{
			#region Player Movement
			aTr.position = aTr.position + Vector3.right * xSpeed[a] * Time.deltaTime;
			aTr.position = aTr.position + Vector3.forward * upSpeed[a] * Time.deltaTime;

			bTr.position = bTr.position + Time.deltaTime * Vector3.right * xSpeed[b];
			bTr.position = bTr.position + Time.deltaTime * Vector3.forward * upSpeed[b];
			#endregion
		}


		#endregion
	}
	void PlayerMove()
	{	
		PlayerHortizontalControl();
		PlayerVerticalAuto();
		CheckPointRise();
	}
	/// <summary>
	/// Once reachGround is set, pushes a toward b at 20 per second while their relative speed is
	/// still below 20 in that direction.
	/// </summary>
	public void PlayerAI()
	{
		if(reachGround)
		{
			if (xDiff > 0 && xSpeedDif > -AIspeedMinDefualt)
				xSpeed [a] -= AIspeedMinDefualt * Time.deltaTime;
			if (xDiff < 0 && xSpeedDif < AIspeedMinDefualt)
				xSpeed [a] += AIspeedMinDefualt * Time.deltaTime;
		}
	}
	void PlayerHortizontalControl()
	{
		// reachGround latches true the first time a is below z = 5 with no touches on screen;
		// until then every InputLeft/InputRight query returns false.
		if(!reachGround)if (aTr.position.z < 5 && Input.touchCount == 0) reachGround = true;
		#region Horizontal Auto Control for Player
		//Input to xSpeed[a]
		//use xSpeedDif to make sure the difference between two player is bewteen min and mx
		HorizontalInputToDelta();
		// Stage-specific limits on the player's horizontal speed: a hard cap before the game
		// starts, a soft cap plus separation limits in level VI, only the separation cap in the
		// ending, and both separation rules otherwise.
		if (gameStage == STAGE.PRE)
		{
			LimitValue (ref xSpeed [a], -A_SPEED_PRE_MAX, A_SPEED_PRE_MAX);
			PlayerStagePreBoundary ();
		}
		else if (gameStage == STAGE.VI)
		{
			LimitValue(ref xSpeed[a], -aSpeedMaxMeteor, aSpeedMaxMeteor, 1.5f);
			PlayerXSpeedDifMax();
			PlayerXSpeedDifMin ();
			PlayerStageVIBoundary();
		}
		else if (gameStage == STAGE.END) PlayerXSpeedDifMax();
		else
		{
			PlayerXSpeedDifMin ();
			PlayerXSpeedDifMax();
		}
		#endregion Horizontal Auto Control for Player
	}
	void PlayerHorizontalAuto()
	{
	}

	/// <summary>
	/// Pressing toward b uses the larger aDe (40) and pressing away uses aAc (20), so steering back
	/// toward the companion is twice as fast. During a blow, input with the wind counts double and
	/// input against it counts 0.2, allowed only while a is on the far side or already moving that
	/// way relative to b.
	/// </summary>
	void HorizontalInputToDelta(){
		if (InputLeft())
			isGoingRight = false;
		else if (InputRight())
			isGoingRight = true;
		//little speed change when conducting event E
		if(SnowLevelManager.blowState != SnowLevelManager.BLOW_STATE.BLOW)
		{			
			if(InputLeft()){
				if(xDiff>0) xSpeed[a] -= aDe*xSpeedDeltaMod[a]*Time.deltaTime;
				else xSpeed[a] -= aAc*xSpeedDeltaMod[a]*Time.deltaTime;}
			else if (InputRight()){
				if(xDiff<0) xSpeed[a] += aDe*xSpeedDeltaMod[a]*Time.deltaTime;
				else xSpeed[a] += aAc*xSpeedDeltaMod[a]*Time.deltaTime;}
		}
		else //handle event E
		{			
			if(SnowLevelManager.BlowingRightward()) //is blowing rightward
			{
				if (InputLeft() && (xDiff > 0 || xSpeedDif > aAc*xSpeedDeltaMod[a]*Time.deltaTime*.2f)){
					if(xDiff>0) xSpeed[a] -= aDe*xSpeedDeltaMod[a]*Time.deltaTime*.2f;
					else xSpeed[a] -= aAc*xSpeedDeltaMod[a]*Time.deltaTime*.2f;}
				else if (InputRight()){
					if(xDiff<0) xSpeed[a] += aDe*xSpeedDeltaMod[a]*Time.deltaTime*2;
					else xSpeed[a] += aAc*xSpeedDeltaMod[a]*Time.deltaTime*2;}
			}
			else //is blowing leftward
			{
				if (InputLeft()){
					if(xDiff>0) xSpeed[a] -= aDe*xSpeedDeltaMod[a]*Time.deltaTime*2;
					else xSpeed[a] -= aAc*xSpeedDeltaMod[a]*Time.deltaTime*2;}
				else if (InputRight() && (xDiff < 0 || xSpeedDif < -aAc*xSpeedDeltaMod[a]*Time.deltaTime*.2f)){
					if(xDiff<0) xSpeed[a] += aDe*xSpeedDeltaMod[a]*Time.deltaTime*.2f;
					else xSpeed[a] += aAc*xSpeedDeltaMod[a]*Time.deltaTime*.2f;}
			}
			
		}
	}
	/// <summary>
	/// When the pair is close enough to fly but their horizontal speeds differ by less than
	/// aSpeedDifMin, a keeps accelerating in the last pressed direction so the pair keeps weaving.
	/// </summary>
	void PlayerXSpeedDifMin()
	{
		//not to let me fly too straight, it will not be fun! ;D
		if (IsCloseEnoughToFly() && Mathf.Abs (xSpeedDif)<aSpeedDifMin)
		{
			if(isGoingRight) xSpeed[a] += aAc*Time.deltaTime;
			else xSpeed[a] -= aAc*Time.deltaTime;
		}
	}
	/// <summary>
	/// The allowed speed away from b shrinks as the gap grows: with xDistMax 80, distMaxEndMod 1
	/// and xDist 40, limit = 30*(1-40/80.1) ≈ 15.0. Beyond the full distance limit turns negative
	/// and LimitValue then forces a back toward b.
	/// </summary>
	void PlayerXSpeedDifMax()
	{
		float limit = aSpeedDifMax * (1- xDist/(xDistMax*distMaxEndMod + mergeRange));
		if(xDiff>0) LimitValue(ref xSpeed[a],xSpeed[b]-aSpeedDifMax, xSpeed[b]+ limit, 5f);
		else LimitValue(ref xSpeed[a],xSpeed[b]-limit, xSpeed[b]+ aSpeedDifMax, 5f);
	}
	/// <summary>
	/// Outside the default boundary, a's outward speed cap drops from 30 to 0 across the 20-unit
	/// buffer: 10 beyond the left edge gives limit 15. Past the buffer limit is negative, so after
	/// LimitValue swaps the bounds a is pushed back inward.
	/// </summary>
	void PlayerStagePreBoundary()
	{
		if(aTr.position.x < BOUNDARY_LEFT_DEFAULT)
		{
			float limit = aSpeedDifMax*(1f-(BOUNDARY_LEFT_DEFAULT - aTr.position.x)/BOUNDARY_BUFFER);
			LimitValue(ref xSpeed[a],-limit,aSpeedDifMax);
		}
		else if(aTr.position.x > BOUNDARY_RIGHT_DEFAULT)
		{
			float limit = aSpeedDifMax*(1f-(aTr.position.x - BOUNDARY_RIGHT_DEFAULT)/BOUNDARY_BUFFER);
			LimitValue(ref xSpeed[a],-aSpeedDifMax,limit);
		}
	}
	/// <summary>
	/// Same separation rule as PlayerXSpeedDifMax but with a fixed 350-unit range, giving the level
	/// VI meteor field more room.
	/// </summary>
	void PlayerStageVIBoundary()
	{
		float limit = aSpeedDifMax * (1 - xDist/350);
		if (xDiff > 0)LimitValue(ref xSpeed [a], xSpeed [b] - aSpeedDifMax, xSpeed [b] + limit, 5);
		else LimitValue(ref xSpeed [a], xSpeed [b] - limit, xSpeed [b] + aSpeedDifMax, 5);
	}
	void PlayerVerticalAuto()
	{
		//jump
		#region Jump
		PlayerJump();
		#endregion

		AUpSpeedManager();
		// Detaches a once on entering stage V so its up speed eases back toward b's from its
		// current value.
		if (!enterLevelV && gameStage == STAGE.V) 
		{
			Detach();
			enterLevelV = true;
		}
	}
	void PlayerVerticalStateManager()
	{
		#region portaion of code which manages up speed
		// Priority order: stage IV forces SPEEDING; otherwise falling wins when b is low and not
		// lifting, before the game starts, while a is hit, or in stage V right after stage IV;
		// ATTEMPT rises while lifting or below b; every other case follows b.
		if (gameStage == STAGE.IV) playerVerticalState = PlayerVerticalState.SPEEDING;
		else if (bTr.position.z < 10 && !Elevating() || gameStage == STAGE.PRE || isHit[0] || (gameStage == STAGE.V && isFromLv4))
			playerVerticalState = PlayerVerticalState.FALL;
		else if (gameStage == STAGE.ATTEMPT)
		{	
			if (Elevating()||bTr.position.z > aTr.position.z )
				playerVerticalState = PlayerVerticalState.RISE;
			else
				playerVerticalState = PlayerVerticalState.FALL;
		}
			else playerVerticalState = PlayerVerticalState.FOLLOWER;
		#endregion portaion of code which manages up speed
	}
	/// <summary>
	/// Runs inside PlayerMove, before PlayerVerticalStateManager in the same frame, so it acts on
	/// the state chosen in the previous frame. Calling Detach every frame outside FOLLOWER keeps
	/// the remembered speed current, so following later starts from a's own speed.
	/// </summary>
	void AUpSpeedManager()
	{
		#region portaion of code which manages up speed
		if (playerVerticalState != PlayerVerticalState.FOLLOWER) Detach();
		switch (playerVerticalState)
		{
		case PlayerVerticalState.FALL:
			upSpeed[a] -= upAc[a] * Time.deltaTime;
			LimitValue (ref upSpeed[a], -aFallSpeedMax, float.PositiveInfinity);
			break;
		case PlayerVerticalState.RISE:
			upSpeed[a] += upAc[a] * Time.deltaTime;
			LimitValue(ref upSpeed[a], float.NegativeInfinity, aRiseSpeedMax);
			break;
		case PlayerVerticalState.FOLLOWER:
			ReAttach();
			break;
		case PlayerVerticalState.SPEEDING:
			Approach(ref upSpeed[a], aSpeedingSpeed, upAc[a]);
			break;
		}
		#endregion portaion of code which manages up speed
	}
	void Detach()
	{
		Detach(abUpSpeedDifRatioReducingTimeDefualt);
	}
	/// <summary>
	/// Rate is 1/t, so the blend weight falls from 1 to 0 in t seconds; the default 2 seconds gives
	/// 0.5 per second.
	/// </summary>
	void Detach(float t)
	{
		abUpSpeedDifRatioReducingRate = 1 / t;
		aUpSpeedOld = upSpeed[a];
		abUpSpeedDifRatio = 1f;
	}
	void ReAttach()
	{
		#region original
		// Blends a's remembered speed with b's, then subtracts a correction that is not
		// time-scaled; because upSpeed[a] is recomputed here every frame, the correction acts as a
		// steady offset instead of accumulating. Example: weight 0.5, old 10, b 20 gives 15; zDiff
		// 7 with zDiffSet 3 subtracts 2, giving 13.
		upSpeed[a] = abUpSpeedDifRatio*aUpSpeedOld + (1 - abUpSpeedDifRatio) * upSpeed[b];
		if(abUpSpeedDifRatio>0)abUpSpeedDifRatio -= Time.deltaTime*abUpSpeedDifRatioReducingRate;
		else abUpSpeedDifRatio = 0;


		upSpeed[a] -= (zDiff-zDiffSet) * catchUpSpeedMod;
		#endregion original
	}
	/// <summary>
	/// Near the water a accelerates upward at twice upAc until reaching jumpSpeed; one wave is
	/// spawned on the frame the speed turns positive, and layWave resets once a is above
	/// FLOAT_HEIGHT. Dropping below zero snaps a to z = 0 with jumpSpeed.
	/// </summary>
	void PlayerJump()
	{
		if(aTr.position.z<FLOAT_HEIGHT && upSpeed[a] < jumpSpeed)
		{
			upSpeed[a] += Time.deltaTime * upAc[a] * 2;
			if(!layWave && upSpeed[a] > 0)
			{
				PoolManager.instance.ReuseObject(wavePrefab,new Vector3(aTr.position.x,0,-2.3f),wavePrefab.rotation);
				layWave = true;
			}
		}
		else layWave = false;
		if(aTr.position.z<0)
		{
			aTr.position = new Vector3(aTr.position.x, aTr.position.y, 0);
			upSpeed[a] = jumpSpeed;
		}
	}
	/// <summary>
	/// AI cycle for b: REACT runs normal behavior; SetIntendedTarget switches to TOINTENT, which
	/// detaches a and enters INTENT; INTENT steers to the target until reached or timed out;
	/// TOREACT brakes b back inside its speed limits before REACT resumes. NPCJump runs in every
	/// state.
	/// </summary>
	void AIStateManager()
	{
		switch (AIState)
		{
			case AISTATE.REACT:
				NPCReact();
				break;
			
			case AISTATE.TOINTENT:
				Detach();
				AIState = AISTATE.INTENT;
				MoveToIntendedTarget();
				break;

			case AISTATE.INTENT:
				MoveToIntendedTarget();
				// The reach test adds the distance b covers this frame, so a fast b that would
				// step past the target still counts as arriving.
				if(Utility.Distance2D(bTr.position,intendedTargetPos) < AIreachRange + new Vector2(xSpeed[b],upSpeed[b]).magnitude*Time.deltaTime || intentionTimer.t <=0f)
				{
					AIState = AISTATE.TOREACT;
				}
				intentionTimer.t -= Time.deltaTime;
				break;

			case AISTATE.TOREACT:
				// Brakes at AIDe toward the limits; the upward limit includes bUpSpeedMaxMod but
				// the downward one does not, and REACT resumes only when both axes are inside.
				if (upSpeed [b] > bUpSpeedMax * bUpSpeedMaxMod)
					upSpeed [b] -= AIDe * Time.deltaTime;
				else if (upSpeed [b] < -bUpSpeedMax)
					upSpeed [b] += AIDe * Time.deltaTime;

				if (xSpeed [b] > bSpeedMax * bSpeedMaxMod)
					xSpeed [b] -= AIDe * Time.deltaTime;
				else if (xSpeed [b] < -bSpeedMax* bSpeedMaxMod)
					xSpeed [b] += AIDe * Time.deltaTime;
				
				if (upSpeed[b]<=bUpSpeedMax*bUpSpeedMaxMod &&
					upSpeed[b]>=-bUpSpeedMax &&
					xSpeed[b]<=bSpeedMax*bSpeedMaxMod &&
					xSpeed[b]>=-bSpeedMax* bSpeedMaxMod)
				{
					AIState = AISTATE.REACT;
				}

		break;
		}

		NPCJump ();

	}

	/// <summary>
	/// Ignored in two-player mode, since b then belongs to the second player. Sets the target
	/// transform but keeps the old intendedTargetPos until MoveToIntendedTarget refreshes it from
	/// the transform.
	/// </summary>
	public static void SetIntendedTarget(Transform targetTr, float maxtime, float speedMin = AIspeedMinDefualt, float stopRange= AIreachRangeDefualt)
	{
		if(!twoPlayerMod)
		{
			intendedTargetTr = targetTr;
			intentionTimer = new Timer(maxtime);
			AIreachRange = stopRange;
			AIState = AISTATE.TOINTENT;
			AIspeedMin = speedMin;
		}
	}
	/// <summary>
	/// Fixed-position version: flattens y to 0 and clears any target transform so the stored point
	/// is kept.
	/// </summary>
	public static void SetIntendedTarget(Vector3 targetPos, float maxtime, float speedMin = AIspeedMinDefualt, float stopRange= AIreachRangeDefualt)
	{
		if(!twoPlayerMod)
		{
			intendedTargetPos = new Vector3(targetPos.x,0,targetPos.z);
			intendedTargetTr = null;
			intentionTimer = new Timer(maxtime);
			AIreachRange = stopRange;
			AIState = AISTATE.TOINTENT;
			AIspeedMin = speedMin;
		}
	}

	/// <summary>
	/// Keeps b's current speed magnitude, raising it by AIAc per second while below AIspeedMin, and
	/// turns its heading toward the target. The turn factor is 80*deltaTime/distance, so at 60 fps
	/// a target 40 away gives about 0.033 per frame and a target 1 away exceeds 1, which
	/// Quaternion.Lerp clamps to an instant turn.
	/// </summary>
	void MoveToIntendedTarget()
	{
		if (intendedTargetTr != null)intendedTargetPos = new Vector3(intendedTargetTr.position.x, 0, intendedTargetTr.position.z);
		Vector3 currVec = new Vector3(xSpeed[b], 0, upSpeed[b]);
		float speed = currVec.magnitude;
		if(speed < AIspeedMin) speed += AIAc*Time.deltaTime;
		
		Quaternion currRot = Quaternion.LookRotation(currVec);
		Vector3 vecToDest = (intendedTargetPos - bTr.position).normalized;
		currRot = Quaternion.Lerp(currRot, Quaternion.LookRotation(vecToDest), AIRotateLerpMod * Time.deltaTime / Vector3.Distance(bTr.position, intendedTargetPos));
		
		Vector3 rotAppliedVec = (currRot * Vector3.forward).normalized;

		xSpeed[b] = speed*rotAppliedVec.x;
		upSpeed[b] = speed*rotAppliedVec.z;
	}




	/// <summary>
	/// Horizontal force first, then the boundary spring, then the hard speed cap, so the cap always
	/// gets the last word on xSpeed[b].
	/// </summary>
	void NPCReact()
	{
		#region NPC Horizontal Control
		if (twoPlayerMod)
		{
			P2HortizontalControl();
		}
		else {
			NPCHorizontalReact();
		}
		NPCBoundary();
		LimitValue(ref xSpeed[b],-bSpeedMax*bSpeedMaxMod, bSpeedMax*bSpeedMaxMod);
		#endregion
		#region NPC Vertical Control
		NPCVerticalReact();
		#endregion
	}

	void P2HortizontalControl ()
	{
		#region P2HortizontalControl+++
		// Before the game starts b walks toward the center like the AI until the second player
		// presses a direction, which also moves the whole game to ATTEMPT.
		if (gameStage == STAGE.PRE) {
			GoingToCenterTree ();
			if (InputRight2P () || InputLeft2P ())
				gameStage = STAGE.ATTEMPT;
		} else if (gameStage != STAGE.END) {
			P2GoRightControl ();
			P2GoLeftControl ();
		}
		#endregion
	}

	/// <summary>
	/// While b is more than 30 left of a, accelerates it rightward up to speed 10; otherwise it
	/// keeps reducing xSpeed[b] with no lower floor.
	/// </summary>
	void P2ComingAuto()
	{
		if (bTr.position.x < aTr.position.x - 30) {
			if (xSpeed [b] < 10)
				xSpeed [b] += PRE_B_AC * Time.deltaTime;
		} else
			xSpeed [b] -= PRE_B_AC * Time.deltaTime;
	}

	void P2GoLeftControl()
	{
		// Same steering rule as the player: reversing direction uses aDe, pressing with the
		// current motion uses aAc, both scaled by b's delta multiplier.
		if (InputLeft2P()){
				if(xSpeed[b] > 0)xSpeed[b] -= aDe * Time.deltaTime * xSpeedDeltaMod[b];
				else xSpeed[b] -= aAc * Time.deltaTime * xSpeedDeltaMod[b];
				
			}
	}
	void P2GoRightControl()
	{
		if (InputRight2P())
		{
			if (xSpeed[b] < 0)
				xSpeed[b] += aDe * Time.deltaTime * xSpeedDeltaMod[b];
			else
				xSpeed[b] += aAc * Time.deltaTime * xSpeedDeltaMod[b];	
		}
	}

	/// <summary>
	/// Chooses which steering forces act on b in each stage; the forces are added to xSpeed[b] one
	/// after another, so their order only matters through the final clamp in NPCReact.
	/// </summary>
	void NPCHorizontalReact()
	{
		switch (gameStage) {
			case STAGE.PRE:
				GoingToCenterTree();
				break;
			
			case STAGE.ATTEMPT:
				Dance();
				Repulsion();
				Wind();
				NPCFriction();
				NPCNotGoingFar();
				break;
			
			case STAGE.I:
				if (bTr.position.z < 10 && !Elevating())
					GoingToCenterTree();
				else
				{
					RunAway();
					Dance();
					Repulsion();
					Wind();
					NPCNotGoingFar();
				}
				break;
			
			case STAGE.II:
				Dance();
				Wind();
				NPCNotGoingFar();
				if (IsCloseEnoughToFly())
					DarkAreaSeekingLight ();
				break;
			
			case STAGE.III:
				Repulsion();
				Wind();
				Dance();
				NPCNotGoingFar();

				break;
			
			case STAGE.IV:
				Repulsion();
				Wind();
				Dance();
				NPCNotGoingFar();
				SpeedingSeekingLight();
				break;
			
			case STAGE.V:
				if(bTr.position.z < snowStartMark.position.z )
					Repulsion();
				Wind();
				Dance();
				NPCNotGoingFar();
				if(SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.PRE || SnowLevelManager.blowState == SnowLevelManager.BLOW_STATE.BLOW)
				HideBehindWhenBlow();
				break;
			
			case STAGE.VI:
				#region Scripted
				// After b is hit in level VI, Attraction pulls it toward a for 20 seconds; the
				// timer is reloaded only when a new hit arrives after that window ended.
				if(!levelVIhasBeenHit){if (isHit[1]){levelVIhasBeenHit = true; hitAttractionRecoverTime.t = hitAttractionRecoverTime.duration;}}
				else
				{
					Attraction();
					if(hitAttractionRecoverTime.t <= 0f) levelVIhasBeenHit = false;
					else hitAttractionRecoverTime.t -= Time.deltaTime;
				}


				#endregion
				Wind();
				Dance();
				NPCNotGoingFar();
				break;
			case STAGE.END:
				break;
		}

	}

	/// <summary>
	/// Chooses the horizontal bounds for b's boundary spring per stage; levels VI and END apply
	/// none.
	/// </summary>
	void NPCBoundary()
	{
		switch (gameStage) {
		case STAGE.PRE:
			NPCBoundarySpeedLerp (BOUNDARY_LEFT_DEFAULT, BOUNDARY_RIGHT_DEFAULT);
			break;
		case STAGE.ATTEMPT:
			NPCBoundarySpeedLerp (BOUNDARY_LEFT_DEFAULT, BOUNDARY_RIGHT_DEFAULT);
			break;
		case STAGE.I:
			NPCBoundarySpeedLerp (Lv1BoundaryLeftTr, Lv1BoundaryRightTr);
			break;
		case STAGE.II:
			NPCBoundarySpeedLerp (Lv1BoundaryLeftTr, Lv1BoundaryRightTr);
			break;
		case STAGE.III:
			NPCBoundarySpeedLerp (Lv3BoundaryLeftTr, Lv3BoundaryRightTr);
			break;
		case STAGE.IV:
			NPCBoundarySpeedLerp (Lv5BoundaryLeftTr, Lv5BoundaryRightTr);
			break;
		case STAGE.V:
			NPCBoundarySpeedLerp (Lv5BoundaryLeftTr, Lv5BoundaryRightTr);
			break;
		case STAGE.VI:
				break;
		case STAGE.END:
			break;
		}
	}

	void HideBehindWhenBlow()
	{
		// Moves b toward the upwind side of a: with wind blowing right, b drifts left at 5 per
		// second² once it is more than 3 units right of a, and the reverse for leftward wind.
		if(SnowLevelManager.BlowingRightward())
		{
			if (xDiff<-hideBeindTargetOffSet)xSpeed[b] -= 5f * Time.deltaTime;
		}
		else
		{
			if (xDiff>hideBeindTargetOffSet)xSpeed[b] += 5f * Time.deltaTime;
		}
	}

	/// <summary>
	/// Far from a (beyond 35 units), b accelerates toward it up to speed 10; when near, it runs
	/// away at up to 20 if already past x = 50 or x = -30 on that side, otherwise it brakes to a
	/// stop.
	/// </summary>
	void ComeCloseButNotTooClose()
	{
		if (xDist > PRE_B_APPROACH_DIST)
		{
			if (xDiff > 0 && xSpeed[b] < PRE_B_SPEED_MAX) 
			xSpeed [b] += Time.deltaTime * PRE_B_AC;
			else if(xDiff < 0 && xSpeed[b] > -PRE_B_SPEED_MAX)
			xSpeed [b] -= Time.deltaTime * PRE_B_AC;
		} else if(xDiff>0)
		{
			if (bTr.position.x>50)
			{
				if(xSpeed[b] > -PRE_B_SPEED_RUN_MAX) xSpeed [b] -= Time.deltaTime * PRE_B_AC;
			}
			else Approach(ref xSpeed[b], 0f, PRE_B_AC);
		} else if(xDiff<0)
		{
			if (bTr.position.x<-30)
			{
				if(xSpeed[b] < PRE_B_SPEED_RUN_MAX) xSpeed [b] += Time.deltaTime * PRE_B_AC;
			}
			else Approach(ref xSpeed[b], 0f, PRE_B_AC);
		}
	}

	/// <summary>
	/// Keeps b near the center: right of x = 30 it drifts left unless a is at least 35 units
	/// further right, left of x = 0 the mirror rule applies, and between them it approaches a when
	/// more than 35 away or brakes to 0.
	/// </summary>
	void GoingToCenterTree()
	{
		if (bTr.position.x > 30)
		{
			if(xDiff < PRE_B_APPROACH_DIST) xSpeed[b] -= Time.deltaTime * PRE_B_AC;
			else if(xSpeed[b] < PRE_B_SPEED_MAX) xSpeed [b] += Time.deltaTime * PRE_B_AC;
		}
		else if(bTr.position.x < 0)
		{
			if(xDiff > -PRE_B_APPROACH_DIST) xSpeed[b] += Time.deltaTime * PRE_B_AC;
			else if(xSpeed[b] > -PRE_B_SPEED_MAX) xSpeed [b] -= Time.deltaTime * PRE_B_AC;
		}
		else if (xDist > PRE_B_APPROACH_DIST)
		{
			if (xDiff > 0)
			{if(xSpeed[b] < PRE_B_SPEED_MAX) xSpeed [b] += Time.deltaTime * PRE_B_AC;}
			else
			{if(xSpeed[b] > -PRE_B_SPEED_MAX) xSpeed [b] -= Time.deltaTime * PRE_B_AC;}
		}
		else Approach(ref xSpeed[b], 0f, PRE_B_AC);

	}
	/// <summary>
	/// Finds the nearest unfilled dark-area light ahead of b (or behind it while faint) and pushes
	/// b toward it only when more than 30 units away in x: acceleration is half the x gap, capped
	/// at 20, so a gap of 50 gives 25, capped to 20.
	/// </summary>
	void DarkAreaSeekingLight()
	{
		if (darkAreaLightPos == null)
		{
			GameObject[] darkAreaLight = GameObject.FindGameObjectsWithTag("DarkAreaLight");
			darkAreaLightPos = new Vector3[darkAreaLight.Length];
			darkAreaScripts = new LightStar[darkAreaLight.Length];
			for(int i = 0; i < darkAreaLight.Length; i++)
			{
				darkAreaLightPos[i] = darkAreaLight[i].transform.position;
				darkAreaScripts[i] = darkAreaLight[i].GetComponent<LightStar>();
			}
		}
		float closestDistance = float.PositiveInfinity;
		int targetI = -1;
		for(int i = 0; i < darkAreaLightPos.Length; i++)
		{
			float tempDist = Vector3.Distance(bTr.position, darkAreaLightPos[i]);
			if(darkAreaLightPos[i].z < bTr.position.z && isFaint || darkAreaLightPos[i].z > bTr.position.z && !isFaint)
			{
				if(closestDistance > tempDist&&darkAreaScripts[i].myState != LightStar.STATE.FULL)
				{
					closestDistance = tempDist;
					targetI = i;
				}
			}
		}

		if(targetI != -1)
		{
			float tempAc;
			if(Mathf.Abs(darkAreaLightPos[targetI].x - bTr.position.x) > DARK_SEEKING_DIST_MIN) tempAc = darkSeekingAcMod*(darkAreaLightPos[targetI].x - bTr.position.x);
			else tempAc = 0;
			LimitValue(ref tempAc, -DARK_SEEKING_AC_MAX, DARK_SEEKING_AC_MAX);
			xSpeed[b] += tempAc*Time.deltaTime;
		}
	}

	/// <summary>
	/// Steers b toward the nearest speeding light above it; if none is above, index 0 is used.
	/// Acceleration is 1000 divided by the x gap, so a gap of 100 gives 10 and a gap of 10 gives
	/// 100, capped to 50: the nearer the light is in x, the harder the pull.
	/// </summary>
	void SpeedingSeekingLight()
	{
		if (SpeedingLightsPos == null)
		{
			SpeedingLightGenerator[] Lv3SpeedingLightsGenerator = GameObject.FindObjectsOfType<SpeedingLightGenerator>();

			int SpeedingLightCount = 0; //calculate count seperately to avoid array multiple times 
			for (int j = 0; j < Lv3SpeedingLightsGenerator.Length; j++) SpeedingLightCount += Lv3SpeedingLightsGenerator[j].posHolders.Length;
			SpeedingLightsPos = new Vector3[SpeedingLightCount];
			int posCounter = 0;
			for (int j = 0; j < Lv3SpeedingLightsGenerator.Length; j++)
			{
				for (int i = 0; i < Lv3SpeedingLightsGenerator[j].posHolders.Length; i++)
				{
					SpeedingLightsPos[posCounter] = Lv3SpeedingLightsGenerator[j].posHolders[i].position;
					posCounter++;
				}
			}
		}
		float closestDistance = float.PositiveInfinity;
		int targetI = 0;
		for(int i = 0; i < SpeedingLightsPos.Length; i++)
		{
			float tempDist = Vector3.Distance(bTr.position, SpeedingLightsPos[i]);
			if(SpeedingLightsPos[i].z > bTr.position.z)
			{
				if(closestDistance > tempDist)
				{
					closestDistance = tempDist;
					targetI = i;
				}
			}



		}
		float tempAc;
		if(SpeedingLightsPos[targetI].x - bTr.position.x != 0) tempAc = speedingAttractionMod/(SpeedingLightsPos[targetI].x - bTr.position.x);
		else tempAc = 0;
		LimitValue(ref tempAc, -speedingMaxAcHorizontal, speedingMaxAcHorizontal);
		xSpeed[b] += tempAc*Time.deltaTime;
	}


	void NPCFriction()
	{
		// Exponential damping: at 60 fps each frame keeps about 98.3% of b's horizontal speed.
		xSpeed[b] *= 1f - npcFriction*Time.deltaTime;
	}

	void RunAway()
	{
		// Triggers only when the two are within half a unit in x and 5 in z, a is crossing past b
		// at a relative speed above 5, b is not faint and the cooldown is over; b then gets a
		// half-second intent to jump 15 sideways away from a and 10 upward.
		if (xDist < fearRange && zDist < 5 && runAwayColdDown.t <= 0f && !isFaint && Mathf.Abs(xSpeedDif) > 5f)
		{
			if (bTr.position.z < RUN_AWAY_HEIGHT_MAX)
			{
				if (xDiff > 0)
				{
					if (bTr.position.x < RUN_RIGHT_BOUNDARY) 
					{
						SetIntendedTarget(bTr.position + Vector3.right * runAwayDistX + Vector3.forward * runAwayDistZ, 0.5f, 10f, 1);
						runAwayColdDown.t = runAwayColdDown.duration;
					}
				}
				else if (xDiff < 0)
				{
					if (bTr.position.x > RUN_LEFT_BOUNDARY)
					{
						SetIntendedTarget(bTr.position + Vector3.left * runAwayDistX + Vector3.forward * runAwayDistZ, 0.5f , 10f, 1);
						runAwayColdDown.t = runAwayColdDown.duration;
					}
				}
			}

		}
		runAwayColdDown.t -= Time.deltaTime;
	}

	/// <summary>
	/// Inverse-square push away from a: acceleration is -k/(xDiff*|xDiff|), using k = 240 when b is
	/// moving toward a and 120 otherwise. With xDiff = 4 and b moving toward a, -240/16 = -15
	/// before the delta multiplier, capped at 20.
	/// </summary>
	void Repulsion()
	{
		if(xDiff * xSpeed[b] > 0)
		{
			repulsionAc = -repulsionDeMod/(xDiff*Mathf.Abs(xDiff))*xSpeedDeltaMod[b];
		}
		else
		{
			repulsionAc = -repulsionAcMod/(xDiff*Mathf.Abs(xDiff))*xSpeedDeltaMod[b];
		}
		LimitValue(ref repulsionAc, -repulsionMax, repulsionMax);
		xSpeed[b] += repulsionAc*Time.deltaTime;
	}

	/// <summary>
	/// Inverse-distance pull toward a, with the stronger constant (100) when the two are separating
	/// and 60 otherwise; xDiff = 10 with separation gives 10 before the delta multiplier, capped at
	/// 20.
	/// </summary>
	void Attraction()
	{
		if(xDiff * xSpeedDif > 0)
		{
			attractionAc = attractionAcModHigh/xDiff*xSpeedDeltaMod[b];
		}
		else
		{
			attractionAc = attractionAcModLow/xDiff*xSpeedDeltaMod[b];
		}
		LimitValue(ref attractionAc, -attractionMax, attractionMax);
		xSpeed[b] += attractionAc*Time.deltaTime;
	}

	/// <summary>
	/// Drags b along with a's relative motion, stronger when close: xSpeedDif 10 and xDiff 5 give
	/// 3*10/25 = 1.2, capped at 10.
	/// </summary>
	void Wind()
	{
		windAc = windAcMod*xSpeedDif/(xDiff*xDiff)*xSpeedDeltaMod[b];
		LimitValue(ref windAc, -windAcMax, windAcMax);
		xSpeed[b] += windAc*Time.deltaTime;
	}

	/// <summary>
	/// While a pulls away from b, b accelerates after it by xSpeedDif*xDist*0.5 and the one-second
	/// timer reloads; for up to a second after that stops, the acceleration reverses, giving a
	/// back-and-forth sway. Example: xSpeedDif 4 and xDist 3 give 6, capped at 10.
	/// </summary>
	void Dance()
	{
		if(xSpeedDif*xDiff > 0)
		{
			danceAc = xSpeedDif*xDist*danceAcMod*xSpeedDeltaMod[b];
			danceDelayTimer.t = danceDelayTimer.duration;
		}
		else if(danceDelayTimer.t > 0f)
		{
			danceDelayTimer.t -= Time.deltaTime;
			danceAc = -xSpeedDif*Mathf.Abs(xDiff)*danceAcMod*xSpeedDeltaMod[b];
		}
		else
			danceAc = 0;
		LimitValue(ref danceAc, -danceAcMax, danceAcMax);
		xSpeed[b] += danceAc*Time.deltaTime;
	}

	void NPCNotGoingFar()
	{
		// Limits b's speed away from a: with xDistMax 80 the range is 72, so at xDist 36 the limit
		// is 10 and faster outward motion is braked at 20 per second²; past 72 units the limit
		// turns negative and b must move toward a.
		float limit = bSpeedMax*(1-xDist/(0.9f*xDistMax));
		if(xDiff>0)
		{
			if(xSpeed[b] < -limit*bSpeedMaxMod)xSpeed[b] += AIAc*Time.deltaTime;
		}
		else if(xSpeed[b] > limit*bSpeedMaxMod)xSpeed[b] -= AIAc*Time.deltaTime;
			
	}

	/// <summary>
	/// Spring back inside [left, right]: acceleration equals the overshoot, so b 10 units past the
	/// right bound slows by 10 per second².
	/// </summary>
	void NPCBoundarySpeedLerp(float left = BOUNDARY_LEFT_DEFAULT, float right = BOUNDARY_RIGHT_DEFAULT)
	{
		if(bTr.position.x > right)
			xSpeed[b]-=(bTr.position.x - right)*Time.deltaTime;
		else if(bTr.position.x < left)
			xSpeed[b]+=(left - bTr.position.x)*Time.deltaTime;
	}
	void NPCBoundarySpeedLerp(Transform leftTr, Transform rightTr)
	{
		NPCBoundarySpeedLerp(leftTr.position.x, rightTr.position.x);
	}

	/// <summary>
	/// Instead of a spring, gives b a two-second intent 50 units back inward once it is more than
	/// the buffer outside the default bounds.
	/// </summary>
	void NPCBoundaryWithIntention()
	{
		if (bTr.position.x > BOUNDARY_RIGHT_DEFAULT + BOUNDARY_BUFFER)
		  	SetIntendedTarget(bTr.position + Vector3.left*boundaryWithdrawRange, 2f, 10f, 1);
		else if (bTr.position.x < BOUNDARY_LEFT_DEFAULT - BOUNDARY_BUFFER)
			SetIntendedTarget(bTr.position + Vector3.right*boundaryWithdrawRange, 2f, 10f, 1);
	}

	/// <summary>
	/// stage manager that end will use
	/// </summary>
	void EndStateManager()
	{
		// Ending state machine: PRE records the start and builds the mirror-axis curve,
		// MIRRORCROSS mirrors b across a moving axis, STRAIGHTUP climbs to the tower top,
		// LIGHTENED zooms and waits, END keeps both characters at the top while the credits load.
		mirrorAxisXTarget = TopPointTr.position.x;
		EndUpSpeedManager ();
		switch (endState) {
		case EndState.PRE:
			mirrorOldSp = xSpeed [b];
			#region To get ending point
			mirrorAxisX = (aTr.position.x + bTr.position.x) / 2f;
			axisXDiffStart = mirrorAxisX - mirrorAxisXTarget;
			#endregion To get ending point
			#region to get the function to approach the destination
			zEndStart = zPosMid;
			zEndTop = EndStraightUpPoint.position.z;
			// Parabola through both ends: axis(z) = axisModA*(zEndTop - z)² + target. Start axis
			// 40, target 0, zEndStart 100, zEndTop 300 give axisModA = 40/40000 = 0.001, so at z =
			// 200 the axis is at 10.
			axisModA = axisXDiffStart / Mathf.Pow (zEndTop - zEndStart, powerMirrorApproachCurve);
			#endregion to get the function to approach the destination
			endState = EndState.MIRRORCROSS;
			break;
		case EndState.MIRRORCROSS:
			if (!twoPlayerMod) {
				MirrorCross ();}
			else {
				EndingP2Control();
			}
			
			MirrorAxis ();
			EndSpeedAndDiffModManager ();
			if (bTr.position.z > EndStraightUpPoint.position.z)
				endState = EndState.STRAIGHTUP;
			EndFadeAndEnergyTransmission ();
			break;
		case EndState.STRAIGHTUP:
			MirrorAxis ();
			EndingP2Control();
			EndSpeedAndDiffModManager ();
			// Arrival allows for one frame of travel so b switches to LIGHTENED before
			// overshooting the top.
			if (bTr.position.z >= TopPointTr.position.z - upSpeed [b] * Time.deltaTime) {
				endState = EndState.LIGHTENED;
				aTr.position = Vector3.Lerp (aTr.position, TopPointTr.position, 1f * Time.deltaTime);
				bTr.position = Vector3.Lerp (bTr.position, TopPointTr.position, 1f * Time.deltaTime);
				CameraManager.TiltX (10, .2f);
			}
			break;
		case EndState.LIGHTENED:
			EndLightingRangeExpand ();
			aTr.position = Vector3.Lerp (aTr.position, TopPointTr.position, 1f * Time.deltaTime);
			bTr.position = Vector3.Lerp (bTr.position, TopPointTr.position, 1f * Time.deltaTime);
			// endZoomTimer grows by 1 per second up to END_ZOOM_TIME, so the ratio runs from 0 to
			// 1 in 12 seconds; the 20-second timer starts only once the ratio is exactly 1.
			Utility.Approach(ref endZoomTimer, END_ZOOM_TIME, 1f);
			endZoomProcessRatio = endZoomTimer / END_ZOOM_TIME;
			upSpeed [b] = 0;
			upSpeed [a] = 0;
			if(endZoomProcessRatio == 1f){
				if(endBackToTitleTimer.t > 0f) endBackToTitleTimer.t -=  Time.deltaTime;
				else
				{
					endState = EndState.END;
					CreditPageManager.showThank = true;
					GameController.SetTimeScaleBase(1f,1f);
					//+++Transition to Title
					StartCoroutine(EndingToCredit());
					//---Transition to Title
				}
			}
			break;
		case EndState.END:
			EndLightingRangeExpand ();
			aTr.position = Vector3.Lerp (aTr.position, TopPointTr.position, 1f * Time.deltaTime);
			bTr.position = Vector3.Lerp (bTr.position, TopPointTr.position, 1f * Time.deltaTime);
			upSpeed [b] = 0;
			upSpeed [a] = 0;
			break;
		}
	}

	/// <summary>
	/// Fades the screen for two seconds, then loads the credits scene.
	/// </summary>
	private IEnumerator EndingToCredit()
	{
		FadeEffect.FadeOut(2,0);
		yield return new WaitForSeconds(2f);
		LoadLevelTransition.LoadLevel(LevelIndex.CREDITS);
	}

	void EndingP2Control()
	{
		// Keeps b within half the ending separation on either side of the mirror axis: inside, the
		// second player's input acts; outside, b is lerped back to the edge and the boundary
		// spring also applies.
		float limit = xDistMax * distMaxEndMod /2f;
		float lerpPosRate = 2;
		if (bTr.position.x > mirrorAxisX - limit)
			P2GoLeftControl ();
		else bTr.position = Vector3.Lerp (bTr.position, new Vector3(mirrorAxisX - limit, bTr.position.y, bTr.position.z), lerpPosRate * Time.deltaTime);
		if (bTr.position.x < mirrorAxisX + limit)
			P2GoRightControl ();
		else bTr.position = Vector3.Lerp (bTr.position, new Vector3(mirrorAxisX + limit, bTr.position.y, bTr.position.z), lerpPosRate * Time.deltaTime);
		NPCBoundarySpeedLerp (mirrorAxisX - limit, mirrorAxisX + limit);
	}

	/// <summary>
	/// The light range grows with a speed that itself rises 5 per second², so it expands ever
	/// faster.
	/// </summary>
	void EndLightingRangeExpand()
	{
		endLightenedRange += endLightRangeSpeed*Time.deltaTime;
		endLightRangeSpeed += endLightRangeSpeedAc * Time.deltaTime;
	}

	void EndUpSpeedManager ()
	{
		// Below the slow-down zone b's up-speed cap multiplier grows 0.5 per second up to 1.5;
		// inside the last 30 units b brakes at constant deceleration v0²/(2d) so it stops at the
		// top: v0 = 30 and d = 30 give 15 per second², stopping after 2 seconds.
		if (zPosMid < TopPointTr.position.z - endingStartSlowRange) {
			endUpSpeedMaxMod += endUpSpeedMaxModBoostAc * Time.deltaTime;
			LimitValue (ref endUpSpeedMaxMod, 0f, endUpSpeedMaxMod_MAX);
		} else {
			//it's getting closer
			//v(t) = v0 - a*t, where a = v0^2 / (2d)
			if (!endingSlowingDown) {
				endingSlowingDown = true;
				endingSlowingDownUpSpeedOrigin = upSpeed [b];
			}
			if (upSpeed [b] > 0) {
				upSpeed [b] = endingSlowingDownUpSpeedOrigin - Mathf.Pow (endingSlowingDownUpSpeedOrigin, 2) / (2f * endingStartSlowRange) * endingSlowingDownTimer;
				endingSlowingDownTimer += Time.deltaTime;
			} else
				upSpeed [b] = 0;
		}
	}

	/// <summary>
	/// Emits an energy flow from a to b whenever the 0.01-second timer expires, except during
	/// DEATH. During REVIVE the burning brightness rises linearly from 1 at the revive start to 1.3
	/// at the death mark (1.15 halfway), then fades past the mark and in DEATH.
	/// </summary>
	void EndFadeAndEnergyTransmission()
	{
		if(Lv6Stage != LV6STAGE.DEATH)
		{
			if(fadeEnergyFlowTimer.t <= 0f)
			{
				EmitEnergyFlow.Emit(aTr, bTr, 0f, 1, 3f,Mathf.Sqrt(Mathf.Sqrt(aCoreBrightness)));
				fadeEnergyFlowTimer.t = fadeEnergyFlowTimer.duration;
			}
			else fadeEnergyFlowTimer.t -= Time.deltaTime;
		}
		float deathPosZpos = deathMarkTr.position.z;
		#region effect for revive and death scenery
		#region Lv6Stage == LV6STAGE.REVIVE
		if (Lv6Stage == LV6STAGE.REVIVE) {
			if (zPosMid < deathPosZpos && zPosMid > reviveStartZpos) {
				endBurningBrightnessMod = (END_FADE_MOD_MAX_BEFORE_EXPLOSION - 1.0f) * (zPosMid - reviveStartZpos) / (deathPosZpos - reviveStartZpos) + 1f;
				if(endBurningBrightnessMod > END_FADE_MOD_MAX_BEFORE_EXPLOSION) endBurningBrightnessMod = END_FADE_MOD_MAX_BEFORE_EXPLOSION; //cuz proceeding to death start will cause body to disolve and decrease
			} else if (zPosMid <= reviveStartZpos) {
				endBurningBrightnessMod = 1f;
			} else
				endBurningBrightnessMod = Mathf.Lerp (endBurningBrightnessMod, 0, 5 * Time.unscaledDeltaTime);
		} 
		#endregion
		#region Lv6Stage == LV6STAGE.DEATH
		else if(Lv6Stage == LV6STAGE.DEATH)
		{
			endBurningBrightnessMod = Mathf.Lerp (endBurningBrightnessMod, 0, 5 * Time.unscaledDeltaTime);
		}
		#endregion
		#region else
		else endBurningBrightnessMod = 1f;
		#endregion
		#endregion
	}

	void EndSpeedAndDiffModManager ()
	{
		// The separation factor falls linearly from 3 at the ending start to 0 at zEndTop, and the
		// acceleration factor is its square root: halfway gives 1.5 and about 1.22.
		if (zPosMid < zEndTop) {
			distMaxEndMod = distMaxEndModStart * (zEndTop - zPosMid) / (zEndTop - zEndStart);
			endAcMod = Mathf.Pow (distMaxEndMod, 0.5f);
		} else {
			distMaxEndMod = 0f;
			endAcMod = 0f;
		} 
	}

	void MirrorCross ()
	{
		// Only when the player gives no input does a drift toward b; b is always mirrored.
		if (endState == EndState.MIRRORCROSS && !InputLeft () && !InputRight ()) {
			PlayerCrossAuto();
		}
		NPCMirror ();
	}

	void PlayerCrossAuto()
	{
		// Pulls a toward b more weakly (5) while they are moving apart and more strongly (10)
		// otherwise.
		if(xDiff*xSpeedDif > 0)
		{
			crossPlayerAttraction = crossPlayerAttractionDe;
		}
		else
		{
			crossPlayerAttraction = crossPlayerAttractionAc;
		}
		if(xDiff > 0) xSpeed[a] -= crossPlayerAttraction * Time.deltaTime;
		else if(xDiff < 0) xSpeed[a] += crossPlayerAttraction * Time.deltaTime;
	}

	void NPCMirror ()
	{
		// Over the 10-second switch timer b's speed blends from its speed at the ending start to
		// the mirror of a's speed, avoiding a sudden reversal; its x is then eased toward a's
		// mirror image across the axis, so with the axis at 0 and a at 12 the target is -12.
		if (mirrorSwitchTimer.t > 0) {
			mirrorSwitchTimer.t -= Time.deltaTime;
			float procRatio = mirrorSwitchTimer.t / mirrorSwitchTimer.duration;
			xSpeed [b] = mirrorOldSp * procRatio + (1 - procRatio) * -xSpeed [a];
		} else {
			mirrorSwitchTimer.t = 0;
			xSpeed [b] = -xSpeed [a];
		}
		
		Vector3 mirrorTargetPos = new Vector3 (2f * mirrorAxisX - aTr.position.x, bTr.position.y, bTr.position.z);
		bTr.position = Vector3.Lerp (bTr.position, mirrorTargetPos, lerpToMirrorPosRate * Time.deltaTime);
	}

	void MirrorAxis ()
	{
		// Follows the parabola set up in EndStateManager's PRE step until the midpoint passes
		// zEndTop, then stays at the target x.
		if (zPosMid <= zEndTop)
			mirrorAxisX = axisModA * Mathf.Pow (zEndTop - zPosMid, powerMirrorApproachCurve) + mirrorAxisXTarget;
		else
			mirrorAxisX = mirrorAxisXTarget;
	}

	void NPCVerticalReact()
	{
		// In stage IV b matches a's climbing speed and marks isFromLv4. Afterwards, in
		// single-player, b waits 1 second and brakes to its normal cap, then starts a rescue: an
		// intent along its current velocity, a hit on a (forcing a to fall) and a detach. In
		// two-player the wait and braking are skipped.
		if (gameStage == STAGE.IV)
		{
			NPCSpeedingVertical();
			isFromLv4 = true;
		}
		else
		{
			NPCElevated();
			float bUpSpeedMaxCurr = bUpSpeedMax*bUpSpeedMaxMod;
			if(isFromLv4)
			{
				if(fromLv4RisingDelay > 0 && !twoPlayerMod) fromLv4RisingDelay -= Time.deltaTime;
				else if (upSpeed [b] > bUpSpeedMaxCurr && !twoPlayerMod)
				{
					upSpeed [b] -= fromLv4SpeedDe * Time.deltaTime;
				}
				else 
				{
					SetIntendedTarget(bTr.position + new Vector3(xSpeed[b], 0, upSpeed[b]), savingMentorDelay,new Vector2(xSpeed[b], upSpeed[b]).magnitude, 1);
					loopSaveTimer = new Timer(savingMentorDelay);
					isHit[0] = true;
					Detach();
					isFromLv4 = false;
				}
			}
			else if(gameStage != STAGE.PRE && isHit[0] == false)
				LimitValue(ref upSpeed [b], -bUpSpeedMax, bUpSpeedMaxCurr, 5);
		}
	}
	void NPCSpeedingVertical()
	{
		// b approaches a's up speed plus 30. When b is below a, the allowed lag shrinks to zero at
		// 20 units apart (10 apart gives 15) and then forces b faster; when b is above, its lead
		// over a shrinks to zero at 50 units apart.
		Approach (ref upSpeed [b], upSpeed [a] + speedingUpSpeedDifMax, upAc [a] * speedingbAcMod);
		if (zDiff > 0)
		{
			float limit = speedingUpSpeedDifMax * (1 - zDist/speedingZdistMin);
			LimitValue(ref upSpeed[b], upSpeed[a] - limit, upSpeed[a] + speedingUpSpeedDifMax);

		}
		else
		{
			float limit = speedingUpSpeedDifMax * (1 - zDist/speedingZdistMax);
			LimitValue(ref upSpeed[b], upSpeed[a] - speedingUpSpeedDifMax, upSpeed[a] + limit);
			
		}
	}
	void NPCElevated()
	{
		// b climbs while the pair can lift, dives toward a's speed plus the height gap while a is
		// hit, and otherwise falls at upAc[b].
		if (Elevating())
			upSpeed [b] += upAc [b] * Time.deltaTime;
		else if(isHit[0])
			Approach(ref upSpeed[b], upSpeed[a]+ zDiff * bSavingMentorDivingSpMod, upAc[b]);
		else
			upSpeed[b] -= upAc [b] * Time.deltaTime;
	}

	void NPCJump()
	{
		// Bounces b off the water at jumpSpeed and spawns a wave. Before the game starts, bounces
		// are counted and the counter resets after NPCJumpHighIndex bounces, rerolling that index
		// to 2 or 3 since Random.Range with ints excludes the upper bound.
		if (bTr.position.z < 0f) {
			bTr.position = new Vector3 (bTr.position.x, bTr.position.y, 0);
			if (gameStage == STAGE.PRE) {
				if (NPCJumpCount < NPCJumpHighIndex) {
					upSpeed [b] = jumpSpeed;
					NPCJumpCount++;
				} else {
					NPCJumpCount = 0;
					upSpeed [b] = jumpSpeed;
					NPCJumpHighIndex = UnityEngine.Random.Range (2, 4);
				}
			} else
				upSpeed [b] = jumpSpeed;

			PoolManager.instance.ReuseObject(wavePrefab,new Vector3(bTr.position.x,0,-1.25f),wavePrefab.rotation);
		}
	}
	
	void UpDistManager()
	{
		//UpDist Manager
		if(gameStage != STAGE.V) Utility.Approach(ref upDist, upDistSet*upDistMod, 1f);
		else Utility.Approach(ref upDist, upDistSet*upDistMod, 3f);
		//upDistSet
		switch (gameStage)
		{
		case STAGE.PRE: 
		case STAGE.ATTEMPT:
		case STAGE.I:
		case STAGE.II:
			if(bTr.position.z<20) upDistSet = 20;
			else upDistSet = 10;
			break;
		case STAGE.III:
			upDistSet = 10;
			break;
		case STAGE.IV:
			upDistSet = 10;
			break;
		case STAGE.V:
			upDistSet = 10;
			break;
		case STAGE.VI:
			if(Lv6Stage == LV6STAGE.REVIVE)
			{
				upDistSet = 20;
				upDist = upDistSet;
			}
			else
				upDistSet = 15;
			break;
		case STAGE.END:
			upDistSet = 15f;
			break;
		}
	}

	/// <summary>
	/// Sets the height lead a keeps over b while following (used in ReAttach) per stage, then adds
	/// a sine wobble of ±1 with a period of about 12.6 seconds except in the ending.
	/// </summary>
	void ZDiffSetManager()
	{
		switch (gameStage)
		{
		case STAGE.PRE: 
		case STAGE.ATTEMPT:
		case STAGE.I:
			zDiffSet = 3f;
			break;
		case STAGE.II:
			zDiffSet = 1;
			break;
		case STAGE.III:
			zDiffSet = 0;
			break;
		case STAGE.IV:
			zDiffSet = 0;
			break;
		case STAGE.V:
			zDiffSet = 1;
			break;
		case STAGE.VI:
			if(Lv6Stage == LV6STAGE.REVIVE) {zDiffSet = 10;}
			else if(Lv6Stage == LV6STAGE.FALL) {zDiffSet = 3;}
			else {zDiffSet = 0;}
			break;
		case STAGE.END:
			zDiffSet = 0;
			break;
		}
		zDiffSin = Mathf.Sin (Time.time * 0.5f) * 1;
		if(gameStage != STAGE.END)
		zDiffSet += zDiffSin;
	}
	/// <summary>
	/// While b is below checkPointZPos, both characters get a shared lift that ramps up at 5 per
	/// second² to at most 20; once b is above, the lift ramps back down to 0.
	/// </summary>
	void CheckPointRise()
	{
		if (bTr.position.z < checkPointZPos)checkPointUpSpeed += checkPointUpAc*Time.deltaTime;
		else checkPointUpSpeed -= checkPointUpAc*Time.deltaTime;
		LimitValue(ref checkPointUpSpeed, 0, checkPointUpSpeedMax);
		aTr.position += Vector3.forward*checkPointUpSpeed*Time.deltaTime;
		bTr.position += Vector3.forward*checkPointUpSpeed*Time.deltaTime;
	}
	void InteractionManager()
	{
		FaintManager();
		HitManager();
		MySlowModManager();
		SpeedingLightBoostManager();
		SpeedingHorizontalModManager();
		SpeedingTrailBoostManager();
		PlayerReviveHitSpeedManager();
	}
	
	void SpeedingHorizontalModManager()
	{
		// Moves toward 2.5 in stage IV and back to 1 elsewhere at 1 per second, so the speeding
		// widening starts and ends gradually.
		if(gameStage == STAGE.IV)Approach(ref speedingHorizontalMod, speedingHorizontalModSet, speedingHorizontalModAc);
		else Approach(ref speedingHorizontalMod, 1f, speedingHorizontalModAc);
	}

	void SpeedingLightBoostManager()
	{
		BoostSpeed (0);
		BoostSpeed (1);
		
		aTr.position += new Vector3(0f, 0f, speedingBoostSp[0]*Time.deltaTime);
		bTr.position += new Vector3(0f, 0f, speedingBoostSp[1]*Time.deltaTime);
	}

	/// <summary>
	/// While boosting, speed rises 50 per second until the cap or the 0.5-second timer ends it, so
	/// a's boost stops at 25 by time and b's reaches its cap of 25 at the same moment; afterwards
	/// it decays by 20 (a) or 30 (b) per second and the timer reloads.
	/// </summary>
	void BoostSpeed(int i)
	{
		if (isBoosting [i]) {
			speedingBoostSp [i] += boostAc [i] * Time.deltaTime;
			boostTimer [i].t -= Time.deltaTime;

			if (speedingBoostSp [i] >= boostSpeedMax [i] || boostTimer[i].t<=0)
				isBoosting [i] = false;
			}else {
				speedingBoostSp [i] -= boostDe [i] * Time.deltaTime;
				boostTimer [i].t = boostTimer [i].duration;
			}
		LimitValue (ref speedingBoostSp [i], 0, boostSpeedMax[i]);
	}

	/// <summary>
	/// Zooms the camera out and starts a boost for character i; the speed ramp happens in
	/// BoostSpeed.
	/// </summary>
	public static void BoostInitailize(int i)
	{
		CameraManager.ZoomOut (1f);
		isBoosting[i] = true;
	}

	void SpeedingTrailBoostManager()
	{
		TrailBoostInstance (1);
	}
	void TrailBoostInstance(int i)
	{
		int charNum;
		// charNum is the other character: the trail is laid by character i and the boost goes to
		// charNum.
		if (i == a) {
			charNum = 1;
		} else if (i == b) {
			charNum = 0;
		} else {
			charNum = -1;
			Debug.LogWarning("TrailInstance id must be a or b");
		}
		TrailList trailInstance = TrailList.instances [i];
		trailInstance.SetLifetime (currentTrailLife [i]);


		trailInstance.Update ();

		List<TrailList.TrailParticle> trailPos = trailInstance.trailPos;
		if (trailPos.Count > 0) {
			// Fills the gap in 5-unit z steps so the trail has a point every 5 units behind the
			// character, all taking the character's current x.
			while (charTr [i].position.z > trailPos [trailPos.Count - 1].pos.z + 5) {
				trailInstance.AddTrailPos (new Vector3(charTr[i].position.x, 0, trailPos[trailPos.Count - 1].pos.z + 5));
			}
		} else
			trailInstance.AddTrailPos (charTr[i].position);

		speedingTrailBoostSp[charNum] += trailInstance.GetAcceleration (charTr[charNum].position) * Time.deltaTime;
		LimitValue (ref speedingTrailBoostSp[charNum], 0, speedingTrailBoostSpMAX);
		charTr[charNum].position += Vector3.forward * speedingTrailBoostSp[charNum] * Time.deltaTime;
	}
	

	void MySlowModManager()
	{

		#region Lv6 2P
		// During the level VI fall, slows both horizontal acceleration and up speed to 0.3;
		// nothing here restores them afterwards.
		if (Lv6Stage == LV6STAGE.FALL)
		{
			SlowModManager.SetAcMod(slowModSet);
			SlowModManager.SetUpSpMod(slowModSet);
		}
		#endregion
	}

	void FaintManager()
	{
		// In mist without light, faintTime drains over 3 seconds; otherwise it refills. Halo scale
		// follows it from 0.3 to 2, so 1.5 seconds left gives 0.3 + 1.7*0.5 = 1.15. Reaching zero
		// makes the pair faint, which stops lifting.
		if(isInMyst && !isInLight)
		{
			if(faintTime.t > 0) faintTime.t -= Time.deltaTime;
			else faintTime.t = 0f;
		}
		else
		{
			if(faintTime.t < faintTime.duration) faintTime.t +=Time.deltaTime;
			else faintTime.t = faintTime.duration;
		}
		haloTr [0].localScale = (HALO_SCALE_MIN + (HALO_SCALE_ORIGIN-HALO_SCALE_MIN)*faintTime.t/faintTime.duration)*Vector3.one;
		haloTr [1].localScale = (HALO_SCALE_MIN + (HALO_SCALE_ORIGIN-HALO_SCALE_MIN)*faintTime.t/faintTime.duration)*Vector3.one;
		isInLight = false;
		if (faintTime.t <= 0f) isFaint = true;
		else isFaint = false;

	}
	/// <summary>
	/// Hit initiator normally called by StarLight 
	/// </summary>
	public static void HitStart(int i)
	{
		// Only records a request; HitInitiator applies it during the next HitManager pass.
		// Requests arriving during the ending are dropped.
		if (i < 0 || i > 1) Debug.LogWarning("The index of HitStart must be either 0 or 1. Current index =" + i);
		if(gameStage != STAGE.END)hitInitiate[i] = true;
	}
	/// <summary>
	/// Hit force end normally called by event handler
	/// </summary>
	public static void HitForceEnd(int i)
	{
		// Only records the request; HitTerminator clears the hit on the next HitManager pass.
		if (i < 0 || i > 1) Debug.LogWarning("The index of HitStart must be either 0 or 1. Current index =" + i);
		hitForceEnd[i] = true;
	}
	/// <summary>
	/// Requests are processed before auto-recovery, so a hit started this frame has a full timer
	/// before it can recover.
	/// </summary>
	void HitManager()
	{
		HitInitiator();
		HitTerminator();
		HitAutoRecover();
		LoopSaveMentor();
		PlayerHitSpeedMod();
	}

	void PlayerHitSpeedMod()
	{
		// Hit slowdown eases toward 0.3 and back to 1 at a rate of 5 per second; the values feed
		// xSpeedDeltaMod next frame.
		if(isHit[a]) aHitSpeedMod = Mathf.Lerp(aHitSpeedMod, hitSpeedModMin, hitSpeedModLerp*Time.deltaTime);
		else aHitSpeedMod = Mathf.Lerp (aHitSpeedMod, 1, hitSpeedModLerp * Time.deltaTime);
		if(isHit[b]) bHitSpeedMod = Mathf.Lerp(bHitSpeedMod, hitSpeedModMin, hitSpeedModLerp*Time.deltaTime);
		else bHitSpeedMod = Mathf.Lerp (bHitSpeedMod, 1, hitSpeedModLerp * Time.deltaTime);
	}

	/// <summary>
	/// After the hit timer runs out, a hit ends only once the pair is close enough to fly and not
	/// during the level VI fall; an energy flow is sent from the other character to the recovered
	/// one, mirrored when reflections are shown.
	/// </summary>
	void HitAutoRecover()
	{
		for (int i = 0; i < 2; i++) {
			if (hitTime [i].t > 0)
				hitTime [i].t -= Time.deltaTime;
			else if (isHit [i] && IsCloseEnoughToFly() && Lv6Stage != LV6STAGE.FALL) {
				HitEnded (i);
				if (i == 0) {
					EmitEnergyFlow.Emit (bTr, aTr, 135f, 15, 1, 1);
					if(showReflection)EmitEnergyFlow.Emit (b2Tr, a2Tr, 135f, 15, 1, 1);
				} else if (i == 1) {
					EmitEnergyFlow.Emit (aTr, bTr, 135f, 15, 1, 1);
					if(showReflection)EmitEnergyFlow.Emit (a2Tr, b2Tr, 135f, 15, 1, 1);
				}
			}
		}
	}

	void HitInitiator()
	{
		for (int i = 0; i < 2; i++) {
			if(hitInitiate[i])
			{
				// A new hit starts only if neither character is already hit, and the request is
				// cleared either way, so a blocked request is not retried.
				if (!isHit [i] && !isHit [1 - i])
				{
					HitSetUp(i);
				}
				hitInitiate[i] = false;
			}
		}

	}

	void HitTerminator()
	{
		for (int i = 0; i < 2; i++) {
			if(hitForceEnd[i])
			{
				HitEnded(i);
				hitForceEnd[i] = false;
			}
		}
	}
	
	void HitSetUp(int id)
	{
		if(id > 1 || id < 0) Debug.LogWarning("HitInitiated id must be 0 or 1");
		if (id == 0)
		{
			SetIntendedTarget(bTr.position + new Vector3(xSpeed[b], 0, upSpeed[b]), savingMentorDelay, new Vector2(xSpeed[b], upSpeed[b]).magnitude, 1);
			loopSaveTimer = new Timer(savingMentorDelay);
		}
		isHit [id] = true;
		hitSparkPar[id].Play();
		// Caps upward speed at -5, so the hit character always starts moving downward.
		if (upSpeed [id] > hitUpSpeedMax)
			upSpeed [id] = hitUpSpeedMax;
		Detach ();
		hitTime [id].t = hitTime [id].duration;
	}

	void LoopSaveMentor()
	{
		// Every savingMentorDelay seconds while a is hit, re-aims b at a unless that intent is
		// already active; the timer keeps running below zero between retargets.
		if (isHit [0] && loopSaveTimer.t <= 0 && intendedTargetTr != aTr) {
			SaveMentor ();
			loopSaveTimer.t = loopSaveTimer.duration;
		}
		loopSaveTimer.t -= Time.deltaTime;
	}

	void SaveMentor()
	{
		// Long timer, high minimum speed, and a stop range equal to upDist, so the intent ends
		// when b is close enough for the pair to lift again.
		SetIntendedTarget (aTr, 1000, 35f, upDist);
	}

	void HitEnded(int id)
	{
		if(id > 1 || id < 0) Debug.LogWarning("HitInitiated id must be 0 or 1");
		isHit [id] = false;
	}

	void PlayerReviveHitSpeedManager()
	{
		// Decays the player's knock-back speed to zero at upAc[a] per second and moves a along its
		// local forward axis.
		Approach (ref playerReviveHitSpeed, 0f, upAc[a]);
		aTr.Translate (Vector3.forward * playerReviveHitSpeed * Time.deltaTime);
	}

	public static void PlayerSpeedReduce(float speed = -5f)
	{
		// Callers may pass either sign; the knock-back keeps the strongest (most negative) speed
		// requested.
		if(speed > 0) speed = -speed; //in case it's plus
		if (playerReviveHitSpeed > speed)playerReviveHitSpeed = speed;
	}
	
	#region ExpressionManager
	void ExpressionManager()
	{
		BrightnessManager ();
		EnergyFlowManager ();
		// Brightness runs first so the alpha values it sets are in place before trails and colors
		// are updated.
		TrailManager (); // use injection to make sure trailq will change even if in bright
		ColorManager ();
		DefaultColoManager ();
		motionBlurManager ();
	}

	void motionBlurManager()
	{
		// Blur shrinks toward zero at a rate that grows with the current amount; the effect stays
		// enabled throughout ENTER and FALL and otherwise is switched off only once the amount
		// reaches zero.
		Utility.Approach (ref motionBlurAmount, 0, motionBlurAmount * 0.05f + 0.01f);
		if (Lv6Stage == LV6STAGE.ENTER || Lv6Stage == LV6STAGE.FALL) {
			motionBlurScript.enabled = true;
		} else if(motionBlurAmount == 0)
			motionBlurScript.enabled = false;
		motionBlurScript.blurAmount = motionBlurAmount;
	}


	/// <summary>
	/// Takes the ring's starting tint alpha from the first ring renderer of a as the base that
	/// BrightnessRender scales.
	/// </summary>
	void BrightnessSetUp ()
	{
		BrightnessVariablesInitialized ();
		if(showReflection) MirrorColorSetUp();
	
		ringsBrightnessMod = ringMeshRdrs[a].rdrs[0].material.GetColor("_TintColor").a;
	}

	void BrightnessVariablesInitialized ()
	{
		AssignBrightnessHolders (a, aTr);
		AssignBrightnessHolders (b, bTr);
		if (showReflection) {
			AssignBrightnessHolders (a2, a2Tr);
			AssignBrightnessHolders (b2, b2Tr);
		}
	}

	/// <summary>
	/// Requires these child objects under each character; the starting emission rates are saved as
	/// the baselines ParticleEmissionRateChange multiplies.
	/// </summary>
	void AssignBrightnessHolders(int i, Transform Tr)
	{
		sparkPar [i] = Tr.Find ("Spark").GetComponent<ParticleSystem> ();
		shortTrailPar [i] = Tr.Find ("ShortTrail").GetComponent<ParticleSystem> ();
		hitSparkPar [i] = Tr.Find ("HitSpark").GetComponent<ParticleSystem> ();
		trailPar [i] = Tr.GetComponent<ParticleSystem> ();
		shortTrailParEmissionRate [i] = shortTrailPar [i].emissionRate;
		trailParEmissionRate [i] = trailPar [i].emissionRate;
		coreWhiteSprtRdr [i] = Tr.Find ("StarCoreWhite").GetComponent<SpriteRenderer> ();
		skeletonRdr [i] = Tr.Find ("StarSkeleton").GetComponent<SpriteRenderer> ();
		starShapeRdr [i] = Tr.Find ("StarShape").GetComponent<SpriteRenderer> ();
		starShapeLitRdr [i] = Tr.Find ("StarshapeLit").GetComponent<SpriteRenderer> ();
		cloudTexture [i] = Tr.Find ("CloudTexture").GetComponent<SpriteRenderer> ();
		trailRdr[i] = Tr.GetComponent<TrailRenderer>();
	}

	void MirrorColorSetUp ()
	{
		// Reflection trails and rings get 0.4 of a's original alpha so the mirrored copies look
		// dimmer.
		float alpha = trailPar [a].GetComponent<Renderer> ().material.GetColor ("_TintColor").a;
		AdditiveAlpha (ref trailPar [a2], alpha * mirrorBrightnessMod);
		AdditiveAlpha (ref trailPar [b2], alpha * mirrorBrightnessMod);

		Color origin = aTr.Find("ring").Find("pTorus1").GetComponent<MeshRenderer>().material.GetColor("_TintColor");
		Color adjusted = new Color(origin.r, origin.g, origin.b, origin.a*mirrorBrightnessMod);

		for(int i = 0; i < ringMeshRdrs[a2].rdrs.Length; i++)
		{
			ringMeshRdrs[a2].rdrs[i].material.SetColor("_TintColor", adjusted);
		}
		for(int i = 0; i < ringMeshRdrs[b2].rdrs.Length; i++)
		{
			ringMeshRdrs[b2].rdrs[i].material.SetColor("_TintColor", adjusted);
		}
	}

	void BrightnessManager ()
	{
		// Combines factors before they are updated below, so the product uses last frame's
		// heartbeat, control, faint, hit and core values.
		BrightnessModManager (); //multiply all the brightness with brightnessMod
		BrightnessControlResponse ();
		BrightnessControlResponse2P ();
		HeartBeat ();
		FaintBrightness ();
		HitBrightness ();
		BrightnessRender ();
		ParticleEmissionRateChange ();
		CoreBrightnessManager ();
		ReviveHitBrightness ();
	}

	void ReviveHitBrightness()
	{
		// A revive hit sets the multiplier to 1.5, which then falls back to 1 at 3 per second,
		// about 0.17 seconds.
		Approach (ref reviveHitBrightnessMod, 1f, REVIVE_HIT_BRIGHTNESS_LOSE_RECOVER_AC);
		if (reviveATrHit) {
			reviveATrHit = false;
			reviveHitBrightnessMod = REVIVE_HIT_BRIGHTNESS_ADD_SET;
		}
	}

	public static void DampenABrightness()
	{
		reviveATrHit = true;
	}

	void CoreBrightnessManager()
	{
		// Core brightness of a multiplies the ending, revive and death factors and adds twice the
		// phantom glow; b's core stays at 1.
		aCoreBrightness = 
			endBurningBrightnessMod * 
			reviveHitBrightnessMod * 
			deathBrightnessMod + 
			2f * phantomControlBrightnessAddition; //(times 2 because to get above 1 will need times 2
		bCoreBrightness = 1f;
	}

	void BrightnessModManager ()
	{
		float currentAcMod = SlowModManager.acMod;

		// Player brightness is a product of all factors plus an additive phantom glow, so even a
		// fully dimmed a can show the glow in the ending.
		aBrightness = 
			brightnessHeartBeatMod * 
			controlBrightnessMod * 
			faintBrightnessMod * 
			hitBrightnessMod [a] *
			currentAcMod *
			aCoreBrightness *
			endBurningBrightnessMod * 
			reviveHitBrightnessMod * 
			deathBrightnessMod +
			phantomControlBrightnessAddition;

		bBrightness = 
			brightnessHeartBeatMod * 
			controlBrightnessMod2P * 
			bEnergyBrightnessMod *
			faintBrightnessMod * 
			hitBrightnessMod [b] *
			currentAcMod;
		// Particle emission scales only with faint, hit and slow factors, not with heartbeat or
		// control.
		aParticleMod = faintBrightnessMod * hitBrightnessMod [a] * currentAcMod;
		bParticleMod = faintBrightnessMod * hitBrightnessMod [b] * currentAcMod;
	}

	void HeartBeat ()
	{
		// Pulses between 0.4 and 1.0; at 5 radians per second one beat lasts about 1.26 seconds.
		brightnessHeartBeatMod = 0.7f + 0.3f*Mathf.Sin(heartBeatPhase);
		LimitValue(ref brightnessHeartBeatMod, 0.1f, 1);
		heartBeatPhase += heartBeatRate*Time.deltaTime;
	}

	void BrightnessControlResponse ()
	{
		//Release button and relase func to make ControlBrightness not respond (for lv3 player faint unit)
		if (ReleasedAKey1P ()) controlReleasedTimer.t = controlReleasedTimer.duration;
		if (controlReleasedTimer.t <= 0)
		{
			if (InputLeft () || InputRight ()) {
				controlBrightnessMod = Mathf.Lerp (controlBrightnessMod, 1f, controlBrightnessModLerpRate * Time.deltaTime);
				if (gameStage == STAGE.END) {
					if(endPhantomDelay > 0f) endPhantomDelay -= Time.deltaTime;
					else if(endState == EndState.STRAIGHTUP || endState == EndState.END)phantomControlBrightnessAddition = Mathf.Lerp(phantomControlBrightnessAddition, 0f, controlBrightnessModLerpRate * Time.deltaTime);
					else phantomControlBrightnessAddition = Mathf.Lerp (phantomControlBrightnessAddition, PHANTOM_CONTROL_BRIGHTNESS, controlBrightnessModLerpRate * Time.deltaTime);
				}
			} else {
				controlBrightnessMod = Mathf.Lerp (controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
				phantomControlBrightnessAddition = Mathf.Lerp (phantomControlBrightnessAddition, 0f, controlBrightnessModLerpRate * Time.deltaTime);
			}
		}else{
			controlBrightnessMod = Mathf.Lerp (controlBrightnessMod, controlBrigntnessModMin, controlBrightnessModLerpRate * Time.deltaTime);
			phantomControlBrightnessAddition = Mathf.Lerp (phantomControlBrightnessAddition, 0f, controlBrightnessModLerpRate * Time.deltaTime);
			if(controlReleasedTimer.t>0) controlReleasedTimer.t -= Time.deltaTime;
		}
	}

	void BrightnessControlResponse2P ()
	{
		// With one player b's control factor stays 1; with two it swings between 0.5 and 2 with
		// the second player's input.
		if(!twoPlayerMod)
		{
			controlBrightnessMod2P = 1f;
		}
		else
		{
			if (ReleasedAKey2P ()) controlReleasedTimer2P.t = controlReleasedTimer2P.duration;
			if (controlReleasedTimer2P.t <= 0)
			{
				if (InputLeft2P () || InputRight2P ()) 	controlBrightnessMod2P = Mathf.Lerp (controlBrightnessMod2P, 2f, controlBrightnessModLerpRate * Time.deltaTime);
				else controlBrightnessMod2P = Mathf.Lerp (controlBrightnessMod2P, 0.5f, controlBrightnessModLerpRate * Time.deltaTime);
			}
			else
			{
				controlBrightnessMod2P = Mathf.Lerp (controlBrightnessMod2P, 0.5f, controlBrightnessModLerpRate * Time.deltaTime);
				controlReleasedTimer2P.t -= Time.deltaTime;
			}
		}
	}

	bool ReleasedAKey1P ()
	{
		// True on the frame any first-player key, joystick button or the left mouse button is
		// released.
		return Input.GetKeyUp (KeyCode.LeftArrow) ||
			Input.GetKeyUp (KeyCode.RightArrow) ||
			Input.GetKeyUp (KeyCode.JoystickButton4) ||
			Input.GetKeyUp (KeyCode.JoystickButton6) ||
			Input.GetKeyUp (KeyCode.JoystickButton10) ||
			Input.GetKeyUp (KeyCode.JoystickButton0) ||
			Input.GetKeyUp (KeyCode.JoystickButton1) ||
			Input.GetKeyUp (KeyCode.JoystickButton2) ||
			Input.GetKeyUp (KeyCode.JoystickButton3) ||
			Input.GetKeyUp (KeyCode.JoystickButton5) ||
			Input.GetKeyUp (KeyCode.JoystickButton7) ||
			Input.GetKeyUp (KeyCode.JoystickButton11) ||
			Input.GetKeyUp (KeyCode.JoystickButton9) ||
			Input.GetMouseButtonUp (0);
	}
	bool ReleasedAKey2P ()
	{
		return Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D);
	}

	void FaintBrightness ()
	{
		// Maps faintTime linearly onto 0.1..1: 1.5 of 3 seconds left gives 0.1 + 0.9*0.5 = 0.55.
		faintBrightnessMod = faintBrightnessModMin + (1f - faintBrightnessModMin) * faintTime.t / faintTime.duration;
		LimitValue (ref faintBrightnessMod, faintBrightnessModMin, 1f);
	}

	void HitBrightness ()
	{
		for (int i = 0; i < 2; i++) {
			if(isHit[i]) hitBrightnessMod[i] = Mathf.Lerp(hitBrightnessMod[i], hitBrightnessModMin, hitBrightnessLerp*Time.deltaTime);
			else hitBrightnessMod[i] = Mathf.Lerp (hitBrightnessMod[i], 1, hitBrightnessLerp * Time.deltaTime);
		}
	}

	/// <summary>
	/// Sets alpha on each sprite and particle group for both characters and their reflections, then
	/// on a's ring meshes using the core brightness.
	/// </summary>
	void BrightnessRender ()
	{
		AllFourCharAdditiveAlpha (ref starShapeRdr, aBrightness, bBrightness);
		AllFourCharAdditiveAlpha (ref skeletonRdr, aBrightness, bBrightness);
		AllFourCharAdditiveAlpha (ref shortTrailPar, aBrightness, bBrightness);
		AllFourCharAdditiveAlpha (ref coreWhiteSprtRdr, aCoreBrightness, bCoreBrightness);
		AllFourCharAdditiveAlpha (ref starShapeLitRdr, deathBrightnessMod*OUTSHAPE_LIT_BRIGHTNESS_MOD, deathBrightnessMod * OUTSHAPE_LIT_BRIGHTNESS_MOD);
		AllFourCharAdditiveAlpha (ref cloudTexture, deathBrightnessMod * OUTSHAPE_LIT_BRIGHTNESS_MOD, deathBrightnessMod * OUTSHAPE_LIT_BRIGHTNESS_MOD);
		for(int i = 0; i < ringMeshRdrs[0].rdrs.Length; i++)
		{
			Utility.SetAlpha(ref ringMeshRdrs[0].rdrs[i], aCoreBrightness*ringsBrightnessMod);
		}
	}
	void AllFourCharAdditiveAlpha (ref SpriteRenderer[] rdr, float aAlpha, float bAlpha)
	{
		AdditiveAlpha (ref rdr [0], aAlpha);
		AdditiveAlpha (ref rdr [1], bAlpha);
		if (showReflection) {
			// Reflections get 0.4 of each character's value and are skipped entirely when
			// showReflection is off.
			AdditiveAlpha (ref rdr [3], bAlpha * mirrorBrightnessMod);
			AdditiveAlpha (ref rdr [2], aAlpha * mirrorBrightnessMod);
		}
	}
	void AllFourCharAdditiveAlpha (ref Renderer[] rdr, float aAlpha, float bAlpha)
	{
		AdditiveAlpha (ref rdr [0], aAlpha);
		AdditiveAlpha (ref rdr [2], aAlpha * mirrorBrightnessMod);
		AdditiveAlpha (ref rdr [1], bAlpha);
		AdditiveAlpha (ref rdr [3], bAlpha * mirrorBrightnessMod);
	}
	void AllFourCharAdditiveAlpha (ref ParticleSystem[] par, float aAlpha, float bAlpha)
	{
		AdditiveAlpha (ref par [0], aAlpha);
		AdditiveAlpha (ref par [1], bAlpha);
		if (showReflection) {
			AdditiveAlpha (ref par [2], aAlpha * mirrorBrightnessMod);
			AdditiveAlpha (ref par [3], bAlpha * mirrorBrightnessMod);
		}
	}

	void ParticleEmissionRateChange ()
	{
		// Scales each trail's saved starting emission rate by the particle factor, so a fully
		// faint character emits at 10% of its base rate.
		trailPar[a].emissionRate = trailParEmissionRate [a] *  aParticleMod;
		shortTrailPar[a].emissionRate = shortTrailParEmissionRate [a] *  aParticleMod;
		trailPar[b].emissionRate = trailParEmissionRate [b] *  bParticleMod;
		shortTrailPar[b].emissionRate = shortTrailParEmissionRate [b] *  bParticleMod;
		if (showReflection) {
			trailPar[a2].emissionRate = trailParEmissionRate [a2] *  aParticleMod;
			shortTrailPar[a2].emissionRate = shortTrailParEmissionRate [a2] *  aParticleMod;
			trailPar[b2].emissionRate = trailParEmissionRate [b2] *  bParticleMod;
			shortTrailPar[b2].emissionRate = shortTrailParEmissionRate [b2] *  bParticleMod;
		}
	}
	/// <summary>
	/// Stage default colors; in level VI before the revive, the color drifts very slowly toward the
	/// meteor cyan.
	/// </summary>
	void DefaultColoManager()
	{
		switch (gameStage) {
		case STAGE.PRE:
		case STAGE.ATTEMPT:
		case STAGE.I:
		case STAGE.II:
			SetDefaultColor (Color.cyan);
			break;
		case STAGE.III:
			SetDefaultColor (new Color(1f, .8f, .5f));
			break;
		case STAGE.IV:
			SetDefaultColor (Color.cyan);
			break;
		case STAGE.V:
			SetDefaultColor (Color.white);
			break;
		case STAGE.VI:
			switch(Lv6Stage)
			{
			case LV6STAGE.PRE:
			case LV6STAGE.ENTER:
			case LV6STAGE.FALL:
				quietSnowLevelDefualtColor = Color.Lerp(quietSnowLevelDefualtColor, meteorCyanColor, .02f * Time.deltaTime);
				SetDefaultColor(quietSnowLevelDefualtColor);
				break;
			case LV6STAGE.REVIVE:
			case LV6STAGE.DEATH:
				SetDefaultColor(new Color(1f,1f,200f/255f));
				break;
			}
			break;
		case STAGE.END:
			SetDefaultColor(new Color(1f,1f,200f/255f));
			break;
		}
	}
	void SetDefaultColor(Color c)
	{
		colorSetDefault = new Color[]{c,c};
	}

	public void SetColorAndTrailImediately()
	{
		// Applies the stage's default color and trail lifetime at once instead of easing, which is
		// useful after jumping into a stage.
		DefaultColoManager();
		for (int i = 0; i < 2; i++)
		{
			colorSet[i] = colorSetDefault[i];
			colorCurrent[i] = colorSet[i];
		}
			TrailManager(true);
	}
	void ColorManager()
	{
		// Reflection slots copy the character targets each frame, so an override set on slot 2 or
		// 3 is replaced here.
		colorSet [2] = colorSet[0];
		colorSet [3] = colorSet[1];
		for (int i = 0; i < 2; i++) {
			// Colors ease toward their targets at 2 per second and are pushed to every trail,
			// particle, sprite and ring renderer of all four bodies.
			colorCurrent[i] = Color.Lerp(colorCurrent[i], colorSet[i], colorLerpRate*Time.deltaTime);
		}
		for (int i = 0; i < 4; i++) {
			int iHi;
			if(i<2) iHi = i;
			else iHi = i - 2;

			ChangeColor(ref trailRdr[i].materials[0], colorCurrent[iHi]);
			ChangeColor(ref trailPar[i], colorCurrent[iHi]);
			ChangeColor(ref hitSparkPar[i], colorCurrent[iHi]);
			ChangeColor(ref shortTrailPar[i], colorCurrent[iHi]);
			ChangeColor(ref starShapeRdr[i], colorCurrent[iHi]);
			ChangeColor(ref skeletonRdr[i], colorCurrent[iHi]);
			ChangeColor(ref sparkPar[i], colorCurrent[iHi]);
			ChangeColor(ref starShapeLitRdr[i], colorCurrent[iHi]);
			ChangeColor(ref cloudTexture[i], colorCurrent[iHi]);
			for(int j = 0; j < ringMeshRdrs[i].rdrs.Length; j++)
			{
				ChangeColor(ref ringMeshRdrs[i].rdrs[j],colorCurrent[iHi]);
			}
		}
		// While the override timer is positive the injected colors stay; after it runs out both
		// characters return to the stage default.
		if (colorChangingTimer.t > 0) colorChangingTimer.t -= Time.deltaTime;
		else 
		{
			colorSet[0] = colorSetDefault[0];
			colorSet[1] = colorSetDefault[1];
		}
	}

	/// <summary>
	/// Sets the color impact that injected into the character
	/// </summary>
	/// <param name="c">The color that is injecting</param>
	public static void SetColor(Color c, int index)
	{
		SetColor(c, index, colorChangingTimer.duration);
	}

	public static void SetColor(Color c, int index, float t)
	{
		// Starts a timed color override; index 0 or 1 chooses the character, and the timer is
		// shared, so a later call resets the duration for both.
		colorChangingTimer.t = t;
		colorSet[index] = c;
	}


	/// <summary>
	/// Maps the stage to a trail lifetime column, then copies the lifetimes to the particle trails
	/// and to the trail renderers, scaled by 0.6 and by trailLifeMode, which fades to 0 in stage V
	/// and while diving in stage III.
	/// </summary>
	void TrailManager(bool imediate = false)
	{
		switch (gameStage) {
			case STAGE.PRE:
			case STAGE.ATTEMPT:
				ChangeTrail(0, imediate);
				break;
			case STAGE.I:
				ChangeTrail(1, imediate);
				break;
			case STAGE.II:
				ChangeTrail(2, imediate);
				break;
			case STAGE.III:
				ChangeTrail(3, imediate);
				break;
			case STAGE.IV:
				ChangeTrail(4, imediate);
				break;
			case STAGE.V:
				ChangeTrail(5, imediate);
				break;
			case STAGE.VI:
				if(Lv6Stage != LV6STAGE.REVIVE && Lv6Stage != LV6STAGE.DEATH) ChangeTrail(6, imediate);
				else ChangeTrail(7, imediate);
				break;
			case STAGE.END:
				ChangeTrail(7, imediate);
				break;
		}
		trailPar[a].startLifetime = currentTrailLife [a];
		trailPar[b].startLifetime = currentTrailLife [b];
		if(showReflection) {
			trailPar[a2].startLifetime = currentTrailLife [a];
			trailPar[b2].startLifetime = currentTrailLife [b];}

		//+++make trailRdr copy ParSys
		if(gameStage != STAGE.V && (gameStage != STAGE.III || !SubLevel3DiveIn.divingIn)) trailLifeMode = 1f;
		else Utility.Approach(ref trailLifeMode, 0f, 1f);
		trailRdr[a].time = currentTrailLife [a] * trailToParMod * trailLifeMode;
		trailRdr[b].time = currentTrailLife [b] * trailToParMod * trailLifeMode;
		if(showReflection){trailRdr[a2].time = currentTrailLife [a] * trailToParMod * trailLifeMode;
		trailRdr[b2].time = currentTrailLife [b] * trailToParMod * trailLifeMode;}
		//---make trailRdr copy ParSys
	}

	void ChangeTrail(int stageIndex, bool imediate)
	{
		if (imediate)
		{
			currentTrailLife[0] = trailLife[0][stageIndex];
			currentTrailLife[1] = trailLife[1][stageIndex];
		}
		else
		{
			// Normal changes move 0.05 per second, so a's 8 to 6 takes 40 seconds; in level VI
			// death a's trail changes at 1 per second instead.
			if(Lv6Stage != LV6STAGE.DEATH)Approach(ref currentTrailLife [0], trailLife[0][stageIndex], trailDelta);
			else Approach(ref currentTrailLife[0], trailLife[0][stageIndex],1f);
			Approach(ref currentTrailLife [1], trailLife[1][stageIndex], trailDelta);
		}
	}


	/// <summary>
	/// During the stage V blizzard the two main characters' trail particles use the snow material;
	/// otherwise the normal one.
	/// </summary>
	void SnowLevelParticleChange()
	{
		//StormManager
		#region lv5 testing_Snow stuff
		if (gameStage == STAGE.V && !(SnowLevelManager.SnowBlizzardFinished))
		{
			trailPar[a].GetComponent<Renderer>().material = SnowMat;
			trailPar[b].GetComponent<Renderer>().material = SnowMat;
		}
		else
		{
			trailPar[a].GetComponent<Renderer>().material = NormalMat;
			trailPar[b].GetComponent<Renderer>().material = NormalMat;
		}
		#endregion
	}

	void EnergyFlowManager ()
	{
		EmitEnergy ();
	}

	void EmitEnergy ()
	{
		// Sends one energy flow per lift: from b to a with the stage's chance, otherwise from a to
		// b (none in stage IV, the ending, death or while diving in stage III). The flag blocks
		// repeats until lifting stops with nobody hit or until 5 seconds of continued lifting have
		// passed.
		if (!energyTransitAlready && Elevating ()) {
			switch (gameStage) {
			case STAGE.PRE:
			case STAGE.ATTEMPT:
			case STAGE.I:
			case STAGE.II:
				bEmitChance = 0;
				break;
			case STAGE.III:
				bEmitChance = 0.2f;
				break;
			case STAGE.IV:
				bEmitChance = 0.5f;
				break;
			case STAGE.V:
				bEmitChance = 0.5f;
				break;
			case STAGE.VI:
				if (Lv6Stage == LV6STAGE.REVIVE || Lv6Stage == LV6STAGE.DEATH)
					bEmitChance = 0f;
				else
					bEmitChance = 0.8f;
				break;
			case STAGE.END:
				bEmitChance = 0;
				break;
			}
			if (gameStage != STAGE.IV && gameStage != STAGE.END && Lv6Stage != LV6STAGE.DEATH) if(!(gameStage == STAGE.III && SubLevel3DiveIn.divingIn))
			{
				if (UnityEngine.Random.Range (0f, 1f) < bEmitChance)
				{
					EmitEnergyFlow.Emit(bTr, aTr, 135f, 15, 1, 1);
					if(showReflection)EmitEnergyFlow.Emit(b2Tr, a2Tr, 135f, 15, 1, 1);
				}
				else
				{
					EmitEnergyFlow.Emit(aTr, bTr, 135f, 15, 1, 1);
					if(showReflection)EmitEnergyFlow.Emit(a2Tr, b2Tr, 135f, 15, 1, 1);
				}
			}
			energyTransitAlready = true;
			energyRefillTimer.t = energyRefillTimer.duration;
		}
		else if (!Elevating() && !isHit[0] && !isHit[1])
		{
			if (energyTransitAlready) 
			{
				energyTransitAlready = false;
				if (gameStage == STAGE.I || gameStage == STAGE.II) Detach (1.8f);
			}
		}
		else if (isHit[0] || isHit[1]) energyTransitAlready = true;
		//this logic put together will make sure every time B energy comes, b comes first
		if(Elevating())
		{
			energyRefillTimer.t -= Time.deltaTime;
			if (energyRefillTimer.t <=0)energyTransitAlready = false;
		}
		//revert this to what it is before updated, makes b more frequently get out of control
		if(!energyTransitAlready && gameStage != STAGE.IV) bEnergyBrightnessMod = Mathf.Lerp(bEnergyBrightnessMod, 0.1f, 5f*Time.deltaTime);
		else bEnergyBrightnessMod = Mathf.Lerp(bEnergyBrightnessMod, 1f, .5f * Time.deltaTime);
	}
	#endregion ExpressionManager
	#region ReflectionFunction
	/// <summary>
	/// Reflects each character across a fixed plane in z: a's at z = -2.25 and b's at z = -1.25, so
	/// a at z = 10 places its copy at -14.5.
	/// </summary>
	void ReflectionMove ()
	{
		if (showReflection) {
			a2Tr.position = new Vector3 (aTr.position.x, aTr.position.y, -aTr.position.z - 4.5f);
			b2Tr.position = new Vector3 (bTr.position.x, bTr.position.y, -bTr.position.z - 2.5f);
		}
	}
	#endregion ReflectionFunction
	#endregion
	#endregion

	#region AdHock functions
	public bool Elevating () //create the upspeed of Player
	{
		// True when close enough (or reviving), not faint and nobody hit; the ending and level VI
		// death make it true regardless.
		return (IsCloseEnoughToFly () || Lv6Stage == LV6STAGE.REVIVE) && (!isFaint) && !isHit [0] && !isHit [1] || gameStage == STAGE.END || Lv6Stage == LV6STAGE.DEATH;
	}
	private bool IsCloseEnoughToFly ()
	{
		// Uses a square window of side 2*upDist around b, not a circle: both the x and z gaps must
		// be below upDist.
		return xDist < upDist && zDist < upDist;
	}

	#region input
	/// <summary>
	/// On other platforms the axis names stay unset.
	/// </summary>
	void SetupPS4Input ()
	{
		if (Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			axisLeft = "L2_WIN";
			axisRight = "R2_WIN";
		}
		else if (Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.OSXPlayer ||
			Application.platform == RuntimePlatform.OSXWebPlayer ||
			Application.platform == RuntimePlatform.OSXDashboardPlayer)
		{
			axisLeft = "L2";
			axisRight = "R2";
		}
	}

	/// <summary>
	/// One player: left half of the screen. Two players, horizontal split: left half above the
	/// bottom third (Unity touch y grows upward). Vertical split: the strip from half to three
	/// quarters of the width.
	/// </summary>
	static bool TouchLeft (int i)
	{
		Vector2 pos = Input.GetTouch(i).position;
		if (twoPlayerMod)
		{
			if (iOSControlScheme == iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT)
				return pos.x < Screen.width / 2f && pos.y > Screen.height * TOUCH_AREA_HORIZONTAL_SPLIT_RATIO;
			if (iOSControlScheme == iOS_CONTROL_SCHEME.VERTICAL_SPLIT)
				return pos.x < Screen.width * 0.75f && pos.x > Screen.width / 2f;
		}
		else return pos.x < Screen.width / 2f;
		return false;
	}

	/// <summary>
	/// Same layout as TouchLeft: right half, right half above the bottom third, or the rightmost
	/// quarter in the vertical split.
	/// </summary>
	static bool TouchRight (int i)
	{
		Vector2 pos = Input.GetTouch(i).position;
		if (twoPlayerMod)
		{
			if (iOSControlScheme == iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT)
				return pos.x > Screen.width / 2f && pos.y > Screen.height * TOUCH_AREA_HORIZONTAL_SPLIT_RATIO;
			if (iOSControlScheme == iOS_CONTROL_SCHEME.VERTICAL_SPLIT)
				return pos.x > Screen.width * 0.75f;
		}
		else return pos.x > Screen.width / 2f;
		return false;
	}

	/// <summary>
	/// The second player owns the bottom third in the horizontal split and the left half in the
	/// vertical split; this method tests the left side of that area.
	/// </summary>
	static bool TouchLeft2P (int i)
	{
		Vector2 pos = Input.GetTouch(i).position;
		if (twoPlayerMod)
		{
			if (iOSControlScheme == iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT)
				return pos.x < Screen.width / 2f && pos.y < Screen.height * TOUCH_AREA_HORIZONTAL_SPLIT_RATIO;
			if (iOSControlScheme == iOS_CONTROL_SCHEME.VERTICAL_SPLIT)
				return pos.x < Screen.width / 4f;
		}
		return false;
	}

	static bool TouchRight2P (int i)
	{
		Vector2 pos = Input.GetTouch(i).position;
		if (twoPlayerMod)
		{
			if (iOSControlScheme == iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT)
				return pos.x > Screen.width / 2f && pos.y < Screen.height * TOUCH_AREA_HORIZONTAL_SPLIT_RATIO;
			if (iOSControlScheme == iOS_CONTROL_SCHEME.VERTICAL_SPLIT)
				return pos.x > Screen.width / 4f && pos.x < Screen.width / 2f;
		}
		return false;
	}

	/// <summary>
	/// Reports the first touch on the player's left zone and stores its position in touchPosLeft
	/// for other scripts.
	/// </summary>
	static bool iOS_InputLeft ()
	{
		switch (iOSControlScheme)
		{
		case iOS_CONTROL_SCHEME.JOYSTICK:
			return VirtualJoystickInput.SwipeLeft();
		case iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT:
		case iOS_CONTROL_SCHEME.VERTICAL_SPLIT:
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (TouchLeft(i))
				{
					touchPosLeft = Input.GetTouch(i).position;
					return true;
				}
			}
			return false;
		default:
			return false;
		}
	}

	static bool iOS_InputRight ()
	{
		switch (iOSControlScheme)
		{
		case iOS_CONTROL_SCHEME.JOYSTICK:
			return VirtualJoystickInput.SwipeRight();
		case iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT:
		case iOS_CONTROL_SCHEME.VERTICAL_SPLIT:
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (TouchRight(i))
				{
					touchPosRight = Input.GetTouch(i).position;
					return true;
				}
			}
			return false;
		default:
			return false;
		}
	}

	static bool iOS_InputLeft2P ()
	{
		if (!twoPlayerMod) return false;
		switch (iOSControlScheme)
		{
		case iOS_CONTROL_SCHEME.JOYSTICK:
			return VirtualJoystickInput.SwipeLeft2P();
		case iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT:
		case iOS_CONTROL_SCHEME.VERTICAL_SPLIT:
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (TouchLeft2P(i)) return true;
			}
			return false;
		default:
			return false;
		}
	}

	static bool iOS_InputRight2P ()
	{
		if (!twoPlayerMod) return false;
		switch (iOSControlScheme)
		{
		case iOS_CONTROL_SCHEME.JOYSTICK:
			return VirtualJoystickInput.SwipeRight2P();
		case iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT:
		case iOS_CONTROL_SCHEME.VERTICAL_SPLIT:
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (TouchRight2P(i)) return true;
			}
			return false;
		default:
			return false;
		}
	}

	/// <summary>
	/// Any listed source counts, including the Xbox triggers when the left one is pressed harder;
	/// returns false before reachGround is set.
	/// </summary>
	public static bool InputLeft ()
	{
		if (!reachGround) return false;
		return iOS_InputLeft() ||
			Input.GetKey(KeyCode.LeftArrow) ||
			(Input.GetKey(KeyCode.JoystickButton6) && Input.GetAxis(axisLeft) > Input.GetAxis(axisRight)) ||
			Input.GetAxis("XboxLT") > Input.GetAxis("XboxRT");
	}

	public static bool InputRight ()
	{
		if (!reachGround) return false;
		return iOS_InputRight() ||
			Input.GetKey(KeyCode.RightArrow) ||
			(Input.GetKey(KeyCode.JoystickButton7) && Input.GetAxis(axisRight) > Input.GetAxis(axisLeft)) ||
			Input.GetAxis("XboxLT") < Input.GetAxis("XboxRT");
	}

	/// <summary>
	/// Second-player input uses keys A and D or the second-player touch zones, and is also gated by
	/// reachGround.
	/// </summary>
	public static bool InputLeft2P ()
	{
		return (Input.GetKey(KeyCode.A) || iOS_InputLeft2P()) && reachGround;
	}

	public static bool InputRight2P ()
	{
		return (Input.GetKey(KeyCode.D) || iOS_InputRight2P()) && reachGround;
	}
	#endregion

	#region render helpers
	void Alpha (ref SpriteRenderer sprRdr, float alpha)
	{
		Color priColor = sprRdr.color;
		sprRdr.color = new Color(priColor.r, priColor.g, priColor.b, alpha);
	}

	void AdditiveAlpha (ref SpriteRenderer sprRdr, float alpha)
	{
		// Replaces the sprite's alpha with the given value and keeps its color.
		Color priColor = sprRdr.color;
		sprRdr.color = new Color(priColor.r, priColor.g, priColor.b, alpha);
	}

	void AdditiveAlpha (ref ParticleSystem par, float alpha)
	{
		// Reads and writes the _TintColor of the renderer's material; accessing .material gives
		// this renderer its own material instance.
		Renderer rdr = par.GetComponent<Renderer>();
		Color priColor = rdr.material.GetColor("_TintColor");
		rdr.material.SetColor("_TintColor", new Color(priColor.r, priColor.g, priColor.b, alpha));
	}

	void AdditiveAlpha (ref Renderer rdr, float alpha)
	{
		Color priColor = rdr.material.GetColor("_TintColor");
		rdr.material.SetColor("_TintColor", new Color(priColor.r, priColor.g, priColor.b, alpha));
	}

	void AdditiveAlpha (ref Material mat, float alpha)
	{
		Color priColor = mat.GetColor("_TintColor");
		mat.SetColor("_TintColor", new Color(priColor.r, priColor.g, priColor.b, alpha));
	}

	void ChangeColor (ref SpriteRenderer sprRdr, Color cl)
	{
		sprRdr.color = new Color(cl.r, cl.g, cl.b, sprRdr.color.a);
	}

	void ChangeColor (ref MeshRenderer rdr, Color cl)
	{
		Color priColor = rdr.material.GetColor("_TintColor");
		rdr.material.SetColor("_TintColor", new Color(cl.r, cl.g, cl.b, priColor.a));
	}

	void ChangeColor (ref ParticleSystem par, Color cl)
	{
		par.startColor = new Color(cl.r, cl.g, cl.b, par.startColor.a);
	}

	void ChangeColor (ref Renderer rdr, Color cl)
	{
		Color priColor = rdr.material.GetColor("_TintColor");
		rdr.material.SetColor("_TintColor", new Color(cl.r, cl.g, cl.b, priColor.a));
	}

	void ChangeColor (ref Material mat, Color cl)
	{
		Color priColor = mat.GetColor("_TintColor");
		mat.SetColor("_TintColor", new Color(cl.r, cl.g, cl.b, priColor.a));
	}
	#endregion

	#region value helpers
	void Approach (ref float origin, float target, float approachSpeed)
	{
		// Moves origin toward target by approachSpeed*deltaTime and snaps once within one step:
		// origin 10, target 0, speed 20 and deltaTime 0.1 give 8.
		float step = approachSpeed * Time.deltaTime;
		if (origin > target + step) origin = origin - step;
		else if (origin < target - step) origin = origin + step;
		else origin = target;
	}

	void LimitValue (ref float val, float min, float max, float lerpRate)
	{
		// Soft clamp: swaps inverted bounds, then lerps an out-of-range value toward the nearer
		// bound at lerpRate per second instead of cutting it off.
		if (min > max)
		{
			float temp = min;
			min = max;
			max = temp;
		}
		if (val > max) val = Mathf.Lerp(val, max, lerpRate * Time.deltaTime);
		else if (val < min) val = Mathf.Lerp(val, min, lerpRate * Time.deltaTime);
	}

	void LimitValue (ref float val, float min, float max)
	{
		// Hard clamp; inverted bounds are swapped first so callers may pass them in either order.
		if (min > max)
		{
			float temp = min;
			min = max;
			max = temp;
		}
		if (val > max) val = max;
		else if (val < min) val = min;
	}
	#endregion

	/// <summary>
	/// Value type: fields must be changed through the array element or field that holds it, since a
	/// copy would change only itself. A new Timer starts full.
	/// </summary>
	public struct Timer
	{
		public float duration;
		public float t;
		public Timer(float d)
		{
			duration = d;
			t = duration;
		}
	}

	/// <summary>
	/// Declaration order is used in comparisons, such as gameStage &lt;= STAGE.II in
	/// VariableUpdate, so stages must stay in play order.
	/// </summary>
	public enum STAGE
	{
		PRE,
		ATTEMPT,
		I, II, III, IV, V, VI,
		END
	}

	public enum CHARACTER {A, ABYSS} //the index of A and B (ABYSS) in xSpeed, upSpeed, isHit

	/// <summary>
	/// Order of the b AI cycle handled in AIStateManager.
	/// </summary>
	public enum AISTATE
	{
		REACT, 
		TOINTENT, 
		INTENT, 
		TOREACT
	}

	public enum EndState
	{
		PRE,
		MIRRORCROSS,
		STRAIGHTUP,
		LIGHTENED,
		END
	}

	public enum PlayerVerticalState
	{
		FALL,
		RISE,
		FOLLOWER,
		SPEEDING
	}

	public enum iOS_CONTROL_SCHEME
	{
		JOYSTICK,
		HORIZONTAL_SPLIT,
		VERTICAL_SPLIT
	}

	#region multiplePlayer
	//Parameters
	private struct RingRdr{ public MeshRenderer[] rdrs;}
	#endregion multiplePlayer

	public enum LV6STAGE{
		PRE,
		ENTER,
		FALL,
		REVIVE,
		DEATH
		}
	#endregion
}
