/*
 * Shows the in-game menu object exactly while GameController.isPause is set, checked every frame.
 * On iPhone this toggler deactivates itself instead.
 */
using UnityEngine;

public class InGameMenuTog : MonoBehaviour {
	
	[SerializeField] private GameObject InGameMenu;
	
	private void Start () {
		if(Application.platform == RuntimePlatform.IPhonePlayer){
			gameObject.SetActive(false);
			return;
		}
	}
	
	private void Update () {
		if(GameController.isPause){
			InGameMenu.SetActive(true);
		}else{
			InGameMenu.SetActive(false);
		}
	}
}
