using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The title scene's smallest layout (the save, the camera, the fade, MenuAudioManager with its named sounds,
// the touch menu's page animator, the TitleScreenManager "Manager" with its skip button), and the host's part of
// a load: the transition scene is built with its LoadLevelTransition, the ENDING scene the title loads with an
// EndingAnimationStart.
public abstract class TitleTest : GameTest, IDisposable {
	static readonly string[] SOUNDS = { "MenuPad1", "MenuPad2", "MenuPad3", "MenuSpin", "Start", "NewGame1", "NewGame2",
		"Continue1", "Continue2", "Chapter", "ChapterI-1", "ChapterI-2", "ChapterII-1", "ChapterII-2", "ChapterIII-1",
		"ChapterIII-2", "ChapterIV-1", "ChapterIV-2", "ChapterV-1", "ChapterV-2", "ChapterVI-1", "ChapterVI-2",
		"SinglePlayer", "TwoPlayer", "HugMode", "SideMode", "Error" };

	protected SaveAndLoad save;
	protected MenuAudioManager sounds;
	protected iOSMenuManager menu;
	protected Animator menuAnimator, camAnimator, endingAnimator;
	protected TitleScreenManager title;
	protected GameObject skip, menuCanvas;

	protected TitleTest () {
		SceneManager.sceneLoaded += BuildScene;
		TestManager._TestLevel = TestManager.TESTINGLEVEL.VI;
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.VERTICAL_SPLIT;
	}

	public void Dispose () {
		SceneManager.sceneLoaded -= BuildScene;
	}

	void BuildScene (Scene scene, LoadSceneMode mode) {
		Transition.Build(scene, mode);
		if (scene.buildIndex == LevelIndex.ENDING) {
			GameObject ending = Obj("EndingAnimation");
			endingAnimator = ending.AddComponent<Animator>();
			ending.AddComponent<EndingAnimationStart>();
		}
	}

	// the title scene; `more` adds the objects a test looks at
	protected void BuildTitle (bool startFast = false, Action more = null) {
		Host.Build(() => {
			save = Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			GameObject cam = Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			camAnimator = cam.AddComponent<Animator>();
			cam.AddComponent<AudioSource>();
			Obj("FadeEffect").AddComponent<FadeEffect>();
			GameObject audio = Obj("MenuAudioManager");
			foreach (string name in SOUNDS) Obj(name, audio.transform).AddComponent<AudioSource>();
			sounds = audio.AddComponent<MenuAudioManager>();
			menuCanvas = Obj("iOSMenu");
			menuAnimator = menuCanvas.AddComponent<Animator>();
			menu = menuCanvas.AddComponent<iOSMenuManager>();
			Set(menu, "camAnimator", camAnimator);
			GameObject manager = Obj("Manager");
			title = manager.AddComponent<TitleScreenManager>();
			Set(title, "camAnimator", camAnimator);
			Set(title, "startFast", startFast);
			skip = Obj("Skip", manager.transform);
			skip.AddComponent<TriggerLoading>();
			skip.SetActive(false);
			Set(title, "skipGO", skip);
			if (more != null) more();
		});
		Host.Step();
	}

	// a UI object of the touch menu with its Image (and Button)
	protected GameObject Ui (string name, Transform parent = null) {
		GameObject go = Obj(name, parent != null ? parent : menuCanvas.transform);
		go.AddComponent<Image>();
		go.AddComponent<Button>();
		return go;
	}

	// a finger put down at x = 500, moved by dx at most perFrame px a frame, lifted (and kept up a frame)
	protected static void Drag (float dx, float perFrame = 5f) {
		Host.SetTouches(new Touch { position = new Vector2(500f, 300f) });
		Host.Step();
		int frames = (int)System.Math.Ceiling(System.Math.Abs(dx) / perFrame);
		for (int i = 1; i <= frames; i++) {
			Host.SetTouches(new Touch { position = new Vector2(500f + dx * i / frames, 300f) });
			Host.Step();
		}
		Host.SetTouches();
		Host.Frames(2);
	}
}
