using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J16 Pause, restart, time, kiosk and demo end: GameController's keys, time scale and kiosk restart, DemoEnds,
// the touch buttons iOS_PauseAndContinue and iOS_Restart, ListenerManager and iOS_MusicButton.
public class J16PauseRestartTests : GameTest {
	static readonly int TRANSITION = LevelIndex.TRANSITION, TITLE = LevelIndex.TITLE_SCREEN;

	static void Touch (Vector2 position) {
		Host.SetTouches(new Touch { position = position });
		Host.Step();
		Host.SetTouches();
		Host.Step();
	}

	[Fact]
	public void EscPausesTheGameAndResumesItAndRLoadsTheTitleThroughTheTransition () {
		Transition.Follow(() => {
			GameLayout.Controller();
			Tap(KeyCode.Escape);
			Assert.True(GameController.isPause);
			Host.Run(0.6f);
			Assert.Equal(0.000001f, Time.timeScale);

			Tap(KeyCode.Escape);
			Assert.False(GameController.isPause);
			Host.Run(0.6f);
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Host.SceneLoads);

			Tap(KeyCode.R);
			Host.Frames(3);
			Assert.Equal(new[] { TRANSITION, TITLE }, Host.SceneLoads);
		});
		NoErrors();
	}

	[Fact]
	public void SlowMotionForATimeReturnsWhileTheBaseScaleHolds () {
		GameLayout.Controller();
		GameController.SetTimeScaleForTime(0.4f, 2f, 1f);
		Host.Run(1f);
		Assert.Equal(0.4f, Time.timeScale, 3);
		Host.Run(2f);
		Assert.Equal(1f, Time.timeScale, 3);

		GameController.SetTimeScaleBase(0.5f, 1f);
		Host.Run(1f);
		Assert.Equal(0.5f, Time.timeScale, 3);
		Host.Run(5f);
		Assert.Equal(0.5f, Time.timeScale, 3);
		GameController.SetTimeScaleBase(1f, 1f);
		Host.Run(1f);
		Assert.Equal(1f, Time.timeScale, 3);
	}

	[Fact]
	public void AKioskFadesAfter90SecondsAloneAKeyLiftsTheFadeAndTheNextWaitRestartsInAttractMode () {
		DemoEnds.AIDemoing = false;
		GameLayout.Controller(() => Obj("FadeEffect").AddComponent<FadeEffect>(), true);
		Host.Run(88f, 0.25f);
		Assert.True(FadeEffect.alphaFadeValue <= 0f);
		Host.Run(7f, 0.25f);
		Assert.InRange(FadeEffect.alphaFadeValue, 0.3f, 0.6f);
		Tap(KeyCode.Space);
		Host.Run(1f, 0.25f);
		Assert.True(FadeEffect.alphaFadeValue <= 0f);

		Host.Run(88f, 0.25f);
		Assert.True(FadeEffect.alphaFadeValue <= 0f);
		Assert.Empty(Host.SceneLoads);
		Host.Run(13f, 0.25f);
		Assert.Equal(new[] { 0 }, Host.SceneLoads);
		Assert.True(DemoEnds.AIDemoing);
	}

	[Fact]
	public void TheDemoEndsAtStageThreeWithItsTextsAndReturnsToTheTitle () {
		DemoEnds.AIDemoing = false;
		DemoEnds demo = null;
		HashSet<string> shown = new HashSet<string>();
		Transition.Follow(() => {
			// A lifts off 12 above B, past the stage marks of levels I and II
			Flight f = Flight.Build(new Vector3(0f, 0f, 712f), new Vector3(3f, 0f, 700f), fl => {
				demo = Obj("DemoEnds").AddComponent<DemoEnds>();
				demo.AIDemoMod = false;
			});
			Host.Frames(5);
			Assert.Equal(CharacterManager.STAGE.III, CharacterManager.gameStage);
			Assert.True(f.gc.autoRestart);

			Host.Run(4.9f, 0.1f);
			Assert.Equal(0f, Get<float>(demo, "backAlpha"));
			Host.Run(5.5f, 0.1f);
			Assert.True(Get<float>(demo, "backAlpha") >= 1f);
			for (float t = 0f; t < 25f && Host.SceneLoads.Count == 0; t += 0.1f) {
				Host.Step(0.1f);
				shown.UnionWith(GUI.labels);
			}
			Host.Frames(3);
		});
		Assert.Subset(shown, new HashSet<string> { "DEMO ENDS HERE", "THANK YOU FOR PLAYING GEMINI", "WWW.DEMO-SITE.EXAMPLE" });
		Assert.DoesNotContain("THANK YOU FOR WATCHING", shown);
		Assert.Equal(new[] { TRANSITION, TITLE }, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void TheAttractModeFliesAUntilAKeyThenReloadsTheLevelForThePlayer () {
		Flight f = Flight.Build(new Vector3(-20f, 0f, 1f), new Vector3(20f, 0f, 1f), fl => Obj("DemoEnds").AddComponent<DemoEnds>());
		Host.Run(1f);
		Assert.False(f.gc.autoRestart);
		Assert.True(f.a.position.x > -19f);

		Tap(KeyCode.Space);
		Assert.False(DemoEnds.AIDemoing);
		Assert.True(f.gc.autoRestart);
		Host.Run(1.1f);
		Assert.Equal(new[] { 0 }, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void TheTouchButtonsActOnATouchWithinTheirSize () {
		Transition.Follow(() => {
			GameLayout.Controller(() => {
				Obj("PauseButton", new Vector3(0f, 0f, 10f)).AddComponent<iOS_PauseAndContinue>();
				Obj("RestartButton", new Vector3(30f, 0f, 10f)).AddComponent<iOS_Restart>();
			});
			Vector2 pause = Camera.main.WorldToScreenPoint(new Vector3(0f, 0f, 10f));
			Touch(pause + new Vector2(100f, 0f));
			Assert.False(GameController.isPause);
			Touch(pause + new Vector2(50f, 0f));
			Assert.True(GameController.isPause);
			Touch(pause);
			Assert.False(GameController.isPause);
			Assert.Empty(Host.SceneLoads);

			Touch(Camera.main.WorldToScreenPoint(new Vector3(30f, 0f, 10f)));
			Host.Frames(3);
			Assert.Equal(new[] { TRANSITION, TITLE }, Host.SceneLoads);
		});
		NoErrors();
	}

	[Fact]
	public void WhilePausedTheListenerFadesOutAndPausesUnlessTheMusicButtonTurnsItOn () {
		iOS_MusicButton button = null;
		GameObject on = null, off = null;
		GameLayout.Controller(() => {
			Obj("Listener").AddComponent<ListenerManager>();
			GameObject go = Obj("MusicButton");
			on = Obj("MusicOn", go.transform);
			off = Obj("MusicOff", go.transform);
			button = go.AddComponent<iOS_MusicButton>();
			Set(button, "musicOnGO", on);
			Set(button, "musicOffGO", off);
		});
		Assert.Equal(1f, AudioListener.volume);
		Assert.True(off.activeSelf);

		Tap(KeyCode.Escape);
		Host.Run(0.2f);
		Assert.InRange(AudioListener.volume, 0.5f, 0.9f);
		Assert.False(AudioListener.pause);
		Host.Run(0.5f);
		Assert.Equal(0f, AudioListener.volume);
		Assert.True(AudioListener.pause);
		Assert.True(on.activeSelf);
		Assert.False(off.activeSelf);

		button.TogMusic();
		Host.Run(0.5f);
		Assert.False(ListenerManager.musicPause);
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(AudioListener.pause);
		Assert.False(on.activeSelf);
		Assert.True(off.activeSelf);

		button.TogMusic();
		Tap(KeyCode.Escape);
		Host.Step();
		Assert.False(ListenerManager.musicPause);
		Assert.Equal(1f, AudioListener.volume);
		NoErrors();
	}
}
