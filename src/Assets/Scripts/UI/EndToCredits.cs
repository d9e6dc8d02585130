/*
 * Hides a button at start, then shows it once the end zoom ratio is exactly 1, and hides it again
 * while the game is paused.
 */
using UnityEngine;

public class EndToCredits : MonoBehaviour {
	
	[SerializeField]
	GameObject buttonGO;

	void Awake () {
		buttonGO.SetActive(false);
	}

	void Start () {
	
	}
	
	void Update () {
		if (CharacterManager.endZoomProcessRatio == 1f) {
			if (GameController.isPause) {
				buttonGO.SetActive(false);
			} else {
				buttonGO.SetActive(true);
			}
		}
	}
	
}
