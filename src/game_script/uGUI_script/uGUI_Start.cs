/*
 * Start button that fades in as its timer counts down from 1 second. It becomes clickable only
 * once the timer has ended and no finger is touching. A click activates the TitleScreenManager and
 * hides the parent object.
 */
using UnityEngine;
using UnityEngine.UI;

public class uGUI_Start : MonoBehaviour {
	
	Button myButton;
	Image myIMG;
	
	bool canTouch = false;
	float timer = 1f;
	
	// Use this for initialization
	void Start () {
		myButton = GetComponent<Button>();
		myIMG = GetComponent<Image>();
		myButton.interactable = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(canTouch == false && Input.touchCount == 0 && timer <= 0){
			myButton.interactable = true;
			canTouch = true;
		}
		
		if(timer > 0){
			timer -= Time.deltaTime;
		}
		
		myIMG.color = new Color(1f, 1f, 1f, 1f - timer);
	}
	
	public void StartTheGame(){
		GameObject.Find("Manager").GetComponent<TitleScreenManager>().Activate();
		myButton.interactable = false;
		transform.parent.gameObject.SetActive(false);
	}
}
