/*
 * Runs the demo build's attract mode and ending. While AIDemoing is true,
 * CharacterManager.PlayerAI plays each frame; any key hands control to the player by fading out
 * and reloading the scene. Once the stage reaches III, DoIt fades in a full-screen texture, shows
 * three captions one after another, fades the texture to black and loads the title screen. OnGUI
 * draws whatever backAlpha, backGrayscale, textAlpha and text the coroutines have set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DemoEnds : MonoBehaviour {
	float FADE_DELAY = 5f;
	public bool autoRestart = true;
	public bool AIDemoMod = true;
	/// <summary>
	/// Static, so a false value survives the scene reload that RestartWhenDemoing triggers and the
	/// reloaded scene starts with the player in control.
	/// </summary>
	public static bool AIDemoing = true;
	
	float TEXT_GAP = 0.5f;
	const float TEXT_LIFE = 1f;
	const float WHITE_FADE_TIME = 5f;
	const float TEXT_FADE_TIME = 2f;
	
	bool triggered;
	float backAlpha;
	float textAlpha;
	string text;
	
	public Texture2D texture;
	float backGrayscale = 1f;
	
	GameController myController;
	
	CharacterManager charManagerScript;
	
	public GUISkin mySkin;
	public GUISkin waterMarkSkin;
	
	// Use this for initialization
	void Start () {
		charManagerScript = GameObject.Find ("GameController").GetComponent <CharacterManager>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!triggered && CharacterManager.gameStage == CharacterManager.STAGE.III) {
			triggered = true;
			StartCoroutine (DoIt ());
		}
		
		// GameController only auto-restarts while a person is playing and this component allows
		// it.
		if (!AIDemoing && autoRestart) {
			GameObject.Find ("GameController").GetComponent <GameController>().autoRestart = true;
		} else {
			GameObject.Find ("GameController").GetComponent <GameController>().autoRestart = false;
		}
		
		if (AIDemoing && AIDemoMod) {
			charManagerScript.PlayerAI ();
		}
		
		if (!AIDemoMod) {
			AIDemoing = false;
		}
		
		// Clearing AIDemoing first ensures the restart coroutine starts only once per key press.
		if (AIDemoing && Input.anyKey) {
			AIDemoing = false;
			StartCoroutine (RestartWhenDemoing ());
		}
	}
	
	IEnumerator RestartWhenDemoing () {
		FadeEffect.FadeOut (0.8f, 0f);
		yield return new WaitForSeconds (1f);

		Application.LoadLevel (Application.loadedLevel);
	}
	
	void OnGUI () {
		// backGrayscale scales the RGB, which is how the final loop in DoIt turns the white
		// texture black.
		GUI.color = new Color (backGrayscale, backGrayscale, backGrayscale, backAlpha);
		GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), texture);
		
		GUI.color = new Color (0f, 0f, 0f, textAlpha);
		GUI.skin = mySkin;
		GUI.Label (new Rect (0f, 0f, Screen.width, Screen.height), text);
		GUI.color = Color.white;
		GUI.skin = waterMarkSkin;
		GUI.Label (new Rect (0f, 0f, Screen.width, Screen.height), "Demo    ");
	}
	
	IEnumerator DoIt () {
		// Fading Begins
		yield return new WaitForSeconds (FADE_DELAY);
		backGrayscale = 1f;
		foreach (var t in period (WHITE_FADE_TIME)) {
			// period can overshoot by one frame, so alpha may end slightly above 1, e.g. 5.02 / 5
			// = 1.004.
			backAlpha = (float)t / WHITE_FADE_TIME;
			yield return null;
		}
		
		yield return StartCoroutine (ShowTextProc ("DEMO ENDS HERE"));
		yield return new WaitForSeconds (TEXT_GAP);
		
		// The thank-you caption depends on whether a key press ended the AI demo.
		if (AIDemoing == false) {
			yield return StartCoroutine (ShowTextProc ("THANK YOU FOR PLAYING GEMINI"));
		} else {
			yield return StartCoroutine (ShowTextProc ("THANK YOU FOR WATCHING"));
		}
		
		yield return new WaitForSeconds (TEXT_GAP);
		
		yield return StartCoroutine (ShowTextProc ("WWW.DEMO-SITE.EXAMPLE"));
		yield return new WaitForSeconds (TEXT_GAP);
		
		foreach (var t in period (WHITE_FADE_TIME)) {
			backGrayscale = 1f - (float)t / WHITE_FADE_TIME;
			yield return null;
		}
		
		LoadLevelTransition.LoadLevel (LevelIndex.TITLE_SCREEN);
	}
	
	IEnumerator ShowTextProc (string text) {
		this.text = text;
		foreach (var t in period (TEXT_FADE_TIME)) {
			textAlpha = ((float)t / TEXT_FADE_TIME);
			yield return null;
		}
		
		yield return new WaitForSeconds (TEXT_LIFE);
		
		foreach (var t in period (TEXT_FADE_TIME)) {
			textAlpha = 1f - ((float)t / TEXT_FADE_TIME);
			yield return null;
		}
	}
	
	/// <summary>
	/// Yields the running total of Time.deltaTime once per step until it reaches length; each
	/// caller yields null per value, so one value is consumed per frame. The non-generic
	/// IEnumerable boxes each float, hence the casts.
	/// </summary>
	IEnumerable period (float length) {
		float t = 0f;
		while (t < length) {
			t += Time.deltaTime;
			yield return t;
		}
	}
}
