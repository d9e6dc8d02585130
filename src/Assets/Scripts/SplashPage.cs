using UnityEngine;

/// <summary>
/// Drives the alphaMod of FadeInAndOutPage through a small state machine: it waits in NONE until
/// self-activated on a supported device after Unity's splash screen ends, then fades in, holds and
/// fades out. At zero alpha it either starts nextScript at TO_FULL, chaining pages, or fades the
/// screen and loads the title.
/// </summary>
public class SplashPage : FadeInAndOutPage {
	public enum STATE {
		NONE, 
		TO_FULL,
		TO_DARK
	};
	public STATE myState;

	float full_timer;
	[SerializeField] float displayTime = 1f;

	[SerializeField] SplashPage nextScript;
	[SerializeField] bool selfActivated;

	float fadeSp = 1.5f;

	void Awake () {
		// Set once in Awake, so a page is not re-armed if it is shown again.
		full_timer = displayTime;
	}

	public override void Update () {
		switch (myState) {
		case STATE.NONE:
			alphaMod = 0f;
			if (selfActivated && ResolutionManager.supportDevice && !Application.isShowingSplashScreen) {
				myState = STATE.TO_FULL;
			}
			break;
		case STATE.TO_FULL:
			// Fade-in and the hold countdown run together, so displayTime counts from the start of
			// the fade.
			Utility.Approach (ref alphaMod, 1f, fadeSp);
			if (full_timer > 0f) {
				full_timer -= Time.deltaTime;
			} else {
				myState = STATE.TO_DARK;
			}

			if (Input.anyKeyDown) {
				myState = STATE.TO_DARK;
			}
			break;
		case STATE.TO_DARK:
			Utility.Approach (ref alphaMod, 0f, fadeSp);
			if (nextScript == null) {
				// The screen fade lasts 1 / fadeSp, about 0.67 s, matching the alpha fade-out.
				FadeEffect.FadeOut (1f / fadeSp, 0f);
			}
			if (alphaMod <= 0f) {
				if (nextScript != null) {
					nextScript.myState = STATE.TO_FULL;
					enabled = false;
				} else {
					Application.LoadLevel (LevelIndex.TITLE_SCREEN);
					enabled = false;
				}
			}
			break;
		}
		base.Update ();
	}
}
