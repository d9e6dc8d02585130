/*
 * Start-screen launcher that hides the cursor. After all keys and touches have been released once,
 * the next key press either loads the main game at once or starts a fade, a music fade and an
 * async title-screen load that is held until a two-second timer runs out.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class PAXStart : MonoBehaviour {
	

	float timer = 2f;
	
	bool isActivated = false;
	
	public bool startInstantly;
	
	AsyncOperation loadLevel;
	
	AudioSource music;
	
	bool canStarted = false;
	
	// Use this for initialization
	void Start () {
		Cursor.visible = false;
		Time.timeScale = 1f;
		
		music = Camera.main.GetComponent<AudioSource>();

		Resources.UnloadUnusedAssets();
	}
	
	// Update is called once per frame
	void Update () {
		// Requires a moment with no input first, so a key still held when the scene opens does not
		// trigger the start.
		if(Input.anyKey == false && Input.touchCount == 0){
			canStarted = true;
		}
		
		if(canStarted){
			if(!isActivated && Input.anyKey){
				if(startInstantly){
					LoadLevelTransition.LoadLevel(LevelIndex.MAIN_GAME);
					return;
				}

				isActivated = true;
				
				FadeEffect.FadeOut(2f, 0f);
				
				StartCoroutine(MusicFade());
				// StartCoroutine runs LoadLevel up to its first yield immediately, so load is
				// assigned before Update later sets allowSceneActivation.
				StartCoroutine(LoadLevel());
			}
			
			if(isActivated){
				timer -= Time.deltaTime;
				
				if(timer <= 0 && !loaded){
					loaded = true;
					load.allowSceneActivation = true;
				}
			}
		}
	}
	
	bool loaded = false;
	
	AsyncOperation load;
	
	IEnumerator LoadLevel(){
		load = SceneManager.LoadSceneAsync(LevelIndex.TITLE_SCREEN, LoadSceneMode.Single);
		load.allowSceneActivation = false;
		yield return load;
	}
	
	IEnumerator MusicFade(){
		while(music.volume > 0){
			music.volume -= 1.2f*Time.deltaTime;
			yield return null;
		}
		
	}
}
