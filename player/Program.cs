// The start: the host's part of what Unity does when the game launches, and no more. It builds scene 0
// (LevelIndex.SPLASH_SCREEN) from the game's own classes, runs the loop at 30 frames a second, prints the game's
// log and each scene load, follows a load through the transition scene (LevelIndex.TRANSITION), and stops at the
// first scene it has no layout for. Key names typed on standard input (Space, Return, L …) are pressed on the next
// frame and released on the one after.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program {
	const float FRAME = 1f / 30f;
	const int MAX_FRAMES = 30 * 120;

	static int Main (string[] args) {
		Host.Reset();
		Host.PersistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Gemini");
		Directory.CreateDirectory(Host.PersistentDataPath);
		Host.LogHandler = Console.WriteLine;

		int stopAt = -1;
		SceneManager.sceneLoaded += (scene, mode) => {
			if (scene.buildIndex == LevelIndex.TRANSITION) BuildTransition();
			else if (scene.buildIndex == LevelIndex.SPLASH_SCREEN) BuildSplash();
			else stopAt = scene.buildIndex;
		};
		Host.Build(BuildSplash);

		BlockingCollection<string> typed = new BlockingCollection<string>();
		Thread reader = new Thread(() => {
			string line;
			while ((line = Console.In.ReadLine()) != null) typed.Add(line.Trim());
		});
		reader.IsBackground = true;
		reader.Start();

		KeyCode? held = null;
		for (int frame = 0; frame < MAX_FRAMES && stopAt < 0; frame++) {
			if (held.HasValue) { Host.ReleaseKey(held.Value); held = null; }
			else if (typed.TryTake(out string name)) {
				if (Enum.TryParse(name, true, out KeyCode key)) { Host.PressKey(key); held = key; }
				else Console.WriteLine("No key named '" + name + "'");
			}
			Host.Step(FRAME);
			Show();
			Thread.Sleep((int)(FRAME * 1000));
		}
		if (stopAt < 0) { Console.WriteLine("Stopped after " + MAX_FRAMES / 30 + " s without a scene load."); return 1; }
		Console.WriteLine("No layout for scene " + stopAt + ": stopping.");
		return 0;
	}

	// what the screen would show: each splash page's state and the fade
	static readonly System.Collections.Generic.Dictionary<SplashPage, SplashPage.STATE> shown = new System.Collections.Generic.Dictionary<SplashPage, SplashPage.STATE>();
	static bool fadingOut;
	static void Show () {
		foreach (SplashPage page in UnityEngine.Object.FindObjectsOfType<SplashPage>()) {
			if (shown.TryGetValue(page, out SplashPage.STATE state) && state == page.myState) continue;
			shown[page] = page.myState;
			if (page.myState != SplashPage.STATE.NONE) Console.WriteLine("Splash page " + page.name + ": " + page.myState);
		}
		if (fadingOut != !FadeEffect.fadeIn) {
			fadingOut = !FadeEffect.fadeIn;
			Console.WriteLine(fadingOut ? "Fade out" : "Fade in");
		}
	}

	// scene 0: launch, save data, fade, resolution, the splash pages, the health caution and the device warning
	static void BuildSplash () {
		GameObject cam = new GameObject("Main Camera", typeof(Camera));
		cam.tag = "MainCamera";
		new GameObject("GameLaunch", typeof(GameLaunch));
		new GameObject("SaveAndLoad", typeof(SaveAndLoad));
		FadeEffect fade = new GameObject("FadeEffect").AddComponent<FadeEffect>();
		fade.fadeTexture = new Texture2D(1, 1);

		GameObject splash = new GameObject("Splash");
		SplashPage logo = Page("Logo", splash.transform);
		SplashPage studio = Page("Studio", splash.transform);
		Set(logo, "selfActivated", true);
		Set(logo, "nextScript", studio);
		GameObject caution = new GameObject("HealthyCaution", typeof(SpriteRenderer), typeof(HealthyCaution));
		caution.transform.SetParent(logo.transform, false);

		ResolutionManager resolution = new GameObject("ResolutionManager").AddComponent<ResolutionManager>();
		Set(resolution, "splashTr", splash.transform);
		DeviceWarning warning = new GameObject("DeviceWarning", typeof(SpriteRenderer)).AddComponent<DeviceWarning>();
		Set(warning, "myRdr", warning.GetComponent<SpriteRenderer>());
	}

	// a splash page with a blank placeholder sprite
	static SplashPage Page (string name, Transform parent) {
		GameObject page = new GameObject(name);
		page.transform.SetParent(parent, false);
		GameObject art = new GameObject("Sprite");
		art.transform.SetParent(page.transform, false);
		art.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		return page.AddComponent<SplashPage>();
	}

	// scene 8: the transition, which loads the scene asked for
	static void BuildTransition () {
		new GameObject("LoadLevelTransition", typeof(LoadLevelTransition));
	}

	static void Set (object target, string field, object value) {
		target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
	}
}
