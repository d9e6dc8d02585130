/*
 * Continue button on the title cover. It is hidden when the saved level to continue is NONE, and
 * otherwise shown with a sprite for that level. Selection clears off the cover page, and alpha,
 * whirl, text and animator speed ease toward idle or selected values. The first click selects it
 * and plays a sound. The second click restores the saved level and player mode and calls
 * iOSMenuManager.Continue.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSContinueButtonTitleScreen : MonoBehaviour {
	
	Image buttonIMG;
	
	[SerializeField] private Image[] myIMGs;
	
	Button myButton;
	
	[SerializeField] private Animator myAnimator;
	
	GameData gameData {
		get{
			return SaveAndLoad.instance.gameData;
		}
	}
	
	[SerializeField] private Sprite[] levelSprite;
	
	bool selected = false;
	bool enalbe = false;
	
	float animationSpeed = 1;
	
	float whirlAlpha = 0.5f;
	float textAlpha = 1;
	float colorValue = 0.5f;

	void Start () {
		buttonIMG = GetComponent<Image>();
		myButton = GetComponent<Button>();
	}
	
	void SwitchOnAndOff () {
		if(SaveAndLoad.instance.gameData.levelToContinue == TestManager.TESTINGLEVEL.NONE){
			buttonIMG.enabled = false;
			myButton.enabled = false;
			
			for (int i = 0; i < myIMGs.Length; i++){
				myIMGs[i].enabled = false;
			}
		}else{
			buttonIMG.enabled = true;
			myButton.enabled = true;
			
			// levelSprite is indexed per level, and index 0 is not used here. A level not listed
			// keeps whatever sprite the Image already has.
			switch (SaveAndLoad.instance.gameData.levelToContinue){
				case TestManager.TESTINGLEVEL.III:
					buttonIMG.sprite = levelSprite[1];
					break;
				case TestManager.TESTINGLEVEL.IV:
					buttonIMG.sprite = levelSprite[2];
					break;
				case TestManager.TESTINGLEVEL.SNOW_NORESCUE:
					buttonIMG.sprite = levelSprite[3];
					break;
				case TestManager.TESTINGLEVEL.QUIET_SNOW:
					buttonIMG.sprite = levelSprite[4];
					break;
				case TestManager.TESTINGLEVEL.VI:
					buttonIMG.sprite = levelSprite[5];
					break;
			}
			
			for (int i = 0; i < myIMGs.Length; i++){
				myIMGs[i].enabled = true;
			}
		}
	}
	
	void Update () {
		SwitchOnAndOff();
		
		if(iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.COVER){
			selected = false;
		}
		
	if(selected == false){
		Utility.Approach(ref colorValue, 0.2f, 1);
		Utility.Approach(ref whirlAlpha, 0, 1);
		Utility.Approach(ref animationSpeed, 1, 1);
		Utility.Approach(ref textAlpha, 1, 1);
	}else{
		Utility.Approach(ref colorValue, 0.8f, 1);
		Utility.Approach(ref whirlAlpha, 1, 1);
		Utility.Approach(ref animationSpeed, 5, 3);
		// The text fades out as the whirl fades in when the button is selected, and back again
		// when it is deselected, so the two swap places.
		Utility.Approach(ref textAlpha, 0, 1);
	}
	
		buttonIMG.color = new Color(1f, 1f, 1f, colorValue);
		
		// Requires myIMGs to hold at least four images: element 1 is tinted as the text and
		// element 3 as the whirl.
		myIMGs[1].color = new Color(1f, 1f, 1f, textAlpha);
		
		myIMGs[3].color = new Color(1f, 1f, 1f, whirlAlpha);
		
		myAnimator.SetFloat("Speed", animationSpeed);
	}
	
	public void OnClick () {
		if(selected){
			TestManager._TestLevel = gameData.levelToContinue;
			TitleScreenManager.twoPlayerMode = gameData.wasPlayingTwoPlayers;
			iOSMenuManager.instance.Continue();
			MenuAudioManager.instance.ObjContinue2.Play();
		}else{
			MenuAudioManager.instance.ObjContinue1.Play();
			
			selected = true;
		}
	}
}
