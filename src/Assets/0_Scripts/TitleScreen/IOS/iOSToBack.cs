/*
 * Toggles the BACK page on click: from any other page it jumps to BACK, and from BACK it advances
 * one page, to COVER by PAGE order, each way with its own sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class iOSToBack : MonoBehaviour {
	Image myImage;
	Button myButton;
	void Start(){
		myImage = transform.parent.GetComponent<Image>();
		myButton = GetComponent<Button>();
	}
	float alpha = 0;
	void Update(){
	}

	public void OnClick(){
		if (iOSMenuManager.instance.currentPage != iOSMenuManager.PAGE.BACK) {
			iOSMenuManager.instance.ToBack();
			MenuAudioManager.instance.ObjSinglePlayer.Play();
		} else {
			iOSMenuManager.instance.NextPage();
			MenuAudioManager.instance.ObjTwoPlayer.Play();
		}
	}
}
