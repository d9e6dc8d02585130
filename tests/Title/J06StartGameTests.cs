using UnityEngine;
using UnityEngine.UI;
using Xunit;
using LEVEL = TestManager.TESTINGLEVEL;
using PAGE = iOSMenuManager.PAGE;
using SCHEME = CharacterManager.iOS_CONTROL_SCHEME;

// J06 New game, continue, chapter and control choice: a first tap selects, a second confirms; TitleScreenManager
// then loads MAIN_GAME through the transition scene.
public class J06StartGameTests : TitleTest {
	static readonly int[] INTO_GAME = { LevelIndex.ENDING, LevelIndex.TRANSITION, LevelIndex.MAIN_GAME };

	public J06StartGameTests () {
		TestManager._TestLevel = LEVEL.Credit;
	}

	Animator Anim (GameObject go, string name) {
		return Obj(name, go.transform).AddComponent<Animator>();
	}

	SelectLevelButton Chapter (GameObject holder, LEVEL level) {
		GameObject go = Ui("Chapter" + level, holder.transform);
		SelectLevelButton button = go.AddComponent<SelectLevelButton>();
		Set(button, "lockIMG", Obj("Lock", go.transform).AddComponent<Image>());
		Set(button, "whirlIMG", Obj("Whirl", go.transform).AddComponent<Image>());
		Set(button, "myAnimator", Anim(go, "Anim"));
		Set(button, "level", level);
		return button;
	}

	iOSControlSelectButton Control (GameObject parent, SCHEME scheme) {
		GameObject go = Ui(scheme.ToString(), parent.transform);
		go.AddComponent<CanvasGroup>();
		iOSControlSelectButton button = go.AddComponent<iOSControlSelectButton>();
		Set(button, "controlScheme", scheme);
		return button;
	}

	[Fact]
	public void NewGameTakesTwoTapsPlaysTheOpeningThenLoadsTheGameThroughTheTransition () {
		NewGameButton newGame = null;
		BuildTitle(more: () => {
			GameObject go = Ui("NewGame");
			newGame = go.AddComponent<NewGameButton>();
			Set(newGame, "whirlIMG", Obj("Whirl", go.transform).AddComponent<Image>());
			Set(newGame, "myAnimator", Anim(go, "Anim"));
			Set(newGame, "cloudTextureAnimator", Anim(go, "Cloud"));
			Set(newGame, "clouTexture2Animator", Anim(go, "Cloud2"));
			camAnimator.gameObject.AddComponent<TriggerLoading>();
		});
		Ui("Start").AddComponent<iOSStartButton>().OnClick();
		menu.SelectSinglePlayer();
		Host.Step();

		newGame.OnClick();
		Host.Step();
		Assert.True(newGame.selected);
		Assert.Equal(1, sounds.ObjNewGame1.playCount);
		Assert.False(menu.gameStarted);
		newGame.OnClick();
		Assert.Equal(LEVEL.NONE, TestManager._TestLevel);
		Assert.True(menu.gameStarted && TitleScreenManager.gameStarted);
		Assert.True(sounds.ObjMenuSpin.isPlaying);
		Assert.False(newGame.GetComponent<Button>().interactable);
		Assert.False(skip.activeSelf);

		Host.Run(24.5f);
		Assert.DoesNotContain("ZoomIn", camAnimator.triggers);
		Host.Run(1f);
		Assert.Contains("ZoomIn", camAnimator.triggers);
		Assert.Equal(new[] { LevelIndex.ENDING }, Host.SceneLoads);
		camAnimator.GetComponent<TriggerLoading>().LoadGame();
		Host.Run(2.5f);
		Assert.Equal(INTO_GAME, Host.SceneLoads);
		Assert.Equal(new[] { LevelIndex.ENDING }, Host.SceneUnloads);
		Assert.False(TitleScreenManager.twoPlayerMode);
		Assert.Equal(1f, FadeEffect.alphaFadeValue, 1);
		NoErrors();
	}

	[Fact]
	public void TheOpeningOffersItsSkipOnlyOnceSeenAndTheSkipStartsAtOnce () {
		BuildTitle();
		save.gameData.beginningSceneSkippable = true;
		menu.StartButton();
		Assert.True(skip.activeSelf);
		Host.Run(1f);
		skip.GetComponent<TriggerLoading>().LoadGame();
		Host.Run(2.5f);
		Assert.Equal(INTO_GAME, Host.SceneLoads);
	}

	[Fact]
	public void ContinueIsHiddenWithNothingSavedElseResumesTheSavedChapterInTheSavedModeAfterTheControlChoice () {
		iOSContinueButtonTitleScreen cont = null;
		iOSControlSelectButton joystick = null, split = null;
		Sprite[] pictures = new Sprite[6];
		for (int i = 0; i < pictures.Length; i++) pictures[i] = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
		BuildTitle(more: () => {
			GameObject go = Ui("Continue");
			cont = go.AddComponent<iOSContinueButtonTitleScreen>();
			Image[] parts = new Image[4];
			for (int i = 0; i < parts.Length; i++) parts[i] = Obj("Part" + i, go.transform).AddComponent<Image>();
			Set(cont, "myIMGs", parts);
			Set(cont, "myAnimator", Anim(go, "Anim"));
			Set(cont, "levelSprite", pictures);
			GameObject controls = Obj("Controls", menuCanvas.transform);
			split = Control(controls, SCHEME.HORIZONTAL_SPLIT);
			joystick = Control(controls, SCHEME.JOYSTICK);
		});
		Image image = cont.GetComponent<Image>();
		Assert.False(image.enabled || cont.GetComponent<Button>().enabled);

		save.gameData.levelToContinue = LEVEL.IV;
		save.gameData.wasPlayingTwoPlayers = true;
		Host.Step();
		Assert.True(image.enabled);
		Assert.Same(pictures[2], image.sprite);
		cont.OnClick();
		Host.Step();
		Assert.Equal(1, sounds.ObjContinue1.playCount);
		Assert.Equal(LEVEL.Credit, TestManager._TestLevel);
		cont.OnClick();
		Assert.Equal(LEVEL.IV, TestManager._TestLevel);
		Assert.True(TitleScreenManager.twoPlayerMode);
		Assert.Equal(PAGE.CONTROL_MODE, menu.currentPage);
		Host.Step();

		split.StartGame();
		joystick.StartGame();
		Assert.False(split.selected);
		Assert.Equal(2, sounds.ObjSideMode.playCount);
		Assert.Equal(SCHEME.HORIZONTAL_SPLIT, CharacterManager.iOSControlScheme);
		Assert.False(menu.gameStarted);
		joystick.StartGame();
		Assert.Equal(SCHEME.JOYSTICK, CharacterManager.iOSControlScheme);
		Assert.True(menu.gameStarted);
		Assert.Equal(1, sounds.ObjHugMode.playCount);
		Host.Run(2.5f);
		Assert.Equal(INTO_GAME, Host.SceneLoads);
		Assert.Empty(camAnimator.triggers);
		NoErrors();
	}

	[Fact]
	public void ChapterSelectIsHiddenWhileNothingIsUnlockedRefusesALockedChapterAndStartsAnUnlockedOne () {
		ToSelectLevel toSelect = null;
		GameObject holder = null;
		SelectLevelButton third = null, sixth = null;
		BuildTitle(more: () => {
			toSelect = Ui("ToSelectLevel").AddComponent<ToSelectLevel>();
			Set(toSelect, "myIMGs", new Image[0]);
			holder = Obj("LevelButtons", menuCanvas.transform);
			holder.AddComponent<LevelButtonManager>();
			Set(toSelect, "levelButtonHolder", holder);
			third = Chapter(holder, LEVEL.III);
			sixth = Chapter(holder, LEVEL.VI);
		});
		menu.SelectSinglePlayer();
		Host.Step();
		Assert.False(holder.activeSelf);
		toSelect.OnClick();
		Assert.Equal(PAGE.START_OR_SELECT, menu.currentPage);

		save.gameData.singlePlayerLevelUnlocked = LEVEL.IV;
		Host.Step();
		Assert.True(holder.activeSelf);
		toSelect.OnClick();
		Assert.Equal(PAGE.LEVEL_SELECT_BEGINNING, menu.currentPage);
		Host.Step();

		sixth.OnClick();
		Host.Step();
		sixth.OnClick();
		Assert.False(sixth.selected);
		Assert.True(Get<Image>(sixth, "lockIMG").enabled);
		Assert.Equal(0, sounds.ChapterVI1.playCount);
		Assert.Equal(LEVEL.Credit, TestManager._TestLevel);

		third.OnClick();
		Host.Step();
		Assert.True(third.selected);
		third.OnClick();
		Assert.Equal(LEVEL.III, TestManager._TestLevel);
		Assert.Equal(1, sounds.ChapterII2.playCount);
		Host.Run(2.5f);
		Assert.Equal(INTO_GAME, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void DesktopControlToggleActivatesAQuickStartThatTakesPlayersAndChapterFromTheDropdowns () {
		Toggle hug = null, side = null;
		BuildTitle(startFast: true, more: () => {
			GameObject list = Obj("List", Obj("Group", Obj("ControlMenu").transform).transform);
			hug = Obj("Hug", list.transform).AddComponent<Toggle>();
			GameObject sideGo = Obj("Side", list.transform);
			side = sideGo.AddComponent<Toggle>();
			Set(sideGo.AddComponent<uGUI_ControlScheme>(), "controlScheme", SCHEME.VERTICAL_SPLIT);
			Dropdown players = Obj("Players").AddComponent<Dropdown>();
			players.value = 1;
			Set(title, "singleOrTwo", players);
			Dropdown level = Obj("Level").AddComponent<Dropdown>();
			level.value = 2;
			Set(title, "levelDropDown", level);
		});
		side.isOn = true;
		Host.Step();
		Assert.Equal(SCHEME.VERTICAL_SPLIT, CharacterManager.iOSControlScheme);
		Assert.False(hug.interactable || side.interactable);
		Assert.True(TitleScreenManager.gameStarted);
		Host.Run(2.5f);
		Assert.True(TitleScreenManager.twoPlayerMode);
		Assert.Equal(LEVEL.III, TestManager._TestLevel);
		Assert.Equal(INTO_GAME, Host.SceneLoads);
		NoErrors();
	}
}
