using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J32 Credits: the credits scene and its pages (each page's Animator plays its fade and, at its end, calls the page's
// NextPage as an animation event), the skip button, and ToCredits.
public class J32CreditsTests : GameTest {
	CreditPageManager manager;
	Animator thanks, title;
	CreditPage[] pages;

	void CreditsScene () {
		GameObject go = new GameObject("CreditPageManager");
		thanks = Child(go, "Thanks", typeof(Animator)).GetComponent<Animator>();
		title = Child(go, "Title", typeof(Animator)).GetComponent<Animator>();
		pages = new CreditPage[3];
		for (int i = 0; i < 3; i++) {
			GameObject page = Child(go, "Page" + i, typeof(Animator));
			Child(page, "Logo", typeof(SpriteRenderer));
			Child(page, "Names", typeof(TextMesh));
			pages[i] = page.AddComponent<CreditPage>();
		}
		thanks.gameObject.AddComponent<CreditPage>();
		title.gameObject.AddComponent<CreditPage>();
		foreach (Animator anim in go.GetComponentsInChildren<Animator>()) anim.enabled = false;
		manager = go.AddComponent<CreditPageManager>();
		Set(manager, "ThanksAnimator", thanks);
		Set(manager, "TitleAnimator", title);
		new GameObject("CreditSceneManager").AddComponent<CreditSceneManager>();
		new GameObject("FadeEffect").AddComponent<FadeEffect>();
	}

	void OnLoad (Scene scene, LoadSceneMode mode) {
		if (scene.buildIndex == LevelIndex.CREDITS) CreditsScene();
	}

	[Fact]
	public void TheCreditsSceneLoadsTheEndingBehindAndShowsTheTitleThenEachPageInTurn () {
		GameController.isInGame = true;
		Time.timeScale = 0.5f;
		Host.Build(CreditsScene);
		Host.Step();
		Assert.Equal(new[] { LevelIndex.ENDING }, Host.SceneLoads);
		Assert.False(GameController.isInGame);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(thanks.gameObject.activeSelf);
		Assert.True(title.enabled);
		Assert.False(pages[0].GetComponent<Animator>().enabled);

		title.GetComponent<CreditPage>().NextPage();
		Assert.True(pages[0].GetComponent<Animator>().enabled);
		Assert.False(pages[1].GetComponent<Animator>().enabled);
		pages[0].alphaMod = 0.5f;
		Host.Step();
		Assert.Equal(0.5f, pages[0].GetComponentInChildren<SpriteRenderer>().color.a);
		Assert.Equal(0.15f, pages[0].GetComponentInChildren<TextMesh>().color.a, 3);
		Assert.Equal(0f, pages[1].GetComponentInChildren<SpriteRenderer>().color.a);

		pages[0].NextPage();
		pages[1].NextPage();
		Assert.True(pages[2].GetComponent<Animator>().enabled);
		pages[2].NextPage();
		Assert.Equal("Credit Finished", Host.Log[Host.Log.Count - 1]);
		NoErrors();
	}

	SkipButton Skip (bool toTitle, bool toCredits, bool showThank) {
		SkipButton skip = null;
		Host.Build(() => {
			new GameObject("FadeEffect").AddComponent<FadeEffect>();
			GameObject go = new GameObject("SkipButton", typeof(Image), typeof(CanvasGroup), typeof(Button));
			skip = go.AddComponent<SkipButton>();
			Set(skip, "myIMG", go.GetComponent<Image>());
			Set(skip, "textGroup", go.GetComponent<CanvasGroup>());
			Set(skip, "myButton", go.GetComponent<Button>());
			Set(skip, "toTitle", toTitle);
			Set(skip, "toCredits", toCredits);
			Set(skip, "creditShowThank", showThank);
		});
		Host.Step();
		return skip;
	}

	[Fact]
	public void TheSkipButtonShowsForThreeSecondsAfterAKeyAndWhenPressedFadesAndLoadsTheTitle () {
		SkipButton skip = Skip(true, false, false);
		Button button = skip.GetComponent<Button>();
		Assert.False(button.interactable);
		Assert.Equal(0f, skip.GetComponent<CanvasGroup>().alpha);
		Host.PressKey(KeyCode.Space);
		Host.Run(0.5f);
		Assert.False(button.interactable);
		Host.ReleaseKey(KeyCode.Space);
		Host.Step();
		Assert.True(button.interactable);
		Host.Run(1f);
		Assert.Equal(1f, skip.GetComponent<CanvasGroup>().alpha);
		Assert.Equal(0.47f, skip.GetComponent<Image>().color.a, 3);
		Host.Run(2.1f);
		Assert.False(button.interactable);
		Host.Run(1.1f);
		Assert.Equal(0f, skip.GetComponent<CanvasGroup>().alpha);

		skip.OnClick();
		skip.OnClick();
		Host.Run(1f);
		Assert.InRange(FadeEffect.alphaFadeValue, 0.4f, 0.6f);
		Assert.Empty(Host.SceneLoads);
		Host.Run(1.1f);
		Assert.Equal(new[] { LevelIndex.TITLE_SCREEN }, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void ASkipButtonNamingTheCreditsLoadsThemWithTheThanksItAsks () {
		SkipButton skip = Skip(false, true, true);
		skip.OnClick();
		Assert.True(CreditPageManager.showThank);
		Host.Run(2.1f);
		Assert.Equal(new[] { LevelIndex.CREDITS }, Host.SceneLoads);
	}

	[Fact]
	public void ToCreditsFadesAndLoadsTheCreditsOpeningOnTheThanksPage () {
		ToCredits to = null;
		Host.Build(() => {
			new GameObject("FadeEffect").AddComponent<FadeEffect>();
			to = new GameObject("ToCredits").AddComponent<ToCredits>();
			Set(to, "showThank", true);
		});
		SceneManager.sceneLoaded += OnLoad;
		try {
			Host.Step();
			to.OnClick();
			Host.Run(0.3f);
			Assert.Empty(Host.SceneLoads);
			Assert.False(CreditPageManager.showThank);
			Host.Run(0.3f);
			Assert.Equal(LevelIndex.CREDITS, Host.SceneLoads[0]);
			Assert.True(CreditPageManager.showThank);
			Host.Step();
			Assert.True(thanks.gameObject.activeSelf);
			Assert.True(thanks.enabled);
			Assert.False(title.enabled);
		} finally {
			SceneManager.sceneLoaded -= OnLoad;
		}
		NoErrors();
	}
}
