/*
 * On click, advances the title menu one page and plays the start sound.
 */
using UnityEngine;

public class iOSStartButton : MonoBehaviour {
	void Start(){

	}
	void Update(){
	}

	public void OnClick(){
		iOSMenuManager.instance.NextPage();
		MenuAudioManager.instance.ObjStart.Play();
	}
}
