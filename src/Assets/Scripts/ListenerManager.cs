using UnityEngine;
using System.Collections;

public class ListenerManager : MonoBehaviour {
	public static bool musicPause;

	static float volume = 1f;
	bool wasPause = true; // an unpaused scene starts by clearing musicPause
	
	// Update is called once per frame
	void Update () {
		// musicPause only changes when the paused-in-game state flips, so a value set elsewhere
		// holds until the next flip.
		if (wasPause != (GameController.isPause && GameController.isInGame)) {
			wasPause = !wasPause;
			musicPause = wasPause;
		}
		
		if (!musicPause) {
			volume = 1f;
		}
		
		if (musicPause) {
			Utility.Approach (ref volume, 0f, 1f / Time.timeScale);
		}

		// Output also follows the screen fade. Volume 1 with a fade of 0.5 gives 0.5.
		if (AudioListener.volume != volume * (1f-FadeEffect.alphaFadeValue)) {
			AudioListener.volume = volume * (1f-FadeEffect.alphaFadeValue);
			if (volume == 0f) {
				StartCoroutine (PauseListener ());
			} else {
				AudioListener.pause = false;
			}
		}
	}
	
	IEnumerator PauseListener () {
		yield return null;
		yield return null;//dont know why, but the sudden wake-up of listener make a click noise, so pause here can avoid it
		// Checked again because volume may have risen during the two frames.
		if (AudioListener.volume == 0f) {
			AudioListener.pause = true;
		}
	}
}
