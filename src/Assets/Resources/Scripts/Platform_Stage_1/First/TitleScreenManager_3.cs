/*
 * Runs the title scene through coroutines started by Activate. Unless startFast is set, Start
 * caches the title character and sprites and hides the cursor. GameStart then chains camera drift,
 * a star fade, the character's fall with particles, a screen and music fade, and an async load of
 * the next scene by build index. With startFast, StartFast fades out, copies the dropdowns into
 * static settings and loads the next scene directly. The looping coroutines end only when this
 * object is destroyed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TitleScreenManager_3 : MonoBehaviour 
{
	Transform cameraTr, playerTr;
	public STATE myState;

	float timer, zSpeed, xSpeed;
	bool fadeStarted;

	public Transform centerStarTr, light1Tr, light2Tr, towerTr;
	SpriteRenderer centerStarRdr, light1Rdr, light2Rdr, towerRdr;

	float starAlpha = 1;
	float lerpRate = .02f;

	[SerializeField]
	Dropdown singleOrTwo;
	[SerializeField]
	Dropdown controlScheme;
	[SerializeField]
	Dropdown levelDropDown;
	
	AudioSource music;

	bool isFalling;
	bool gameStarted;

	[SerializeField]
	bool startFast;

	float fadeOutTime = 2;

	int _TestLevel = -1;

	void Awake()
	{
		GameController.isInGame = false;
	}

	void Start()
	{
		Resources.UnloadUnusedAssets();
		cameraTr = Camera.main.transform;
		Time.timeScale = 1;
		music = cameraTr.GetComponent <AudioSource> ();

		// The character and renderers are looked up only for the full intro, which is why Update
		// guards its colour writes with the same flag.
		if(!startFast)
		{
			playerTr = GameObject.Find("CharTitle").transform;

			centerStarRdr = centerStarTr.GetComponent <SpriteRenderer> ();
			light1Rdr = light1Tr.GetComponent <SpriteRenderer> ();
			light2Rdr = light2Tr.GetComponent <SpriteRenderer> ();
			towerRdr = towerTr.GetComponent <SpriteRenderer> ();
			
			// Emission stays off until GameStart reaches the fall.
			playerTr.GetComponent <ParticleSystem> ().enableEmission = false;

			Cursor.visible = false;
			Cursor.lockState = CursorLockMode.Locked;
		}
	}

	IEnumerator GameStart()
	{
		StartCoroutine("CameraMove");

		yield return new WaitForSeconds(8);

		// Stars fade at 0.2 per second, so this takes about 5 seconds from full alpha.
		while(starAlpha > 0)
		{
			yield return null;
			starAlpha -= Time.deltaTime * .2f;
		}

		playerTr.GetComponent <ParticleSystem> ().enableEmission = true;
		StartCoroutine("Fall");
		StartCoroutine("CameraLerpFaster");

		yield return new WaitForSeconds(10);

		FadeEffect.FadeOut(fadeOutTime, 0);
		StartCoroutine("MusicFade");

		yield return new WaitForSeconds(fadeOutTime);

		Resources.UnloadUnusedAssets();
		Application.LoadLevelAsync(Application.loadedLevel + 1);
	}

	IEnumerator MusicFade()
	{
		// At 1.2 per second, full volume reaches 0 in under a second.
		while(music.volume > 0)
		{
			music.volume -= 1.2f * Time.deltaTime;

			yield return null;
		}
	}

	IEnumerator CameraMove()
	{
		while(true)
		{
			// Lerping by lerpRate times deltaTime closes that fraction of the gap each frame, so
			// the camera eases toward the point 150 above the character instead of snapping to it.
			cameraTr.position = Vector3.Lerp(cameraTr.position, new Vector3(0, 150, playerTr.position.z), lerpRate * Time.deltaTime);

			yield return null;
		}
	}

	IEnumerator Fall()
	{
		while(true)
		{
			playerTr.position += Vector3.forward * zSpeed * Time.deltaTime;
			// zSpeed starts at 0 and drops by 4 per second, so it nears -30 after about 7.5
			// seconds; the last step may pass slightly below.
			if(zSpeed > -30)
			{ zSpeed -= 4 * Time.deltaTime; }

			yield return null;
		}
	}

	IEnumerator CameraLerpFaster()
	{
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

		if(!startFast)
		{
			centerStarRdr.color = new Color(1, 1, 1, starAlpha);
			light1Rdr.color = new Color(1, 1, 1, starAlpha);
			light2Rdr.color = new Color(1, 1, 1, starAlpha);
			// The tower darkens through its RGB channels rather than alpha, so it turns black
			// instead of transparent.
			towerRdr.color = new Color(starAlpha, starAlpha, starAlpha, 1);
		}
	}

	public void Activate()
	{
		gameStarted = true;

		if(!startFast)
		{
			StartCoroutine("GameStart");
		}
		else
		{
			StartCoroutine(StartFast());
		}
	}

	IEnumerator StartFast()
	{
		FadeEffect.FadeOut(fadeOutTime, 0);
		StartCoroutine("MusicFade");

		yield return new WaitForSeconds(fadeOutTime);

		Resources.UnloadUnusedAssets();

		// Values other than 0 or 1 leave the scheme unchanged.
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

		if(levelDropDown != null)
		{
			// Dropdown indexes map in order to test levels, e.g. 5 selects LAST_CIRCLE; indexes
			// past 9 change nothing.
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

		Application.LoadLevel(Application.loadedLevel + 1);
	}

	public enum STATE
	{NONE, FADE, ZOOMIN, FALL}
}
