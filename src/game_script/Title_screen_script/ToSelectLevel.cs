/*
 * Shows and enables the chapter-select images, button and level button holder only when saved
 * progress for the current player mode is past NONE, and hides them all otherwise. A click while
 * enabled opens the level-select page through iOSMenuManager and plays its sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToSelectLevel : MonoBehaviour {
	
	[SerializeField] private Image[] myIMGs;
	private Button myButton;
	
	[SerializeField] private GameObject levelButtonHolder;
	
	bool enable = false;

	GameData gameData {
		get{
			return SaveAndLoad.instance.gameData;
		}
	}
	
	void Start () {
		myButton = GetComponent<Button>();
	}
	
	void Update(){
		// This check runs every frame, so switching player mode updates visibility on the next
		// frame.
		if((TitleScreenManager.twoPlayerMode && gameData.twoPlayersLevelUnlocked > TestManager.TESTINGLEVEL.NONE)
		  ||(!TitleScreenManager.twoPlayerMode && gameData.singlePlayerLevelUnlocked > TestManager.TESTINGLEVEL.NONE)){
			enable = true;
			
			for (int i = 0; i < myIMGs.Length; i++){
				myIMGs[i].enabled = true;
			}
			
			myButton.enabled = true;

			levelButtonHolder.SetActive(true);
		}else{
			enable = false;
			
			for (int i = 0; i < myIMGs.Length; i++){
				myIMGs[i].enabled = false;
			}
			
			myButton.enabled = false;

			levelButtonHolder.SetActive(false);
		}
	}
	
	public void OnClick () {
		if(enable){
			iOSMenuManager.instance.ToSelectLevel();
			
			MenuAudioManager.instance.ObjChapter.Play();
		}
	}
}
