using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// J36 The first prototype game: the title start, steering the two stars, collecting lights and the end.
public class J36PrototypeTests : GameTest {

	[Fact]
	public void TheBlackFadeOfTheBoundaryClearsWhenBComesBackInside () {
		PrototypeLayout p = PrototypeLayout.Build(new Vector3(0, 0, 0), new Vector3(300, 0, 0), l => {
			FadeBoundary fade = new GameObject("FadeBoundary").AddComponent<FadeBoundary>();
			fade.black = new Texture2D(1, 1);
			fade.myPlayer = new[] { l.a, l.b };
		});
		Host.Step();
		Assert.Equal(0.5f, GUI.color.a, 3);

		p.b.position = new Vector3(10, 0, 0);
		Host.Step();
		Assert.Equal(0f, GUI.color.a);
		NoErrors();
	}

	[Fact]
	public void AnyKeyHidesTheTitlesDropsTheStarAndLoadsTheGameAfterTheBlackFade () {
		GameStart start = null;
		Renderer[] titles = new Renderer[3];
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
			cam.tag = "MainCamera";
			string[] names = { "Title", "Title2", "Credits" };
			for (int i = 0; i < 3; i++) titles[i] = new GameObject(names[i]).AddComponent<MeshRenderer>();
			GameObject star = new GameObject("Star", typeof(AudioSource));
			start = star.AddComponent<GameStart>();
			start.starFont = new GUISkin();
			start.Black = new Texture2D(1, 1);
		});
		Host.Run(1f);
		Assert.Equal(0f, start.transform.position.z);
		Assert.True(titles[0].enabled);

		Tap(KeyCode.Space);
		Assert.True(GameStart.GameBegin);
		Assert.All(titles, t => Assert.False(t.enabled));
		Host.Run(4f);
		Assert.True(start.transform.position.z < -10f);
		Assert.Empty(Host.SceneLoads);

		Host.Run(12f);
		Assert.Contains(LevelIndex.TRANSITION, Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void ArrowsSteerAAndItRisesOnlyBesideB () {
		PrototypeLayout p = PrototypeLayout.Build(new Vector3(-30, 0, 0), new Vector3(0, 0, 0), l => {
			new GameObject("FinalPlane");
			l.Control<DragControl>();
		});
		Host.Run(2f);
		Assert.True(p.a.position.z <= 0.5f);

		float ax = p.a.position.x;
		Host.PressKey(KeyCode.RightArrow);
		Host.Run(0.5f);
		Host.ReleaseKey(KeyCode.RightArrow);
		Assert.True(p.a.position.x > ax + 1f);

		p.a.position = new Vector3(p.b.position.x - 1f, 0f, 0f);
		float top = 0f;
		for (int i = 0; i < 30; i++) {
			Host.Step();
			top = Mathf.Max(top, p.a.position.z);
			Assert.True(Mathf.Abs(p.b.position.z - p.a.position.z) <= 0.5f);
		}
		Assert.True(top > 3f);
		NoErrors();
	}

	[Fact]
	public void ALightIsCollectedOnlyWhenBothStarsAreNear () {
		Collectable light = null;
		NewCollect single = null;
		PrototypeLayout p = PrototypeLayout.Build(new Vector3(0, 0, 0), new Vector3(30, 0, 0), l => {
			l.controller.AddComponent<CharControl_upanddown2>();
			GameObject go = new GameObject("Light", typeof(ParticleSystem), typeof(AudioSource));
			go.transform.position = new Vector3(0, 0, 50);
			foreach (string c in new[] { "Spark", "Sphere_spark" }) new GameObject(c, typeof(ParticleSystem)).transform.SetParent(go.transform, false);
			light = go.AddComponent<Collectable>();
			light.collectDistance = 5f;
			GameObject small = new GameObject("SmallLight", typeof(ParticleSystem), typeof(AudioSource));
			small.transform.position = new Vector3(30, 0, 80);
			single = small.AddComponent<NewCollect>();
		});
		p.controller.GetComponent<CharControl_upanddown2>().enabled = false;
		Host.Step();

		p.a.position = new Vector3(0, 0, 49);
		Host.Run(0.5f);
		Assert.Equal(0, Global.collectcount);

		p.b.position = new Vector3(1, 0, 51);
		Host.Step();
		Assert.Equal(1, Global.collectcount);
		Assert.True(light.GetComponent<AudioSource>().enabled);
		Host.Run(1f);
		Assert.Equal(1, Global.collectcount);
		Assert.True(light.transform.position.z > 51f);

		// the older light needs only B
		p.b.position = new Vector3(30, 0, 78);
		Host.Step();
		Assert.Equal(6f, NewCollect.smalllight);
		NoErrors();
	}

	[Fact]
	public void PassingTheEndFadesAndReturnsToSceneZero () {
		EndGame end = null;
		EndLine line = null;
		PrototypeLayout p = PrototypeLayout.Build(new Vector3(0, 0, 0), new Vector3(0, 0, 0), l => {
			new GameObject("FadeEffect").AddComponent<FadeEffect>().fadeTexture = new Texture2D(1, 1);
			GameObject endGo = new GameObject("End");
			endGo.transform.position = new Vector3(0, 0, 500);
			end = endGo.AddComponent<EndGame>();
			end.bTr = l.b;
			line = endGo.AddComponent<EndLine>();
			line.char1 = l.a;
			line.char2 = l.b;
		});
		Host.Run(1f);
		Assert.False(EndGame.gameEnd);
		Assert.False(Global.gameEnd);

		p.a.position = new Vector3(0, 0, 516);
		Host.Step();
		Assert.True(Global.gameEnd);
		Assert.True(Global.TwoPlayer);
		Assert.False(EndGame.gameEnd);

		p.b.position = new Vector3(0, 0, 501);
		Host.Step();
		Assert.True(EndGame.gameEnd);
		Host.Step();
		Assert.False(FadeEffect.fadeIn);
		Host.Run(9f);
		Assert.Empty(Host.SceneLoads);
		Host.Run(1.5f);
		Assert.Equal(new[] { 0 }, Host.SceneLoads.ToArray());
	}

	// NewControl with B just below a floating checkpoint, which lifts B at its vertical cap (10 a second while A is not beside it)
	static PrototypeLayout Lifted (float aX) {
		return PrototypeLayout.Build(new Vector3(aX, 0, 75), new Vector3(0, 0, 75), l => {
			l.Control<NewControl>();
			FloatingCheckPoint checkPoint = Obj("FloatingCheckPoint", new Vector3(0, 0, 100)).AddComponent<FloatingCheckPoint>();
			checkPoint.bTr = l.b;
			Child(checkPoint.gameObject, "FloatingCloud", typeof(ParticleSystem));
		});
	}

	[Fact]
	public void NewControlLiftsBNoFasterThanItsCapWhenAIsFarToTheLeft () {
		PrototypeLayout p = Lifted(-40f);
		float z = p.b.position.z;
		for (int i = 0; i < 90; i++) {
			Host.Step();
			Assert.True(p.b.position.z - z <= 10f / 30f + 0.001f, "B rose " + (p.b.position.z - z) * 30f + " a second");
			z = p.b.position.z;
		}
		Assert.True(z > 85f);
		NoErrors();
	}

	[Fact]
	public void NewControlSlowsBInALaterSnowfallAsInTheFirst () {
		// A keeps far to the right, B's rise shows the snow's slow-down
		PrototypeLayout p = Lifted(80f);
		Host.PressKey(KeyCode.RightArrow);
		System.Func<float> slowest = () => {
			float min = float.MaxValue;
			for (int i = 0; i < 30; i++) {
				float z = p.b.position.z;
				Host.Step();
				min = Mathf.Min(min, (p.b.position.z - z) * 30f);
			}
			return min;
		};
		Host.Run(1.5f);
		NewControl.snowEffectInitial = true;
		float first = slowest();
		NewControl.snowEffectInitial = true;
		float second = slowest();
		Assert.True(first < 8f && second <= first, first + " then " + second);
		NoErrors();
	}

	// CharControlEnergy's B, left alone beside A, drifts away from A as in the sibling controllers
	[Fact]
	public void CharControlEnergyKeepsBAwayFromANearby () {
		PrototypeLayout p = PrototypeLayout.Build(new Vector3(0, 0, 0), new Vector3(3, 0, 0), l => l.Control<CharControlEnergy>());
		Host.Run(1f);
		Assert.True(p.b.position.x > 3f, "B went to " + p.b.position.x);
		NoErrors();
	}
}
