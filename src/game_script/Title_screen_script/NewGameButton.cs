/*
 * Two-tap new-game button. The first click selects it and plays one sound, and a click while
 * selected calls iOSMenuManager.StartButton and plays another. Each frame, selection is cleared
 * off the start-or-select page, and image alpha, whirl alpha and animator speeds ease toward idle
 * or selected targets.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewGameButton : MonoBehaviour {
	
	Button myButt;
	Image myIMG;
	
	[SerializeField] Image whirlIMG;
	
	[SerializeField] Animator myAnimator;
	[SerializeField] Animator cloudTextureAnimator;
	[SerializeField] Animator clouTexture2Animator;
	
	public bool selected = false;
	
	[SerializeField] TestManager.TESTINGLEVEL level;
	
	float myAlpha = 0f;
	float whirlAlpha = 1f;
	
	float animSp = 1f;
	
	bool doubleClick = true;

	GameData gameDate{
		get{return SaveAndLoad.instance.gameData;}
	}
	
	void Start () {
		myButt = GetComponent<Button>(); myIMG = GetComponent<Image>();
	}
	
	void Update () {

		if(!doubleClick){
			selected = true;
		}
		
		if(selected && iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.START_OR_SELECT){
			selected = false;
		}

		if(selected == false){
			Utility.Approach(ref myAlpha, 0.5f, 1);
			Utility.Approach(ref whirlAlpha, 0, 1);
			Utility.Approach(ref animSp, 1f, 5);
		}else{
			Utility.Approach(ref myAlpha, 1, 1);
			Utility.Approach(ref whirlAlpha, 1, 1);
			Utility.Approach(ref animSp, 5f, 5);
		}
		
		Utility.SetAlpha(ref myIMG, myAlpha);
		whirlIMG.color = new Color(1, 1, 1, whirlAlpha);
		
		myAnimator.SetFloat("Speed", animSp);
		cloudTextureAnimator.SetFloat("Speed", animSp);	
		// The second cloud animator runs at 1.5 times the shared speed, so it reaches 7.5 when the
		// button is selected.
		clouTexture2Animator.SetFloat("Speed", animSp*1.5f);	
	}
	
	public void OnClick () {
		if(selected){
			iOSMenuManager.instance.StartButton();
			
			MenuAudioManager.instance.ObjNewGame2.Play();
		}else{
			selected = true;
			
			MenuAudioManager.instance.ObjNewGame1.Play();
		}
	}
}
