/*
 * Runs the two-player button on the players page. While two-player is unlocked, a tap selects
 * two-player mode. While it is locked, a tap plays an error, flashes a hint and shakes the text
 * sideways. Taps are counted, and 26 locked taps in a row on that page unlock through SaveAndLoad
 * and show the cheat-code logo.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSTwoPlayersButton : MonoBehaviour {
	Button myButton;
	[SerializeField] Image backIMG;
	[SerializeField] CanvasGroup hintIMG;
	[SerializeField] RectTransform textTr;
	[SerializeField] CanvasGroup lockIMG;
	float unlockColor = 0.5f;

	void Start(){
		myButton = GetComponent<Button> ();
		hintIMG.alpha = hintAlpha;
	}

	GameData gameData{
		get{ return SaveAndLoad.instance.gameData;}
	}
	float hintAlpha = 0;
	bool hintFading = true;
	bool enalbe = false;
	void Update(){
		// The unlock is read again every frame, so the button updates as soon as the save data
		// changes.
		if (gameData.twoPlayersUnlocked == true) {
			enalbe = true;
			backIMG.color = new Color(backIMG.color.r, backIMG.color.g, backIMG.color.b, 0.47f);
			lockIMG.alpha = 0;
		} else {
			enalbe = false;
			backIMG.color = new Color(backIMG.color.r, backIMG.color.g, backIMG.color.b, 0f);
			lockIMG.alpha = unlockColor;
		}

		if (enalbe == false) {
			// A tap clears hintFading, so the hint rises to 1. It then waits FADE_DELAY seconds on
			// the players page and fades slowly, or fades quickly once the page changes.
			if (hintFading == true) {
				if (iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.PLAYERS) {
					Utility.Approach (ref hintAlpha, 0, 3);
				} else if (fadeDelay > 0) {
					fadeDelay -= Time.deltaTime;
				} else if (iOSMenuManager.instance.currentPage == iOSMenuManager.PAGE.PLAYERS)
					Utility.Approach (ref hintAlpha, 0, 0.5f);
			} else if (hintAlpha < 1) {
				Utility.Approach (ref hintAlpha, 1, 5);
			} else {
				hintFading = true;
			}
			hintIMG.alpha = hintAlpha;
			if (waving == true) {
				Utility.Approach (ref waveA, 0, WAVE_A_SET * 1.5f);
				// The shake runs at 40 radians per second with an amplitude driven to 0, after
				// which waving stops.
				waveT += Time.deltaTime * 40;
				textXpos = Mathf.Sin(waveT) * waveA;
				textTr.localPosition = new Vector3 (textXpos, textTr.localPosition.y, 0);
				if (waveA == 0)
					waving = false;
			}
		} else {
			hintIMG.alpha = 0;
			textTr.localPosition = new Vector3 (0, textTr.localPosition.y, 0);
		}
			// Leaving the players page resets the tap count, so the 26 taps must come in one
			// visit.
			if(iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.PLAYERS){
			hitCount = 0;
		}
	}
	float textXpos;
	float waveT;
	bool waving = false;
	float waveA = 30;
	readonly float WAVE_A_SET = 30;
	float fadeDelay = 0;
	readonly float FADE_DELAY = 1;
	int hitCount = 0;
	public void OnClick(){
		if (enalbe == true) {
			iOSMenuManager.instance.SelectTwoPlayers ();
			MenuAudioManager.instance.ObjTwoPlayer.Play ();
		} else{
			MenuAudioManager.instance.ObjMenuError.Play();
			hintFading = false; 
			waving = true;
			waveT = 0;
			waveA = WAVE_A_SET;
			fadeDelay = FADE_DELAY;
			hitCount++;
			if(hitCount == 26){
				SaveAndLoad.instance.CheatCodeUnlock ();
				GalranixCheatCodeLogo.instance.ShowLogo ();
				hitCount = 0;
			}
		}
	}
}
