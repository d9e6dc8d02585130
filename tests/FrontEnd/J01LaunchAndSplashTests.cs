using System;
using UnityEngine;
using Xunit;

// J01 Launch and splash: scene 0 as the start builds it (GameLaunch, SaveAndLoad, FadeEffect, ResolutionManager,
// two SplashPages with a placeholder sprite, HealthyCaution under the first, DeviceWarning).
public class J01LaunchAndSplashTests : GameTest {
	SplashPage logo, studio;
	GameObject caution;
	Transform splash;
	SpriteRenderer warning;
	SaveAndLoad save;

	void BuildSplash () {
		Host.Build(() => {
			Obj("GameLaunch").AddComponent<GameLaunch>();
			save = Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			Obj("FadeEffect").AddComponent<FadeEffect>().fadeTexture = new Texture2D(1, 1);
			splash = Obj("Splash").transform;
			logo = Page("Logo");
			studio = Page("Studio");
			Set(logo, "selfActivated", true);
			Set(logo, "nextScript", studio);
			caution = Obj("HealthyCaution", logo.transform);
			caution.AddComponent<SpriteRenderer>();
			caution.AddComponent<HealthyCaution>();
			Set(Obj("ResolutionManager").AddComponent<ResolutionManager>(), "splashTr", splash);
			GameObject dw = Obj("DeviceWarning");
			warning = dw.AddComponent<SpriteRenderer>();
			Set(dw.AddComponent<DeviceWarning>(), "myRdr", warning);
		});
	}

	SplashPage Page (string name) {
		GameObject page = Obj(name, splash);
		Obj("Sprite", page.transform).AddComponent<SpriteRenderer>();
		return page.AddComponent<SplashPage>();
	}

	static float SpriteAlpha (SplashPage page) {
		return page.transform.Find("Sprite").GetComponent<SpriteRenderer>().color.a;
	}

	static void Launch (string bundleId) {
		Host.BundleId = bundleId;
		TapDB.calls.Clear();
		Host.Build(() => Obj("GameLaunch").AddComponent<GameLaunch>());
		Host.Step();
	}

	[Fact]
	public void PagesFadeInAndOutInTurnThenTheFadeOutLoadsTheTitle () {
		BuildSplash();
		Host.Run(0.8f);
		Assert.Equal(SplashPage.STATE.TO_FULL, logo.myState);
		Assert.Equal(1f, logo.alphaMod);
		Assert.Equal(1f, SpriteAlpha(logo));
		Assert.Equal(0f, SpriteAlpha(studio));
		Assert.False(caution.activeSelf);
		Assert.Equal(0f, warning.color.a);

		Host.Run(0.6f);
		Assert.Equal(SplashPage.STATE.TO_DARK, logo.myState);
		Assert.InRange(SpriteAlpha(logo), 0.05f, 0.95f);
		Assert.Equal(SplashPage.STATE.NONE, studio.myState);

		Host.Run(0.6f);
		Assert.Equal(0f, SpriteAlpha(logo));
		Assert.False(logo.enabled);
		Assert.Equal(SplashPage.STATE.TO_FULL, studio.myState);
		Assert.True(FadeEffect.fadeIn);

		Host.Run(1f);
		Assert.Equal(SplashPage.STATE.TO_DARK, studio.myState);
		Assert.False(FadeEffect.fadeIn);
		Assert.True(FadeEffect.alphaFadeValue > 0f);
		Assert.Empty(Host.SceneLoads);

		Host.Run(0.6f);
		Assert.Equal(new[] { LevelIndex.TITLE_SCREEN }, Host.SceneLoads);
		Assert.True(logo == null);
		Assert.True(save != null);
		NoErrors();
	}

	[Fact]
	public void AnyKeySkipsThePageToItsFade () {
		BuildSplash();
		Host.Run(0.3f);
		Tap(KeyCode.Return);
		Assert.Equal(SplashPage.STATE.TO_DARK, logo.myState);
		Host.Run(0.5f);
		Assert.Equal(SplashPage.STATE.TO_FULL, studio.myState);
	}

	[Fact]
	public void TapTapAndGoogleBuildsTellTapDBOfTheirChannelWithOneKeptUuid () {
		Launch("soltador.geminimes.gemini");
		string uuid = PlayerPrefs.GetString("uuid");
		Assert.True(Guid.TryParse(uuid, out _));
		Assert.Equal(new[] { "onStart YOUR_TAPDB_APP_ID TapTap", "setUser " + uuid + " TGTTypeAnonymous host" }, TapDB.calls);

		// a second start on the same device
		string path = Host.PersistentDataPath;
		Host.Reset();
		Host.PersistentDataPath = path;
		Launch("com.xd.gemini.google");
		Assert.Equal(new[] { "onStart YOUR_TAPDB_APP_ID Google", "setUser " + uuid + " TGTTypeAnonymous host" }, TapDB.calls);
	}

	[Fact]
	public void OtherBuildsTellTapDBNothingAndTheAndroidBridgeIsAskedWithoutError () {
		AndroidJavaObject.calls.Clear();
		Launch("com.xd.gemini");
		Assert.Empty(TapDB.calls);
		Assert.False(PlayerPrefs.HasKey("uuid"));
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.initAndroidPermissionCheck", AndroidJavaObject.calls);
		NoErrors();
	}

	[Fact]
	public void ATallScreenIsSetTo768AndTheSplashScaledOnce () {
		Host.ScreenWidth = 1920;
		Host.ScreenHeight = 1080;
		Transform first = null, second = null;
		Host.Build(() => {
			first = Obj("Splash").transform;
			Set(Obj("ResolutionManager").AddComponent<ResolutionManager>(), "splashTr", first);
		});
		Host.Step();
		Assert.Equal(1365, Screen.width);
		Assert.Equal(768, Screen.height);
		Assert.Equal(0.65f, first.localScale.x, 4);

		// a screen of 768 is not taller: left as it is
		Host.Build(() => {
			second = Obj("Splash2").transform;
			Set(Obj("ResolutionManager2").AddComponent<ResolutionManager>(), "splashTr", second);
		});
		Host.Step();
		Assert.Equal(1f, second.localScale.x);
		Assert.Equal(1365, Screen.width);
	}

	[Fact]
	public void HealthyCautionStaysOnlyForChinese () {
		Host.Language = SystemLanguage.ChineseSimplified;
		BuildSplash();
		Host.Step();
		Assert.True(caution.activeSelf);

		save.SetLanguage(LANGUAGE.CNT);
		GameObject other = null;
		Host.Build(() => other = Obj("HealthyCaution2").AddComponent<HealthyCaution>().gameObject);
		Host.Step();
		Assert.False(other.activeSelf);
	}

	[Fact]
	public void AnUnsupportedDeviceShowsTheWarningAndNoSplash () {
		ResolutionManager.supportDevice = false;
		Host.ScreenHeight = 1080;
		Host.Language = SystemLanguage.Chinese;
		BuildSplash();
		Host.Run(1.5f);
		Assert.Equal(1f, warning.color.a);
		Assert.Equal(SplashPage.STATE.NONE, logo.myState);
		Assert.Equal(0f, SpriteAlpha(logo));
		Assert.False(caution.activeSelf);
		Assert.Equal(1080, Screen.height);
		Assert.Equal(Vector3.one, splash.localScale);
		Assert.Empty(Host.SceneLoads);
	}
}
