using UnityEngine;
using UnityEngine.UI;
using Xunit;
using PAGE = iOSMenuManager.PAGE;

// J05 Title pages by touch, two-player lock: iOSMenuManager turns pages by swipes (100 px a page), its buttons
// and the locked two-player button with its hint and cheat code.
public class J05MenuPagesTests : TitleTest {
	float Blend { get { return menuAnimator.GetFloat("Blend"); } }

	[Fact]
	public void DragOverHalfAPageTurnsToTheNextPageAndTheBlendEasesThere () {
		BuildTitle();
		Assert.Equal(PAGE.COVER, menu.currentPage);
		Drag(-60f);
		Assert.Equal(PAGE.PLAYERS, menu.currentPage);
		Host.Step();
		Assert.InRange(Blend, 0.3f, 0.99f);
		Host.Run(3f);
		Assert.Equal(1f, Blend, 3);
		Assert.Equal(1f, camAnimator.GetFloat("Blend"), 3);

		Drag(70f);
		Assert.Equal(PAGE.COVER, menu.currentPage);
		NoErrors();
	}

	[Fact]
	public void AShortSlowDragSnapsBackAndAFastFlickTurns () {
		BuildTitle();
		Drag(-40f);
		Assert.Equal(PAGE.COVER, menu.currentPage);
		Host.Run(2f);
		Assert.Equal(0f, Blend, 3);
		Drag(-20f, 20f);
		Assert.Equal(PAGE.PLAYERS, menu.currentPage);
	}

	[Fact]
	public void PagesRefuseToTurnPastTheirEnds () {
		BuildTitle();
		menu.ToBack();
		Host.Step();
		Drag(80f, 40f);
		Assert.Equal(PAGE.BACK, menu.currentPage);

		menu.SelectSinglePlayer();
		Host.Step();
		Drag(-80f);
		Assert.Equal(PAGE.START_OR_SELECT, menu.currentPage);
		save.gameData.singlePlayerLevelUnlocked = TestManager.TESTINGLEVEL.III;
		Drag(-80f);
		Assert.Equal(PAGE.LEVEL_SELECT_BEGINNING, menu.currentPage);
		Drag(-80f);
		Assert.Equal(PAGE.LEVEL_SELECT_END, menu.currentPage);
		Drag(-80f, 40f);
		Assert.Equal(PAGE.LEVEL_SELECT_END, menu.currentPage);

		TitleScreenManager.twoPlayerMode = true;
		menu.ToControlSelectOrStartGame();
		Host.Step();
		Drag(-80f, 40f);
		Assert.Equal(PAGE.CONTROL_MODE, menu.currentPage);
		Drag(80f);
		Assert.Equal(PAGE.LEVEL_SELECT_END, menu.currentPage);
		NoErrors();
	}

	[Fact]
	public void BackButtonTogglesBackAndCoverAndTheWebButtonOpensItsPage () {
		iOSToBack back = null;
		iOStoWeb web = null;
		BuildTitle(more: () => {
			back = Ui("ToBack", Ui("Corner").transform).AddComponent<iOSToBack>();
			web = Ui("Web").AddComponent<iOStoWeb>();
			Set(web, "URL", "http://www.example.com/gemini");
		});
		back.OnClick();
		Assert.Equal(PAGE.BACK, menu.currentPage);
		Assert.Equal(1, sounds.ObjSinglePlayer.playCount);
		back.OnClick();
		Assert.Equal(PAGE.COVER, menu.currentPage);
		Assert.Equal(1, sounds.ObjTwoPlayer.playCount);
		web.OnClick();
		Assert.Equal(new[] { "http://www.example.com/gemini" }, Host.OpenedURLs);
	}

	[Fact]
	public void LockedTwoPlayersButtonErrsWithItsHintAndTwentySixTapsUnlockByCheat () {
		iOSTwoPlayersButton two = null;
		CanvasGroup hint = null;
		RectTransform text = null;
		SpriteRenderer logo = null;
		BuildTitle(more: () => {
			GameObject button = Ui("TwoPlayers");
			two = button.AddComponent<iOSTwoPlayersButton>();
			hint = Obj("Hint", button.transform).AddComponent<CanvasGroup>();
			text = Obj("Text", button.transform).AddComponent<RectTransform>();
			Set(two, "backIMG", Obj("Back", button.transform).AddComponent<Image>());
			Set(two, "hintIMG", hint);
			Set(two, "textTr", text);
			Set(two, "lockIMG", Obj("Lock", button.transform).AddComponent<CanvasGroup>());
			GameObject cheat = Obj("GalranixLogo");
			logo = cheat.AddComponent<SpriteRenderer>();
			logo.color = new Color(1f, 1f, 1f, 0f);
			Obj("Text", cheat.transform).AddComponent<TextMesh>();
			cheat.AddComponent<GalranixCheatCodeLogo>();
		});
		Ui("Start").AddComponent<iOSStartButton>().OnClick();
		Assert.Equal(PAGE.PLAYERS, menu.currentPage);
		Host.Step();

		two.OnClick();
		Host.Frames(3);
		Assert.Equal(PAGE.PLAYERS, menu.currentPage);
		Assert.Equal(1, sounds.ObjMenuError.playCount);
		Assert.True(hint.alpha > 0f);
		Assert.NotEqual(0f, text.localPosition.x);

		for (int i = 1; i < 26; i++) two.OnClick();
		Assert.True(save.gameData.twoPlayersUnlocked);
		Assert.Equal(TestManager.TESTINGLEVEL.VI, save.gameData.singlePlayerLevelUnlocked);
		Host.Run(1f);
		Assert.InRange(logo.color.a, 0.05f, 0.5f);
		Assert.Equal(0f, hint.alpha);

		two.OnClick();
		Assert.Equal(PAGE.START_OR_SELECT, menu.currentPage);
		Assert.True(TitleScreenManager.twoPlayerMode);
		Assert.Equal(1, sounds.ObjTwoPlayer.playCount);
		NoErrors();
	}

	[Fact]
	public void TappingTheLockedButtonOffThePlayersPageNeverCountsTowardsTheCheat () {
		iOSTwoPlayersButton two = null;
		BuildTitle(more: () => {
			GameObject button = Ui("TwoPlayers");
			two = button.AddComponent<iOSTwoPlayersButton>();
			Set(two, "backIMG", button.GetComponent<Image>());
			Set(two, "hintIMG", Obj("Hint", button.transform).AddComponent<CanvasGroup>());
			Set(two, "textTr", Obj("Text", button.transform).AddComponent<RectTransform>());
			Set(two, "lockIMG", Obj("Lock", button.transform).AddComponent<CanvasGroup>());
		});
		for (int i = 0; i < 30; i++) {
			two.OnClick();
			Host.Step();
		}
		Assert.False(save.gameData.twoPlayersUnlocked);
		Assert.Equal(30, sounds.ObjMenuError.playCount);
	}

	[Fact]
	public void UnlockHintShowsOnTheCoverAndIsSavedAsDoneOnceThePlayersPageIsReached () {
		Image img = null;
		CanvasGroup group = null;
		BuildTitle(more: () => {
			GameObject hint = Ui("TwoPlayerUnlockHint");
			img = hint.GetComponent<Image>();
			group = hint.AddComponent<CanvasGroup>();
			Set(hint.AddComponent<TwoPlayerUnlockHint>(), "myIMG", img);
		});
		Assert.False(img.enabled);
		save.gameData.twoPlayersUnlocked = true;
		Host.Run(0.5f);
		Assert.True(img.enabled);
		Assert.True(group.alpha > 0f && group.interactable);
		Assert.False(save.gameData.twoplayersUnlockHintShownDone);

		Drag(-60f);
		Assert.Equal(PAGE.PLAYERS, menu.currentPage);
		Assert.True(save.gameData.twoplayersUnlockHintShownDone);
		save.Load();
		Assert.True(save.gameData.twoplayersUnlockHintShownDone);
		Host.Step();
		Assert.False(img.enabled);
		NoErrors();
	}
}
