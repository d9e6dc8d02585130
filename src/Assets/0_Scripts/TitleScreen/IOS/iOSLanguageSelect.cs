/*
 * Shows one language choice: while its language is the saved one, its text and the backdrop two
 * levels up are driven toward full alpha, otherwise toward half. Clicking saves its language
 * through SaveAndLoad and plays a cue chosen by language.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSLanguageSelect : MonoBehaviour {
	[SerializeField] LANGUAGE myLanguage;
	[SerializeField] Image myTextImage;
	Image backImage;
	readonly float darkAlpha = 0.5f;
	float textAlpha = 0;
	float backAlphaMax;
	Color backColor;
	void Awake(){
		backImage = transform.parent.parent.GetComponent<Image>();
		backColor = backImage.color;
		// The backdrop's editor alpha becomes the ceiling that textAlpha scales.
		backAlphaMax = backImage.color.a;
	}
	void Start(){
	}
	void Update(){
		if (SaveAndLoad.instance.gameData.language != myLanguage) {
			Utility.Approach (ref textAlpha, darkAlpha, 1f);
		} else {
			Utility.Approach (ref textAlpha, 1f, 1f);
		}
		myTextImage.color = new Color(1f,1f,1f,textAlpha);
		
		// For example, a backdrop authored at 0.8 alpha with textAlpha 0.5 is drawn at 0.4.
		backColor.a = textAlpha * backAlphaMax;
		backImage.color = backColor;
	}

	public  void OnClick(){
		// LANGUAGE values other than these three neither save nor play anything.
		switch(myLanguage){
			case LANGUAGE.CN:
				SaveAndLoad.instance.SetLanguage (LANGUAGE.CN);
				MenuAudioManager.instance.ObjNewGame1.Play();
				break;
			case LANGUAGE.CNT:
				SaveAndLoad.instance.SetLanguage (LANGUAGE.CNT);
				MenuAudioManager.instance.ChapterI1.Play();
				break;
			case LANGUAGE.EN:
				SaveAndLoad.instance.SetLanguage (LANGUAGE.EN);
				MenuAudioManager.instance.ChapterII1.Play();
				break;
		}
	}	
}
