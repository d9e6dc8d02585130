/*
 * When bTr passes this object along z, fades a full-screen texture in over fadeTime seconds and
 * then loads the splash screen.
 */
using UnityEngine;

public class EndAndBackToMainScenePlaceHolder : MonoBehaviour {
	Transform myTr;
	public Transform bTr;
	bool isActivated;

	float alphaFadeValue;
	public Texture2D fadeTexture;
	float fadeTime = 3f;
	// Use this for initialization
	void Start () {
		myTr = transform;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isActivated) {
			if (bTr.position.z > myTr.position.z) {
				isActivated = true;
			}
		}

		if (isActivated) {
			alphaFadeValue += Time.deltaTime / fadeTime;
			// At 1/3 per second the alpha passes 2 about six seconds after triggering, so the
			// screen stays fully covered for roughly three seconds before the load.
			if (alphaFadeValue > 2f) {
				Application.LoadLevel (LevelIndex.SPLASH_SCREEN);
			}
		}
	}

	void OnGUI () {
		GUI.color = new Color (1f, 1f, 1f, alphaFadeValue);
		GUI.DrawTexture (new Rect (0f, 0f, Screen.width, Screen.height), fadeTexture);
	}
}
