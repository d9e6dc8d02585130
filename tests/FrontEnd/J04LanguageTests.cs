using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J04 Language: the selectors show the child named after the saved language; the title's language buttons save it.
public class J04LanguageTests : GameTest {
	static readonly LANGUAGE[] Languages = { LANGUAGE.CN, LANGUAGE.EN, LANGUAGE.CNT };
	SaveAndLoad save;
	GameObject go;
	SpriteRenderer sprite;
	MeshRenderer mesh;
	Image ui;

	void BuildSelectors (SystemLanguage system) {
		Host.Language = system;
		Host.Build(() => {
			save = Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			go = Selector("Title", null);
			go.AddComponent<GOLanguageSelect>();
			sprite = (SpriteRenderer)Selector("Hint", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			sprite.gameObject.AddComponent<SpriteLanguageSelect>();
			mesh = Selector("Label", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
			mesh.gameObject.AddComponent<TextMeshLanguageSelect>();
			ui = Selector("Button", typeof(Image)).GetComponent<Image>();
			ui.gameObject.AddComponent<UIImageLanguageSelect>();
		});
	}

	static GameObject Selector (string name, Type part) {
		GameObject parent = new GameObject(name, typeof(RectTransform));
		if (part != null) parent.AddComponent(part);
		foreach (LANGUAGE lang in Languages) {
			GameObject child = new GameObject(lang.ToString(), typeof(RectTransform));
			child.transform.SetParent(parent.transform, false);
			if (part != null) child.AddComponent(part);
		}
		return parent;
	}

	static T Child<T> (Component parent, LANGUAGE lang) where T : Component {
		return parent.transform.Find(lang.ToString()).GetComponent<T>();
	}

	void AssertShown (LANGUAGE shown) {
		foreach (LANGUAGE lang in Languages) {
			Assert.Equal(lang == shown, go.transform.Find(lang.ToString()).gameObject.activeSelf);
			Assert.Equal(lang == shown, Child<SpriteRenderer>(sprite, lang).enabled);
			Assert.Equal(lang == shown, Child<MeshRenderer>(mesh, lang).enabled);
		}
	}

	static float Alpha (Image parent, LANGUAGE lang) {
		return Child<Image>(parent, lang).color.a;
	}

	[Fact]
	public void OnlyTheChildOfTheSavedLanguageIsShownAndTheUIImageFadesToIt () {
		BuildSelectors(SystemLanguage.Chinese);
		sprite.color = new Color(1f, 1f, 1f, 0.3f);
		Host.Step();
		AssertShown(LANGUAGE.CN);
		Assert.Equal(1f, Alpha(ui, LANGUAGE.CN));
		Assert.Equal(0f, Alpha(ui, LANGUAGE.EN));
		Assert.Equal(0.3f, Child<SpriteRenderer>(sprite, LANGUAGE.EN).color.a);

		save.SetLanguage(LANGUAGE.EN);
		Host.Run(0.6f);
		AssertShown(LANGUAGE.EN);
		Assert.Equal(0.6f, Alpha(ui, LANGUAGE.EN), 2);
		Assert.Equal(0f, Alpha(ui, LANGUAGE.CN));
		Host.Run(0.4f);
		Assert.Equal(1f, Alpha(ui, LANGUAGE.EN));

		save.SetLanguage(LANGUAGE.CNT);
		Host.Run(1f);
		AssertShown(LANGUAGE.CNT);
		Assert.Equal(1f, Alpha(ui, LANGUAGE.CNT));
		Assert.Equal(0f, Alpha(ui, LANGUAGE.EN));
		NoErrors();
	}

	[Fact]
	public void AHiddenParentHidesEveryLanguage () {
		BuildSelectors(SystemLanguage.English);
		Host.Step();
		sprite.enabled = false;
		mesh.enabled = false;
		ui.enabled = false;
		Host.Run(0.6f);
		foreach (LANGUAGE lang in Languages) {
			Assert.False(Child<SpriteRenderer>(sprite, lang).enabled);
			Assert.False(Child<MeshRenderer>(mesh, lang).enabled);
			Assert.Equal(0f, Alpha(ui, lang));
		}
	}

	static readonly string[] MenuSounds = {
		"MenuPad1", "MenuPad2", "MenuPad3", "MenuSpin", "Start", "NewGame1", "NewGame2", "Continue1", "Continue2", "Chapter",
		"ChapterI-1", "ChapterI-2", "ChapterII-1", "ChapterII-2", "ChapterIII-1", "ChapterIII-2", "ChapterIV-1", "ChapterIV-2",
		"ChapterV-1", "ChapterV-2", "ChapterVI-1", "ChapterVI-2", "SinglePlayer", "TwoPlayer", "HugMode", "SideMode", "Error"
	};

	// the title's language page: each button sits under its back image (parent.parent) and has its text image
	static iOSLanguageSelect LanguageButton (LANGUAGE lang, Transform page) {
		GameObject back = new GameObject("Back" + lang, typeof(RectTransform));
		back.transform.SetParent(page, false);
		back.AddComponent<Image>().color = new Color(1f, 1f, 1f, 0.8f);
		GameObject row = new GameObject("Row", typeof(RectTransform));
		row.transform.SetParent(back.transform, false);
		GameObject button = new GameObject(lang.ToString(), typeof(RectTransform));
		button.transform.SetParent(row.transform, false);
		iOSLanguageSelect select = button.AddComponent<iOSLanguageSelect>();
		Set(select, "myLanguage", lang);
		Set(select, "myTextImage", button.AddComponent<Image>());
		return select;
	}

	static LANGUAGE SavedLanguage () {
		return (LANGUAGE)BitConverter.ToInt32(File.ReadAllBytes(Application.persistentDataPath + "/gameData.dat"), 20);
	}

	[Fact]
	public void LanguageButtonSavesItsLanguageAndPlaysItsSound () {
		Host.Language = SystemLanguage.English;
		MenuAudioManager audio = null;
		iOSLanguageSelect cn = null, en = null, cnt = null;
		Host.Build(() => {
			Obj("SaveAndLoad").AddComponent<SaveAndLoad>();
			GameObject menuAudio = Obj("MenuAudioManager");
			foreach (string sound in MenuSounds) Obj(sound, menuAudio.transform).AddComponent<AudioSource>();
			audio = menuAudio.AddComponent<MenuAudioManager>();
			Transform page = Obj("LanguagePage").transform;
			cn = LanguageButton(LANGUAGE.CN, page);
			en = LanguageButton(LANGUAGE.EN, page);
			cnt = LanguageButton(LANGUAGE.CNT, page);
		});
		Host.Step();

		cn.OnClick();
		Assert.Equal(LANGUAGE.CN, SavedLanguage());
		Assert.Equal(1, audio.ObjNewGame1.playCount);
		Host.Run(1f);
		Assert.Equal(1f, Get<Image>(cn, "myTextImage").color.a);
		Assert.Equal(0.8f, cn.transform.parent.parent.GetComponent<Image>().color.a, 4);
		Assert.Equal(0.5f, Get<Image>(en, "myTextImage").color.a);
		Assert.Equal(0.4f, en.transform.parent.parent.GetComponent<Image>().color.a, 4);

		cnt.OnClick();
		Assert.Equal(LANGUAGE.CNT, SavedLanguage());
		Assert.Equal(1, audio.ChapterI1.playCount);
		en.OnClick();
		Assert.Equal(LANGUAGE.EN, SavedLanguage());
		Assert.Equal(1, audio.ChapterII1.playCount);
		NoErrors();
	}

	[Fact]
	public void TheShareMessageIsChineseForSimplifiedChineseOnly () {
		BuildSelectors(SystemLanguage.ChineseSimplified);
		Assert.StartsWith("《双子》", LocalizedText.shareScreenshotMessage);
		save.SetLanguage(LANGUAGE.CNT);
		Assert.StartsWith("A poetic journey of two stars.", LocalizedText.shareScreenshotMessage);
	}
}
