using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Any key fades the skip button in and keeps it usable for three seconds, after which it fades
/// out. A click fades the screen and loads the title, credits or main game scene.
/// </summary>
public class SkipButton : MonoBehaviour {

	[SerializeField] Image myIMG;
	[SerializeField] CanvasGroup textGroup;
	[SerializeField] Button myButton;
	[SerializeField] bool creditShowThank;

	[SerializeField] bool toTitle = true;
	[SerializeField] bool toCredits = false;

	float alpha;
	bool activate;
	bool clicked;

	float timer;
	readonly float ACTIVE_TIME = 3f;

	void Start()
	{
		myButton.interactable = false;
	}

	void Update () {

		if( Input.anyKey ){
			activate = true;
			timer = ACTIVE_TIME;
		}
		
		if( activate ){

			if( timer > 0){

				timer -= Time.deltaTime;

				// The button becomes clickable only once the key is released within that window.
				if( ! Input.anyKey ){
					myButton.interactable = true;
				}

			}else{
				activate = false;
				myButton.interactable = false;
				
			}
			Utility.Approach( ref alpha , 1, 1f);
		}else{
			Utility.Approach( ref alpha , 0, 1f);
		}

		textGroup.alpha = alpha;
		// The image peaks at 47% alpha while the text reaches full alpha.
		Utility.SetAlpha( ref myIMG, alpha * 0.47f );
	}

	public void OnClick(){
		if(!clicked){
			clicked = true;
			// toTitle takes priority over toCredits; with neither set, the main game loads.
			if( toTitle ){
				StartCoroutine ( Skip( LevelIndex.TITLE_SCREEN ) );
			}else if( toCredits ){
				StartCoroutine ( Skip( LevelIndex.CREDITS ) );

				// This is set before the two-second wait, so the credits scene's Awake sees it.
				CreditPageManager.showThank = creditShowThank;
			}else{
				StartCoroutine ( Skip( LevelIndex.MAIN_GAME ) );
			}
		}

	}

	IEnumerator Skip( int levelIndex ){

		FadeEffect.FadeOut (2, 0);

		yield return new WaitForSeconds (2f);

		Application.LoadLevel( levelIndex );
	}


}
