/*
 * Runs the title scene and hands off to the main game. Awake resets the static flags that other
 * scripts read, and Start loads the ending scene additively. Activate either plays a 25-second
 * intro that ends by triggering the camera's ZoomIn animation, or goes straight to StartFast.
 * TriggerLoading can also request StartFast through the static loadNow flag polled in Update.
 * StartFast fades to black, copies the dropdown choices into static settings, unloads the ending
 * scene and unused assets, then loads the main game.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleScreenManager : MonoBehaviour 
{
	Transform cameraTr;
	public STATE myState;

	float timer, zSpeed, xSpeed;
	bool fadeStarted;

	[SerializeField]
	Animator camAnimator;

	[SerializeField]
	Dropdown singleOrTwo;
	[SerializeField]
	Dropdown controlScheme;
	[SerializeField]
	Dropdown levelDropDown;

	public static bool twoPlayerMode;

	bool isFalling;
	public static bool gameStarted;
	public static bool loadNow;

	float starAlpha = 1;
	float lerpRate = .02f;

	[SerializeField]
	bool startFast;

	float fadeOutTime = 2;

	int _TestLevel = -1;
	[SerializeField]
	GameObject skipGO;

	#region Singleton

	static TitleScreenManager _instance = null;

	public static TitleScreenManager instance
	{
		get
		{
			if (_instance == null) 
			{ _instance = GameObject.FindObjectOfType<TitleScreenManager>(); }

			return _instance;
		}
	}

	#endregion

	void Awake()
	{
		// Statics survive scene loads, so they are cleared each time the title scene starts.
		GameController.isInGame = false;
		gameStarted = false;
		loadNow = false;
		twoPlayerMode = false;
	}

	void Start()
	{
		Resources.UnloadUnusedAssets();
		SceneManager.LoadScene(LevelIndex.ENDING, LoadSceneMode.Additive);

		cameraTr = Camera.main.transform;
		Time.timeScale = 1;

		// Default scheme; StartFast replaces it only when the control dropdown reads 0 or 1.
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;

		Screen.sleepTimeout = SleepTimeout.SystemSetting;
	}

	IEnumerator GameStart()
	{
		StartCoroutine("CameraMove");

		yield return new WaitForSeconds(8);

		// Stars fade at 0.2 per second, so from 1 this loop lasts about 5 seconds.
		while(starAlpha > 0)
		{
			yield return null;
			starAlpha -= Time.deltaTime * .2f;
		}

		StartCoroutine("Fall");
		StartCoroutine("CameraLerpFaster");
		yield return new WaitForSeconds(10);

		FadeEffect.FadeOut(fadeOutTime, 0);

		yield return new WaitForSeconds(fadeOutTime);

		Resources.UnloadUnusedAssets();

		LoadLevelTransition.LoadLevel(LevelIndex.MAIN_GAME);
	}

	IEnumerator CameraLerpFaster()
	{
		// Rises by 0.1 per second, taking about 20 seconds to go from 0.02 to 2.
		while(lerpRate < 2)
		{
			lerpRate += .1f * Time.deltaTime;
			yield return null;
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}

		// The flag is cleared before the coroutine starts, so one request starts StartFast only
		// once.
		if(loadNow)
		{
			loadNow = false;
			StartCoroutine(StartFast());
		}
	}

	public void Activate()
	{
		gameStarted = true;

		if(!startFast)
		{
			StartFullAnimation();
		}
		else
		{
			StartNow();
		}
	}

	public void StartFullAnimation()
	{
		// The skip control appears only when the saved data allows it.
		if(SaveAndLoad.instance.gameData.beginningSceneSkippable)
		{
			skipGO.SetActive(true);
		}
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		StartCoroutine(FullAnimation());
	}

	IEnumerator FullAnimation()
	{
		gameStarted = true;
		yield return new WaitForSeconds(25);
		camAnimator.SetTrigger("ZoomIn");
	}

	public void StartNow()
	{
		StartCoroutine(StartFast());
	}

	IEnumerator StartFast()
	{
		FadeEffect.FadeOut(fadeOutTime, 0);

		yield return new WaitForSeconds(fadeOutTime);

		Resources.UnloadUnusedAssets();

		if(singleOrTwo != null)
		{
			if(singleOrTwo.value == 0)
			{
				twoPlayerMode = false;
			}
			else
			{
				twoPlayerMode = true;
			}
		}

		if(controlScheme != null)
		{
			if(controlScheme.value == 0)
			{
				CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
			}
			else if(controlScheme.value == 1)
			{
				CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK;
			}
		}

		// Dropdown indexes map in order to test levels, e.g. 3 selects IV; indexes past 9 leave
		// TestManager unchanged.
		if(levelDropDown != null)
		{
			_TestLevel = levelDropDown.value;
			switch(_TestLevel)
			{
			case 0:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
				break;
			case 1:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.II;
				break;
			case 2:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.III;
				break;
			case 3:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.IV;
				break;
			case 4:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.SNOW_NORESCUE;
				break;
			case 5:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.LAST_CIRCLE;
				break;
			case 6:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.VI;
				break;
			case 7:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.REVIVE;
				break;
			case 8:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.FALL;
				break;
			case 9:
				TestManager._TestLevel = TestManager.TESTINGLEVEL.EndZoomOut;
				break;
			default:
				break;
			}
		}
		// The ending scene was loaded additively in Start, so it is released here before leaving.
		SceneManager.UnloadScene(LevelIndex.ENDING);
		AsyncOperation unload = Resources.UnloadUnusedAssets();
		// Yielding the operation waits until asset unloading finishes before the main game loads.
		yield return unload;
		LoadLevelTransition.LoadLevel(LevelIndex.MAIN_GAME);
	}

	public enum STATE
	{NONE, FADE, ZOOMIN, FALL}
}
