using System;
using UnityEngine;

// The smallest layout GameController looks up without the flight (the main camera and B), for the pause, time
// and menu jobs; the extra callback adds a test's objects inside the same build.
public static class GameLayout {
	public static GameController Controller (Action extra = null, bool autoRestart = false) {
		FadeEffect.alphaFadeValue = 0f;
		GameController gc = null;
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera", typeof(Camera));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 50f, 10f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			new GameObject("Char2");
			gc = new GameObject("GameController").AddComponent<GameController>();
			gc.dynamicLoadingOn = false;
			gc.autoRestart = autoRestart;
			if (extra != null) extra();
		});
		Host.Step();
		return gc;
	}
}
