/*
 * Runs the per-frame control for a level scene: an optional FPS readout, restart keys, an idle
 * auto-restart countdown, a layered time scale, and additive loading of later scenes as the main
 * camera moves forward. Time.timeScale is rebuilt every frame as the product of three factors: a
 * base value, a temporary modifier that expires after a duration, and a pause modifier. Each
 * factor is eased toward a target by Utility.Approach. The targets and the pause state are static,
 * so the static setters can change game speed without writing Time.timeScale directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/* べつのシーンで [Level] 管理する */
public class GameController : MonoBehaviour 
{
	public bool autoRestart = false;
	/// <summary>
	/// Counts down in unscaled seconds, so pausing does not stop it, and is reset to
	/// autoRestartTime whenever any key is held.
	/// </summary>
	private float autoRestartTimer;
	private float autoRestartTime = 90f;
	private float fadeOutTime = 10f;
	private float fadeInTime = 1f;

	[SerializeField]
	private bool showFPS = false;

	private Transform camTr;

	public iOS_InGameMenu inGameMenu;

	private static GameController _instance;
	public static GameController instance 
	{
		get 
		{
			// Looks the instance up lazily on first access and caches it; the result stays null
			// while no GameController exists in the loaded scenes.
			if (_instance == null)
			{
				_instance = FindObjectOfType<GameController>();
			}
			return _instance;
		}
	}

	public static bool isInGame = false;

	/* sp */
	#region -------- sp

	void Awake()
	{
		Application.targetFrameRate = 30;
		isInGame = true;
	}

	void Start()
	{
		Global.gameEnd = false;
		if (TestManager._TestLevel == TestManager.TESTINGLEVEL.NONE)
		{
			FadeEffect.FadeIn(3f, 0f);
		}
		else
		{
			FadeEffect.FadeIn(3f, 1f);
		}

		autoRestartTimer = autoRestartTime;
		timeScaleBaseSet = 1f;
		timeScaleTempModSet = 1f;
		isPause = false;
		bTr = Utility.GetBTr();
		camTr = Camera.main.transform;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Static fields outlive scene loads, so this reset keeps a pause from an earlier scene
		// from freezing the new one.
		timeScalePauseMod = 1f;
	}

	void OnDisable()
	{
		// Resets the static pause factor again when this component goes away, for the same reason
		// as in Start.
		timeScalePauseMod = 1f;
	}
	#endregion

	/* update */
	#region -------- update
	void Update()
	{
		if (showFPS)
		{
			SetFPS();
		}
		RestartKey();
		AutoRestartEngine();
		TimeScaleManager();

		if(dynamicLoadingOn)
		{
			DynamicLoading();
		}
	}

	public static float timeScalePauseMod = 1f;

	/* only for iOS ==> run in background */
	void OnApplicationPause(bool _pause)
	{
		if (_pause && !isPause)
		{
			iOS_InGameMenu.instance.ToPause();
			iOS_ControlUIParent.RefresAllUI();
			// Sets the pause factor straight to 0 instead of easing it down.
			GameController.timeScalePauseMod = 0;
		}
	}
	#endregion

	/* dynamic loading */
	#region -------- dynamic loading [PROD]

	public bool dynamicLoadingOn = true;
	[SerializeField] private Transform Lv5LoadingMark;
	[SerializeField] private Transform lv5LoadingParentTr;
	private Transform bTr;

	private bool level4Loaded = false;
	private bool level5Loaded = false;
	private bool level6Loaded = false;

	void DynamicLoading()
	{
		// 若 zPoiint > 階段到達點 ，則 Load 下個階段

		if (!level4Loaded) 
		{
			// The flag is set before the coroutine starts, so the level 4 load is requested once,
			// on the first DynamicLoading call.
			level4Loaded = true;
			StartCoroutine(LoadLevelAsync(LevelIndex.SPEEDING));
		}

		if (!level5Loaded) 
		{
			// Rechecked every frame until the camera passes the mark while the stage is IV or V;
			// after that the loads are started only once.
			if (camTr.position.z > Lv5LoadingMark.position.z) 
			{
				if (CharacterManager.gameStage == CharacterManager.STAGE.IV || CharacterManager.gameStage == CharacterManager.STAGE.V)
				{
					StartCoroutine(LoadLv56Ending());
					level5Loaded = true;
				}
			}
		}
	}

	IEnumerator LoadLv56Ending()
	{
		AsyncOperation unload = Resources.UnloadUnusedAssets ();
		yield return unload;

		float loadTime = Time.time;
		// Sets both the target and the current base factor to 0, so time freezes at once;
		// TimeScaleManager then clamps Time.timeScale to PAUSE_TIMESCALE.
		timeScaleBaseSet = 0f;
		timeScaleBase = 0f;

		// The three scenes load one after another, each finishing before the next begins.
		yield return SceneManager.LoadSceneAsync (LevelIndex.SNOW, LoadSceneMode.Additive);
		yield return SceneManager.LoadSceneAsync (LevelIndex.METEOR, LoadSceneMode.Additive);
		yield return SceneManager.LoadSceneAsync (LevelIndex.ENDING, LoadSceneMode.Additive);

		timeScaleBase = 1f;
		timeScaleBaseSet = 1f;

		SpriteRenderer[] whiteMaskRdr = lv5LoadingParentTr.GetComponentsInChildren <SpriteRenderer> ();

		// Only the first renderer's alpha ends the loop. Each frame removes 0.3 alpha per scaled
		// second, so a sprite at full alpha needs about 3.3 seconds at a time scale of 1.
		while (whiteMaskRdr[0].color.a > 0)
		{
			for (int i = 0; i < whiteMaskRdr.Length; i++) 
			{
				whiteMaskRdr [i].color -= new Color (0, 0, 0, 0.3f * Time.deltaTime);
			}
			yield return null;
		}
		Destroy (lv5LoadingParentTr.gameObject);
	}

	IEnumerator LoadLevelAsync (int levelNumber)
	{
		// Unload All (even unactive s.g.object too)
		AsyncOperation unload = Resources.UnloadUnusedAssets ();
		yield return unload;

		// Load Scene
		AsyncOperation load = SceneManager.LoadSceneAsync(levelNumber, LoadSceneMode.Additive);
		yield return load;
	}

	#endregion

	void RestartKey()
	{
		// GetKey is true on every frame the key is held, so the load is requested repeatedly while
		// R is down.
		if (Input.GetKey(KeyCode.R))
		{
			Time.timeScale = 1f;
			LoadLevelTransition.LoadLevel(LevelIndex.TITLE_SCREEN);
		}
		// Fires only while both joystick buttons are held together.
		if (Input.GetKey(KeyCode.JoystickButton8)&&Input.GetKey(KeyCode.JoystickButton9))
		{
			Time.timeScale = 1f;
			LoadLevelTransition.LoadLevel(LevelIndex.TITLE_SCREEN);
		}
	}


	bool isFadingOut = false;
	void AutoRestartEngine()
	{
		if(autoRestart && (CharacterManager.gameStage != CharacterManager.STAGE.END))
		{	
			autoRestartTimer -= Time.unscaledDeltaTime;

			if(Input.anyKey)
			{
				autoRestartTimer = autoRestartTime;
				if(isFadingOut) 
				{
					isFadingOut = false;
					FadeEffect.FadeOutReverse(fadeInTime, 0f);
				}
			}
			
			// With the default values, the fade starts 90 s after the last key press and the
			// splash screen loads at 100 s. A key press during the fade reverses it over
			// fadeInTime.
			if(autoRestartTimer < 0 && !isFadingOut)
			{
				isFadingOut = true;
				FadeEffect.FadeOut(fadeOutTime, 0);
			}
			
			if(autoRestartTimer < -fadeOutTime)
			{
				Application.LoadLevel(LevelIndex.SPLASH_SCREEN);
				DemoEnds.AIDemoing = true;
			}
		}
	}

	/* timeScale */
	#region --------
	float puaseTimeScale;
	float restartButtonTimer;
	float restartButtonTime = 0.2f;
	float timeScaleSave = 1f;
	float _timeScale = 1f;
	/// <summary>
	/// Lower bound for Time.timeScale, which is later used as a divisor.
	/// </summary>
	float PAUSE_TIMESCALE = 0.000001f;

	float  timeScaleBase = 1f;
	float  timeScaleTempMod = 1f;
	float  timeSaclePauseModSp = 2f;

	static float timeScaleBaseSet;
	static float timeScaleBaseSp;

	static float timeScaleTempModSet;
	static float timeSacleTempDuration;
	static float timeScaleTempSp;
	static float timeScaleTempSp2;

	public static bool isPause;

	void TimeScaleManager()
	{
		PuaseManager();
		// Every easing speed is divided by the current Time.timeScale, so the step grows as time
		// slows.
		Utility.Approach(ref timeScaleBase, timeScaleBaseSet, timeScaleBaseSp/Time.timeScale);

		// While the duration lasts, counted in unscaled seconds, the temporary factor eases toward
		// its target; afterwards it eases back to 1 at the second speed.
		if(timeSacleTempDuration > 0)
		{
			timeSacleTempDuration -= Time.unscaledDeltaTime;
			Utility.Approach(ref timeScaleTempMod, timeScaleTempModSet, timeScaleTempSp/Time.timeScale);
		}
		else
		{
			Utility.Approach(ref timeScaleTempMod, 1f, timeScaleTempSp2/Time.timeScale);
		}

		// For example, a base of 1, a temporary factor of 0.5 and no pause give 0.5; a pause
		// factor near 0 drives the product down to the floor.
		Time.timeScale = timeScaleBase * timeScaleTempMod * timeScalePauseMod;
		// Without this floor, a time scale of 0 would make the speed divisions above divide by
		// zero.
		if(Time.timeScale < PAUSE_TIMESCALE)
		{
			Time.timeScale = PAUSE_TIMESCALE;
		}

	}

	public static void ChangePuaseState()
	{
		if(!isPause)
		{
			ToPause();
		}
		else
		{	
			ToUnpuase();
		}
	}

	public static void ToPause()
	{
		isPause = true;
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	public static void ToUnpuase()
	{
		isPause = false;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void PuaseManager()
	{
		/* ESC */
		bool isEscPressed;
		isEscPressed = Input.GetKeyDown(KeyCode.Escape);

		/* JOYSTICK */
		isEscPressed |= Input.GetKeyDown(KeyCode.JoystickButton12);

		if(isEscPressed) 
		{
			// Escape goes through the in-game menu when one is assigned; otherwise the pause state
			// is toggled here.
			if(inGameMenu == null)
				ChangePuaseState();
			else 
			{
				inGameMenu.ChangePauseState();
			}
		}

		if(isPause)
		{
			Utility.Approach(ref timeScalePauseMod, 0f , timeSaclePauseModSp/Time.timeScale);
		}
		else
		{
			Utility.Approach(ref timeScalePauseMod, 1f , timeSaclePauseModSp/Time.timeScale);
		}
	}
	
	/// <summary>
	/// Sets only the target and speed; TimeScaleManager eases the current base toward the target
	/// each frame.
	/// </summary>
	public static void SetTimeScaleBase(float timeScale, float sp = 0.5f)
	{
		timeScaleBaseSet = timeScale;
		timeScaleBaseSp = sp;
	}

	/// <summary>
	/// Uses the same speed for easing in and for easing back to 1.
	/// </summary>
	public static void SetTimeScaleForTime(float timeScale, float duration = 5f, float sp = 0.5f)
	{
		timeScaleTempModSet = timeScale;
		timeSacleTempDuration = duration;
		timeScaleTempSp = sp;
		timeScaleTempSp2 = sp;
	}

	public static void SetTimeScaleForTime2(float timeScale, float duration = 5f, float sp1 = 0.5f, float sp2 = 0.5f)
	{
		timeScaleTempModSet = timeScale;
		timeSacleTempDuration = duration;
		timeScaleTempSp = sp1;
		timeScaleTempSp2 = sp2;
	}

	
	/* FPS */
	#region == FPS
	string FPSstring;
	float frameCount ;  
	float accumulatedTimeForFPSCount ;  
	int fps ;
	[SerializeField] private GUISkin waterMarkSkin;
	
	void SetFPS()
	{
		// Averages over 10 frames. For example, 10 frames in 0.5 s give fps 20 and deltaTime 50
		// ms.
		frameCount ++;
		accumulatedTimeForFPSCount += Time.unscaledDeltaTime;
		if (frameCount >= 10f) {
			frameCount = 0f;
			fps = Mathf.RoundToInt (10 / accumulatedTimeForFPSCount); 
			FPSstring = 
				"   FPS = " + fps +
				"  deltaTime = " + Mathf.RoundToInt(accumulatedTimeForFPSCount / 10f * 1000f);
			accumulatedTimeForFPSCount = 0f;
		}
	}
	
	void OnGUI()
	{
		if(showFPS) 
		{
			// The colour steps through bands from white above 30 fps down to red at 10 fps or
			// below.
			if(fps > 30) GUI.color = Color.white;
			else if(fps > 25) GUI.color = Color.cyan;
			else if(fps > 20) GUI.color = Color.green;
			else if(fps > 15) GUI.color = Color.yellow;
			else if(fps > 10) GUI.color = new Color(1.0f, 0.5f, 0f);
			else GUI.color = Color.red;
			GUI.skin = waterMarkSkin;
			GUI.Label(new Rect( 0, 0, Screen.width, Screen.height ), FPSstring);
		}
	}
	#endregion
	#endregion

}
