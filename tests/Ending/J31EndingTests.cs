using UnityEngine;
using Xunit;
using static EndingLayout;

// J31 Ending: CharacterManager's EndState from MIRRORCROSS to END and the credits load, and the ending scene's
// constellation, stations, pillars and tower.
public class J31EndingTests : GameTest {
	static readonly Vector3 Top = new Vector3(40f, 0f, 10200f);

	static Flight Ending (System.Action<Flight> extra) {
		return Level(CharacterManager.STAGE.END, new Vector3(0f, 0f, 10000f), new Vector3(5f, 0f, 10010f), fl => {
			Flight.Mark("EndToFadeMark", 10100f);
			Flight.Mark("EndTowerTop", 0f).position = Top;
			extra(fl);
		});
	}

	static CharacterManager.EndState State { get { return CharacterManager.endState; } }

	[Fact]
	public void ThePairCrossesRisesToTheTowerTopLightsTheConstellationAndTheCreditsLoad () {
		GameObject button = null;
		ActiveTransformer transformer = null;
		SpriteRenderer star = null, towerLight = null;
		ParticleSystem starDust = null;
		Animator anim = null;
		Flight f = Ending(fl => {
			new GameObject("FadeEffect").AddComponent<FadeEffect>();
			GameObject toCredits = new GameObject("EndToCredits");
			button = Child(toCredits, "Button");
			Set(toCredits.AddComponent<EndToCredits>(), "buttonGO", button);
			GameObject tr = Obj("Transformer", Top + new Vector3(0f, 0f, 250f));
			foreach (string part in new[] { "TransSymbol", "Middle1", "Middle2", "Middle3" }) Child(tr, part, typeof(SpriteRenderer));
			transformer = tr.AddComponent<ActiveTransformer>();
			GameObject s = Child(tr, "EndStar", typeof(SpriteRenderer));
			star = s.GetComponent<SpriteRenderer>();
			s.AddComponent<EndStarLighted>();
			GameObject tower = new GameObject("EndTower");
			towerLight = Child(tower, "Light", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
			Set(tower.AddComponent<EndTowerLightUp>(), "centerStarRdr", star);
			starDust = new GameObject("EndStarParticle", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
			starDust.enableEmission = false;
			starDust.gameObject.AddComponent<EndStarParticle>();
			anim = new GameObject("EndingAnimation", typeof(Animator)).GetComponent<Animator>();
			anim.enabled = false;
			anim.gameObject.AddComponent<EndingAnimationStart>();
		});
		Transition.Follow(() => {
			Host.Step();
			Assert.Equal(CharacterManager.EndState.MIRRORCROSS, State);
			Until(() => State == CharacterManager.EndState.STRAIGHTUP, 15f);
			Assert.True(f.b.position.z > 10100f);
			Assert.Equal(Top.x, Get<float>(f.cm, "mirrorAxisX"), 1);

			Until(() => State == CharacterManager.EndState.LIGHTENED, 15f);
			Assert.Equal(10f, GetStatic<float>(typeof(CameraManager), "tiltXSet"));
			Assert.False(button.activeSelf);
			Assert.False(towerLight.enabled);
			Host.Step();
			Assert.True(anim.enabled);
			float lit = Time.time;
			Until(() => CharacterManager.endZoomProcessRatio == 1f, 13f);
			Assert.InRange(Time.time - lit, 11.8f, 12.2f);
			Assert.True(Vector3.Distance(f.a.position, Top) < 0.5f && Vector3.Distance(f.b.position, Top) < 0.5f);
			Host.Step();
			Assert.True(button.activeSelf);
			Assert.True(CharacterManager.endLightenedRange > 250f);
			Assert.True(star.color.a > 0f);
			Assert.Equal(star.color.a, towerLight.color.a, 3);
			Assert.True(towerLight.enabled);
			Assert.True(transformer.TransActivated);
			Assert.False(starDust.enableEmission);
			Assert.False(CreditPageManager.showThank);

			Until(() => State == CharacterManager.EndState.END, 21f);
			Assert.InRange(Time.time - lit, 31.8f, 32.3f);
			Assert.True(CreditPageManager.showThank);
			Assert.True(starDust.enableEmission);
			Host.Run(1f);
			Assert.InRange(FadeEffect.alphaFadeValue, 0.4f, 0.6f);
			Assert.Empty(Host.SceneLoads);
			Host.Run(1.2f);
			Assert.Equal(new[] { LevelIndex.TRANSITION, LevelIndex.CREDITS }, Host.SceneLoads);
		});
		NoErrors();
	}

	static EndPillarLineBeamState Beam (string name) {
		GameObject beam = new GameObject(name, typeof(SpriteRenderer), typeof(ParticleSystem));
		EndPillarLineBeamState state = beam.AddComponent<EndPillarLineBeamState>();
		state.energyPar = beam.GetComponent<ParticleSystem>();
		state.beamRdrs = new[] { Child(beam, "Beam", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>() };
		return state;
	}

	[Fact]
	public void TheStationLightsItsBeamsAndTheStationTowerTopAndPillarRiseAsBPasses () {
		EndStationManager station = null;
		Transform moving = null, towerTop = null, pillar = null;
		Flight f = Ending(fl => {
			Flight.Mark("EndingTowerBottom", 10020f);
			GameObject st = Obj("Station", new Vector3(0f, 0f, 10060f));
			station = st.AddComponent<EndStationManager>();
			station.crystalTr = Child(st, "Crystal", typeof(SpriteRenderer)).transform;
			station.zAhead = 10f;
			station.upBeamDelay = 1f;
			station.downBeamScript = Beam("DownBeam");
			station.upBeamScript = Beam("UpBeam");
			moving = Child(st, "Platform").transform;
			TransformEndStation move = moving.gameObject.AddComponent<TransformEndStation>();
			move.moveDist = new Vector3(0f, 0f, 20f);
			move.delay = 0.5f;
			towerTop = Obj("TowerTop", new Vector3(0f, 0f, 10150f)).transform;
			towerTop.gameObject.AddComponent<TowerTopGrow>().deltaHeight = 50f;
			pillar = new GameObject("Pillar").transform;
			pillar.gameObject.AddComponent<PillarMovingClose>();
		});
		f.a.position = new Vector3(0f, 0f, 9990f);
		f.b.position = new Vector3(5f, 0f, 10030f);
		Host.Step();
		Assert.Equal(-200f + 200f * (f.b.position.z - 10020f) / 180f, pillar.position.y, 1);
		Assert.Equal(10100f, towerTop.position.z, 1);
		Assert.Equal(EndStationManager.STATE.NONE, station.myState);
		Assert.InRange(station.crystalTr.GetComponent<SpriteRenderer>().color.a, 0f, 0.1f);

		Until(() => station.myState == EndStationManager.STATE.LIT, 10f);
		Assert.True(f.b.position.z > 10050f);
		Assert.Equal(EndPillarLineBeamState.STATE.FULL, station.downBeamScript.myState);
		Assert.Equal(EndPillarLineBeamState.STATE.NONE, station.upBeamScript.myState);
		Host.Run(1.2f);
		Assert.Equal(EndPillarLineBeamState.STATE.DARK, station.upBeamScript.myState);
		Assert.True(station.downBeamScript.lineAlpha > 0.5f);
		Assert.Equal(0.5f, station.crystalTr.GetComponent<SpriteRenderer>().color.a, 2);
		Host.Run(3f);
		Assert.Equal(10080f, moving.position.z, 0);
		Until(() => Get<bool>(towerTop.GetComponent<TowerTopGrow>(), "finish"), 10f);
		Assert.Equal(10150f, towerTop.position.z);
		Assert.True(f.b.position.z > 10100f);
		NoErrors();
	}
}
