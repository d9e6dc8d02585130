using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J17 In-game menu and screenshot: iOS_InGameMenu's pages, control scheme, quit, screenshot save and share, music
// toggle, and CameraFlash.
public class J17InGameMenuTests : GameTest {
	const string ACTIVITY = "com.unity3d.player.UnityPlayer.currentActivity.";
	iOS_InGameMenu menu;
	GameObject pauseButton, inGameMenu, pausePage, dark, shotPage, quitPage, musicOn, musicOff;
	Image huge, side, flash;

	void Menu (bool twoPlayers = false) {
		CharacterManager.twoPlayerMod = twoPlayers;
		GameLayout.Controller(() => {
			Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			Obj("Listener").AddComponent<ListenerManager>();
			flash = Flash();
			GameObject canvas = Obj("InGameMenuCanvas");
			pauseButton = Obj("PauseButton", canvas.transform);
			inGameMenu = Obj("InGameMenu", canvas.transform);
			pausePage = Obj("PausePage", inGameMenu.transform);
			dark = Obj("DarkBackground", inGameMenu.transform);
			shotPage = Obj("ScreenShotPage", inGameMenu.transform);
			quitPage = Obj("QuitConfirmPage", inGameMenu.transform);
			huge = Obj("Huge", pausePage.transform).AddComponent<Image>();
			side = Obj("Side", pausePage.transform).AddComponent<Image>();
			musicOn = Obj("MusicOn", pausePage.transform);
			musicOff = Obj("MusicOff", pausePage.transform);
			menu = canvas.AddComponent<iOS_InGameMenu>();
			Set(menu, "inGameMenu", inGameMenu);
			Set(menu, "pauseButton", pauseButton);
			Set(menu, "puasePage", pausePage);
			Set(menu, "darkBackground", dark);
			Set(menu, "screenShotPage", shotPage);
			Set(menu, "quitConfirmPage", quitPage);
			Set(menu, "hugeIMG", huge);
			Set(menu, "sideIMG", side);
			Set(menu, "musicOn", musicOn);
			Set(menu, "musicOff", musicOff);
			GameController.instance.inGameMenu = menu;
		});
	}

	void Shows (params GameObject[] shown) {
		foreach (GameObject go in new[] { pauseButton, inGameMenu, pausePage, dark, shotPage, quitPage }) {
			Assert.True(go.activeSelf == System.Array.IndexOf(shown, go) >= 0, go.name);
		}
	}

	[Fact]
	public void EscOpensThePausePageAndQuitAfterConfirmLoadsTheTitle () {
		Transition.Follow(() => {
			Menu();
			Shows(pauseButton);
			Tap(KeyCode.Escape);
			Assert.True(GameController.isPause);
			Shows(inGameMenu, pausePage, dark);
			Assert.False(huge.gameObject.activeSelf);
			Assert.False(side.gameObject.activeSelf);

			menu.ToConfirmQuitPage();
			Host.Step();
			Shows(inGameMenu, dark, quitPage);
			menu.ToPauseMenu();
			Host.Step();
			Shows(inGameMenu, pausePage, dark);
			Tap(KeyCode.Escape);
			Assert.False(GameController.isPause);
			Shows(pauseButton);

			Tap(KeyCode.Escape);
			menu.ToConfirmQuitPage();
			menu.Quit();
			Host.Frames(3);
			Assert.Equal(new[] { LevelIndex.TRANSITION, LevelIndex.TITLE_SCREEN }, Host.SceneLoads);
		});
		NoErrors();
	}

	[Fact]
	public void WithTwoPlayersThePausePageChoosesTheControlScheme () {
		Menu(true);
		Tap(KeyCode.Escape);
		Assert.True(huge.gameObject.activeSelf);
		Assert.Equal(1f, huge.color.a);
		Assert.Equal(0.5f, side.color.a);

		menu.SideMode();
		Assert.Equal(CharacterManager.iOS_CONTROL_SCHEME.JOYSTICK, CharacterManager.iOSControlScheme);
		Assert.True(GetStatic<bool>(typeof(iOS_ControlUIParent), "refreshAll"));
		Host.Run(0.6f);
		Assert.Equal(0.5f, huge.color.a);
		Assert.Equal(1f, side.color.a);

		menu.HugeMode();
		Assert.Equal(CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT, CharacterManager.iOSControlScheme);
		Host.Run(0.6f);
		Assert.Equal(1f, huge.color.a);
		Assert.Equal(0.5f, side.color.a);
		NoErrors();
	}

	[Fact]
	public void OnceStorageIsGrantedSaveWritesAPngToTheImageFolderShareHandsItToTheShareSheetBothFlash () {
		Host.ScreenWidth = 64;
		Host.ScreenHeight = 48;
		string folder = Path.Combine(Application.persistentDataPath, "Pictures");
		Host.AndroidAnswers[ACTIVITY + "getImageFolder"] = folder;
		AndroidJavaObject.calls.Clear();
		Menu();
		Tap(KeyCode.Escape);
		menu.ToScreenShot();
		Host.Step();
		Shows(inGameMenu, pausePage, dark);

		// the device grants storage
		Host.AndroidAnswers[ACTIVITY + "getPermissionsStateWrite"] = (int)AndroidPermissionCheck.PERMISSIONS_STATE.OK;
		menu.ToScreenShot();
		Host.Step();
		Shows(inGameMenu, shotPage);
		menu.SaveScreenshot();
		Host.Frames(2);

		string[] files = Directory.GetFiles(folder, "gemini_*.png");
		Assert.Single(files);
		byte[] png = File.ReadAllBytes(files[0]);
		Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png[0..4]);
		Assert.Contains(ACTIVITY + "insertImage", AndroidJavaObject.calls);
		Shows(inGameMenu, pausePage, dark);
		Assert.True(flash.enabled);
		Assert.InRange(flash.color.a, 0.4f, 0.5f);
		Host.Run(0.5f);
		Assert.False(flash.enabled);

		menu.ShareScreenshot();
		Host.Frames(2);
		Assert.Equal("A poetic journey of two stars. #GeminiTheGame http://poeticjourney.example", IOSSocialManager.instance.sharedMessages[^1]);
		Assert.Equal(64, IOSSocialManager.instance.sharedImages[^1].width);
		Assert.True(flash.enabled);
		NoErrors();
	}

	[Fact]
	public void TogMusicSwitchesTheIconsAndTheMusicStaysAsSet () {
		Menu();
		Tap(KeyCode.Escape);
		Host.Run(0.7f);
		Assert.True(ListenerManager.musicPause);
		Assert.Equal(0f, AudioListener.volume);

		menu.TogMusic();
		Assert.False(musicOn.activeSelf);
		Assert.True(musicOff.activeSelf);
		Host.Run(0.5f);
		Assert.False(ListenerManager.musicPause);
		Assert.Equal(1f, AudioListener.volume);

		menu.TogMusic();
		Assert.True(musicOn.activeSelf);
		Assert.False(musicOff.activeSelf);
		Host.Run(1.5f);
		Assert.True(ListenerManager.musicPause);
		Assert.Equal(0f, AudioListener.volume);
		NoErrors();
	}
}
