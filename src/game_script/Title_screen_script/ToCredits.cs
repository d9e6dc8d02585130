/*
 * On the first click, fades the screen out over half a second, passes showThank to the credits
 * page and loads the credits level. Later clicks are ignored.
 */
using UnityEngine;
using System.Collections;

public class ToCredits : MonoBehaviour {
	
	[SerializeField] bool showThank = false;
	
	float loadTime = 0.5f;
	
	bool clicked = false;

	void Start () {
	
	}
	
	public void OnClick(){
		if(!clicked){
			clicked = true;
			StartCoroutine(loadCredit());
		}
	}
	
	IEnumerator loadCredit () {
		FadeEffect.FadeOut(loadTime, 0);
		yield return new WaitForSeconds(loadTime);
		CreditPageManager.showThank = showThank;
		Application.LoadLevel(LevelIndex.CREDITS);
	}
}
