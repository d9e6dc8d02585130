using System;
using UnityEngine;
using Xunit;

// J07 Desktop menus and kiosk start: ManuManager moves its selection with the arrows and activates the selected
// ManuOptions with Return/Space; InGameMenuTog shows the in-game menu while paused; PAXStart starts on a key.
public class J07DesktopMenuTests : TitleTest {
	ManuManager manu;
	Transform[] options;
	Transform arrow;

	// a ManuManager under parent with one option per type, one unit apart in z, and its arrow
	void Manu (GameObject parent, bool inGame, params Type[] types) {
		options = new Transform[types.Length];
		for (int i = 0; i < types.Length; i++) {
			GameObject go = Obj(types[i].Name, new Vector3(0f, 0f, -i), parent.transform);
			go.AddComponent<SpriteRenderer>();
			Component option = go.AddComponent(types[i]);
			if (option is SinglePlayerStart || option is TwoPlayerStart) Set(option, "titleScript", title);
			options[i] = go.transform;
		}
		arrow = Obj("Arrow", parent.transform).transform;
		arrow.gameObject.AddComponent<SpriteRenderer>();
		manu = parent.AddComponent<ManuManager>();
		Set(manu, "Options", options);
		Set(manu, "arrowTr", arrow);
		manu.isInGameMenu = inGame;
	}

	static float Alpha (Transform t) {
		return t.GetComponent<SpriteRenderer>().color.a;
	}

	GameObject InGameMenu () {
		GameObject menuGo = null;
		Host.Build(() => {
			GameObject ui = Obj("UI");
			menuGo = Obj("InGameMenu", ui.transform);
			Manu(menuGo, true, typeof(Continue), typeof(BackToMenu), typeof(Quit));
			Set(Obj("MenuTog", ui.transform).AddComponent<InGameMenuTog>(), "InGameMenu", menuGo);
		});
		return menuGo;
	}

	[Fact]
	public void ArrowsMoveTheSelectionAndReturnStartsTwoPlayersThenTheMenuFades () {
		BuildTitle(more: () => Manu(Obj("Menu"), false, typeof(SinglePlayerStart), typeof(TwoPlayerStart), typeof(Quit)));
		Assert.Equal(1f, Alpha(options[0]));
		Assert.Equal(0.5f, Alpha(options[1]));

		Tap(KeyCode.DownArrow);
		Assert.Equal(0.5f, Alpha(options[0]));
		Assert.Equal(1f, Alpha(options[1]));
		Assert.Equal(options[1].position.z, arrow.position.z);

		Tap(KeyCode.Return);
		Assert.True(TitleScreenManager.twoPlayerMode);
		Assert.True(TitleScreenManager.gameStarted);
		Tap(KeyCode.DownArrow);
		Assert.Equal(options[1].position.z, arrow.position.z);
		Host.Run(1.1f);
		Assert.Equal(0f, Alpha(options[1]));
		Assert.Equal(0f, Alpha(options[0]));
		Assert.Equal(0f, Alpha(arrow));
		Host.Run(24f);
		Assert.Contains("ZoomIn", camAnimator.triggers);
		Assert.False(Host.QuitRequested);
		NoErrors();
	}

	[Fact]
	public void UpFromTheFirstOptionWrapsToTheLastAndQuits () {
		BuildTitle(more: () => Manu(Obj("Menu"), false, typeof(SinglePlayerStart), typeof(TwoPlayerStart), typeof(Quit)));
		Tap(KeyCode.UpArrow);
		Assert.Equal(1f, Alpha(options[2]));
		Host.PressKey(KeyCode.Space);
		Host.Step();
		Assert.True(Host.QuitRequested);
		Assert.False(TitleScreenManager.gameStarted);
	}

	[Fact]
	public void InGameMenuShowsExactlyWhilePausedContinuesAndGoesBackToTheTitle () {
		GameObject menuGo = InGameMenu();
		Host.Step();
		Assert.False(menuGo.activeSelf);
		GameController.isPause = true;
		Time.timeScale = 0f;
		Host.Step();
		Assert.True(menuGo.activeSelf);

		Tap(KeyCode.Return);
		Assert.False(GameController.isPause);
		Assert.False(menuGo.activeSelf);

		GameController.isPause = true;
		Host.Step();
		Assert.True(menuGo.activeSelf);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Return);
		Assert.Equal(1f, Time.timeScale);
		Host.Frames(3);
		Assert.Equal(new[] { LevelIndex.TRANSITION, LevelIndex.TITLE_SCREEN }, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void OnIPhoneTheInGameMenuToggleRemovesItself () {
		Host.Platform = RuntimePlatform.IPhonePlayer;
		GameObject menuGo = InGameMenu();
		menuGo.SetActive(false);
		GameController.isPause = true;
		Host.Frames(2);
		Assert.False(menuGo.activeSelf);
		Assert.False(UnityEngine.Object.FindObjectOfType<InGameMenuTog>());
	}

	[Fact]
	public void KioskStartWaitsForHeldKeysToBeFreedThenFadesTheMusicAndLoadsTheTitle () {
		AudioSource music = null;
		Host.PressKey(KeyCode.Space);
		Host.Build(() => {
			GameObject cam = Obj("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			music = cam.AddComponent<AudioSource>();
			Obj("FadeEffect").AddComponent<FadeEffect>();
			Obj("PAX").AddComponent<PAXStart>();
		});
		Time.timeScale = 0.5f;
		Host.Run(3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1f, music.volume);
		Assert.Empty(Host.SceneLoads);

		Host.ReleaseKey(KeyCode.Space);
		Host.Step();
		Tap(KeyCode.Return);
		Host.Run(1f);
		Assert.True(music.volume <= 0f);
		Assert.Empty(Host.SceneLoads);
		Host.Run(1.2f);
		Assert.Equal(new[] { LevelIndex.TITLE_SCREEN }, Host.SceneLoads);
		NoErrors();
	}
}
