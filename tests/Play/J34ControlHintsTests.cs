using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// J34 Control hints and tutorials: the iOS hints (iOS_FollowingButton on iOS_ControlUIParent), KeyBoardUI, PS4UI,
// MinimalismControl, CameraAppear with its area and height triggers, FlyHintManager, HintCollect and Tutorial.
public class J34ControlHintsTests : GameTest {
	static void Hold (KeyCode key, float seconds) {
		Host.PressKey(key);
		Host.Run(seconds);
		Host.ReleaseKey(key);
	}

	static Image Hint (string name, bool isLeft) {
		GameObject go = Obj(name);
		Image img = go.AddComponent<Image>();
		Set(go.AddComponent<iOS_FollowingButton>(), "isLeft", isLeft);
		return img;
	}

	[Fact]
	public void TheTouchHintsAppearOnLandingFollowTheInputHideAboveTheirHeightOnceBothSidesWereUsedAndRefresh () {
		Image left = null, right = null;
		Flight f = Flight.Build(new Vector3(0f, 0f, 20f), new Vector3(60f, 0f, 1f), fl => {
			left = Hint("LeftHint", true);
			right = Hint("RightHint", false);
		});
		Host.Run(1f);
		Assert.False(CharacterManager.reachGround);
		Assert.Equal(0f, left.color.a);

		Host.Run(2.5f);
		Assert.True(CharacterManager.reachGround);
		Assert.Equal(0.5f, left.color.a, 3);
		Assert.Equal(0.5f, right.color.a, 3);
		Hold(KeyCode.LeftArrow, 0.6f);
		Assert.Equal(1f, left.color.a, 3);
		Assert.Equal(0.5f, right.color.a, 3);
		Hold(KeyCode.RightArrow, 0.6f);
		Assert.Equal(0.5f, left.color.a, 3);
		Assert.Equal(1f, right.color.a, 3);

		f.FlyTogether(40f, () => f.b.position.z > 170f, 0.1f);
		Assert.Equal(0.5f, left.color.a, 2);
		f.FlyTogether(4f, null, 0.1f);
		Assert.True(f.b.position.z > 180f);
		Assert.InRange(left.color.a, 0.3f, 0.45f);

		// a refresh (a new control scheme, a long pause) shows them again
		iOS_ControlUIParent.RefresAllUI();
		Host.Run(1f);
		Assert.Equal(0.5f, left.color.a, 3);
		NoErrors();
	}

	[Fact]
	public void KeyboardAndPadHintsShowWhileALandedNearThemAndTheMinimalHintUntilAnArrow () {
		SpriteRenderer keyboard = null, pad = null;
		MinimalismControl minimal = null;
		Flight f = Flight.Build(new Vector3(0f, 0f, 10f), new Vector3(-150f, 0f, 1f), fl => {
			GameObject k = Obj("KeyBoardUI");
			keyboard = Obj("KeyboardArrow", k.transform).AddComponent<SpriteRenderer>();
			k.AddComponent<KeyBoardUI>();
			GameObject p = Obj("PS4UI");
			pad = Obj("KeyboardArrow", p.transform).AddComponent<SpriteRenderer>();
			p.AddComponent<PS4UI>();
			minimal = Obj("MinimalismControl").AddComponent<MinimalismControl>();
			minimal.playerTr = fl.a;
			minimal.controlTexture = new Texture2D(4, 4);
		});
		Host.Frames(5);
		Assert.Equal(0f, keyboard.color.a);
		Assert.Equal(0f, pad.color.a);
		Assert.True(Get<float>(minimal, "alpha") > 0.1f);

		Host.Run(2.5f);
		Assert.True(keyboard.color.a > 0f);
		Assert.True(pad.color.a > 0.9f);
		Assert.True(Get<float>(minimal, "alpha") > 0.4f);

		Hold(KeyCode.RightArrow, 5f);
		Assert.True(f.a.position.x > 30f);
		Assert.Equal(0f, keyboard.color.a);
		Assert.Equal(0f, pad.color.a);
		Assert.True(Get<float>(minimal, "alpha") < 0.01f);
		NoErrors();
	}

	[Fact]
	public void TheCameraIconShowsWhenTheCameraReachesAnAreaTriggerAndNotForAnotherStagesHeightTrigger () {
		GameObject icon = null, area = null, height = null;
		Image iconImage = null;
		Flight f = Flight.Build(new Vector3(0f, 0f, 2f), new Vector3(3f, 0f, 4f), fl => {
			icon = Obj("CamIcon");
			iconImage = icon.AddComponent<Image>();
			CameraAppear appear = Obj("CameraAppear").AddComponent<CameraAppear>();
			Set(appear, "camIconIMG", iconImage);
			Set(appear, "camIconGO", icon);
			area = Obj("AreaTrigger", new Vector3(0f, 0f, 120f));
			area.transform.localScale = new Vector3(10f, 1f, 10f);
			Set(area.AddComponent<AreaTriggerCameraAppear>(), "ignoreStage", true);
			height = Obj("HeightTrigger", new Vector3(0f, 0f, 60f));
			Set(height.AddComponent<HeightTriggerCameraAppear>(), "myStage", CharacterManager.STAGE.V);
		});
		Host.Step();
		Assert.False(icon.activeSelf);
		f.FlyTogether(20f, () => icon.activeSelf, 0.1f);
		Assert.True(icon.activeSelf);
		Assert.True(area == null);
		Assert.True(height != null);
		// the trigger's near edge (115) within the screen and its 20% margin
		Assert.InRange(f.cam.transform.position.z, 74.5f, 77f);
		Host.Run(2f, 0.1f);
		Assert.True(iconImage.color.a > 0f);
		Host.Run(20f, 0.1f);
		Assert.False(icon.activeSelf);
		NoErrors();
	}

	[Fact]
	public void TheFlyHintShowsAfter30SecondsWithoutFlyingInStageOneAndFinishesOnceTheStarsHaveFlown () {
		GameObject hint = null;
		Image icon = null, touchArea = null;
		CanvasGroup text = null;
		Flight f = Flight.Build(new Vector3(-60f, 0f, 1f), new Vector3(60f, 0f, 1f), fl => {
			hint = Obj("FlyHint");
			FlyHintManager manager = hint.AddComponent<FlyHintManager>();
			icon = Obj("Icon", hint.transform).AddComponent<Image>();
			text = Obj("Text", hint.transform).AddComponent<CanvasGroup>();
			touchArea = Obj("TouchArea", hint.transform).AddComponent<Image>();
			Set(manager, "iconIMG", icon);
			Set(manager, "TextIMG", text);
			Set(manager, "touchAreaIMG", touchArea);
		});
		Host.Step();
		CharacterManager.gameStage = CharacterManager.STAGE.I; // a run in stage I, as J12 reaches it
		// B comes over and they fly a little at first: the hint counts the time not flown
		float notFlown = 0f;
		for (float t = 0f; t < 45f && !touchArea.raycastTarget; t += 0.1f) {
			Assert.Equal(0f, icon.color.a);
			Host.Step(0.1f);
			if (!f.cm.Elevating()) notFlown += 0.1f;
		}
		Assert.InRange(notFlown, 29.8f, 30.6f);
		Assert.True(icon.color.a > 0f);

		hint.GetComponent<FlyHintManager>().ClickToText();
		Host.Run(1f, 0.1f);
		Assert.True(text.alpha > 0f);
		f.FlyTogether(40f, () => hint == null, 0.1f);
		Assert.True(hint == null);
		Assert.True(f.cm.Elevating());
		NoErrors();
	}

	[Fact]
	public void TheCollectHintPointsAtTheNearestOffScreenStarAndHidesWhenItIsOnScreen () {
		HintCollect hint = null;
		SpriteRenderer lens = null;
		GameObject onScreen = null, right = null;
		Host.Build(() => {
			GameObject cam = Obj("Main Camera", new Vector3(0f, 50f, 0f));
			cam.tag = "MainCamera";
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			cam.AddComponent<Camera>();
			Transform stars = Obj("Stars").transform;
			onScreen = Obj("OnScreen", new Vector3(10f, 0f, 5f), stars);
			right = Obj("Right", new Vector3(200f, 0f, 0f), stars);
			Obj("Left", new Vector3(-300f, 0f, 0f), stars);
			lens = Obj("Lens").AddComponent<SpriteRenderer>();
			hint = Obj("HintCollect").AddComponent<HintCollect>();
			hint.myplayer = Obj("Player").transform;
			hint.mylens = lens.transform;
			hint.starParent = stars;
		});
		Host.Run(0.5f);
		Assert.False(lens.enabled);

		// the stars are collected one by one
		Object.Destroy(onScreen);
		Host.Run(0.5f);
		Assert.True(lens.enabled);
		Assert.InRange(lens.color.a, 0.3f, 0.5f);
		Vector3 edge = Camera.main.ViewportToWorldPoint(new Vector3(1f, 0f, 50f));
		Assert.Equal(edge.x, hint.transform.position.x, 2);
		Assert.Equal(0f, hint.transform.position.z, 2);

		Object.Destroy(right);
		Host.Frames(2);
		Assert.Equal(-edge.x, hint.transform.position.x, 2);
		NoErrors();
	}

	[Fact]
	public void TheTutorialLevelFadesToTheNextSceneOnlyOnceAClimbsPast1600 () {
		SceneManager.sceneNames[0] = "TutorialTest";
		try {
			Transform a = null;
			Tutorial tutorial = null;
			Host.Build(() => {
				a = Obj("Char1").transform;
				Obj("Char2", new Vector3(20f, 0f, 0f));
				tutorial = Obj("Tutorial").AddComponent<Tutorial>();
				tutorial.TutoFont = new GUISkin();
				tutorial.Black = new Texture2D(2, 2);
			});
			Host.Run(7f);
			Assert.Contains("Press \u2190 \u2192 to control", GUI.labels);
			Assert.Equal(0f, Get<float>(tutorial, "alphaFadeValue"));
			Assert.Empty(Host.SceneLoads);

			a.position = new Vector3(0f, 0f, 1700f);
			Host.Run(3f);
			Assert.InRange(Get<float>(tutorial, "alphaFadeValue"), 0.4f, 0.6f);
			Host.Run(3.5f);
			Assert.Equal(new[] { 2 }, Host.SceneLoads);
		} finally {
			SceneManager.sceneNames.Remove(0);
		}
		NoErrors();
	}
}
