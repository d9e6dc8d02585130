using UnityEngine;
using Xunit;

// J15 Hits, faint and checkpoints: CharacterManager's hits and faint, BlackGating's myst and a LightStar's light,
// CheckPointNew, FloatingCheckPoint and constellationCheckpoint with its wholeConstellationIgnite.
public class J15HitsAndCheckpointsTests : GameTest {
	static Flight Fly (Vector3 a, Vector3 b, System.Action<Flight> extra = null) {
		Flight f = Flight.Build(a, b, extra);
		Host.Step();
		return f;
	}

	[Fact]
	public void AHitOnBCapsItsRiseAndEndsAfterItsTimeOnceTheStarsAreClose () {
		Flight f = Fly(new Vector3(0f, 0f, 2f), new Vector3(3f, 0f, 4f));
		Host.Frames(20);
		Assert.True(CharacterManager.upSpeed[1] > 5f);

		CharacterManager.HitStart(1);
		Host.Step();
		Assert.True(CharacterManager.isHit[1]);
		Assert.False(CharacterManager.isHit[0]);
		Assert.Equal(-5f, CharacterManager.upSpeed[1]);
		Assert.False(f.cm.Elevating());

		Host.Run(2.8f);
		Assert.True(CharacterManager.isHit[1]);
		Host.Run(0.4f);
		Assert.False(CharacterManager.isHit[1]);
		Assert.True(f.cm.Elevating());
		NoErrors();
	}

	[Fact]
	public void AHitLastsWhileTheStarsAreApartOneStarAtATimeAndForceEndEndsIt () {
		Fly(new Vector3(-60f, 0f, 1f), new Vector3(60f, 0f, 1f));
		CharacterManager.HitStart(1);
		Host.Step();
		CharacterManager.HitStart(0);
		Host.Step();
		Assert.True(CharacterManager.isHit[1]);
		Assert.False(CharacterManager.isHit[0]);

		Host.Run(4f);
		Assert.True(CharacterManager.isHit[1]);
		CharacterManager.HitForceEnd(1);
		Host.Step();
		Assert.False(CharacterManager.isHit[1]);
		NoErrors();
	}

	[Fact]
	public void InsideADarkMystAFaintsAndRecoversInALitStarsLight () {
		Flight f = Fly(new Vector3(-30f, 0f, 1f), new Vector3(30f, 0f, 1f), fl => {
			GameObject myst = Obj("BlackGating");
			myst.AddComponent<BlackGating>();
			Child(myst, "Bottom").transform.position = new Vector3(0f, 0f, -50f);
			Child(Child(myst, "BlackMask"), "Black", typeof(SpriteRenderer));
		});
		Transform halo = f.a.Find("Halo");
		Host.Step();
		Assert.True(CharacterManager.isInMyst);
		Host.Run(3.1f);
		Assert.True(Get<bool>(f.cm, "isFaint"));
		Assert.Equal(0.3f, halo.localScale.x, 3);

		Host.Build(() => {
			GameObject light = Obj("LightStar", new Vector3(0f, 0f, 10f));
			light.tag = "DarkAreaLight";
			light.AddComponent<IntentionTarget>();
			foreach (string s in new[] { "StarSprite", "Light_Front", "Light_Back" }) Child(light, s, typeof(SpriteRenderer));
			foreach (string m in new[] { "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark4" }) Obj(m);
			LightStar star = light.AddComponent<LightStar>();
			star.myState = LightStar.STATE.FULL;
			star.isTop = true;
		});
		// a lit star looks for the screen every 20 frames
		Host.Run(2f);
		Assert.False(Get<bool>(f.cm, "isFaint"));
		Assert.True(halo.localScale.x > 0.9f);
		Host.Run(3f);
		Assert.Equal(2f, halo.localScale.x, 3);
		NoErrors();
	}

	[Fact]
	public void AnActivatedCheckPointRaisesTheFloorPushesTheStarsUpAndZoomsOutOnce () {
		Flight f = Fly(new Vector3(0f, 0f, 2f), new Vector3(3f, 0f, 4f), fl => {
			Obj("CheckPoint", new Vector3(0f, 0f, 150f)).AddComponent<CheckPointNew>().selfActivating = true;
			Obj("FarCheckPoint", new Vector3(0f, 0f, 400f)).AddComponent<CheckPointNew>().selfActivating = true;
		});
		// both stars must be within 90 of it: flying together at about 12.5 a second
		f.FlyTogether(10f, () => CharacterManager.checkPointZPos > 0f);
		Assert.Equal(150f, CharacterManager.checkPointZPos);
		Assert.InRange(f.b.position.z, 59f, 62f);
		Assert.InRange(GetStatic<float>(typeof(CameraManager), "zoomOutTimer"), 19.9f, 20f);

		// unpushed, B would take over 7 s to climb the 90 to it
		float seconds = f.FlyTogether(10f, () => f.b.position.z > 150f);
		Assert.InRange(seconds, 3f, 5f);
		Assert.Equal(150f, CharacterManager.checkPointZPos);
		Assert.InRange(GetStatic<float>(typeof(CameraManager), "zoomOutTimer"), 19.9f - seconds, 20.1f - seconds);
		NoErrors();
	}

	[Fact]
	public void AConstellationGateHoldsTheCeilingUntilEveryStarIsLitThenLiftsIt () {
		// a ceiling left by an earlier level's gate
		SetStatic(typeof(constellationCheckpoint), "maxZPos", 40f);
		GameObject gate = null, con = null;
		Fly(new Vector3(-60f, 0f, 1f), new Vector3(60f, 0f, 1f), fl => {
			Obj("Thunder").AddComponent<AudioContainer>().tag = "Container_Thunder";
			con = Obj("Constellation");
			con.AddComponent<wholeConstellationIgnite>();
			Child(con, "Star1", typeof(constellationPuzzleStar));
			Child(con, "Star2", typeof(constellationPuzzleStar));
			gate = Obj("ConstellationCheckpoint", new Vector3(0f, 0f, 150f));
			Child(gate, "FloatingCloud", typeof(ParticleSystem));
			Child(gate, "StarSeaRising", typeof(ParticleSystem));
			GameObject cloud = Child(gate, "Cloud_dark_huge", typeof(ParticleSystem), typeof(SphereCollider), typeof(ClearDarkCloud));
			Child(cloud, "Rain", typeof(ParticleSystem), typeof(Rain));
			constellationCheckpoint check = gate.AddComponent<constellationCheckpoint>();
			check.bTr = fl.b;
			check.conTr = con.transform;
		});
		constellationPuzzleStar[] stars = con.GetComponentsInChildren<constellationPuzzleStar>();
		Assert.Equal(150f, constellationCheckpoint.maxZPos);

		stars[0].isIgnited = true;
		Host.Frames(3);
		Assert.Equal(150f, constellationCheckpoint.maxZPos);
		Assert.Equal(float.NegativeInfinity, constellationCheckpoint.minZPos);

		stars[1].isIgnited = true;
		Host.Frames(3);
		Assert.Equal(float.PositiveInfinity, constellationCheckpoint.maxZPos);
		Assert.Equal(150f, constellationCheckpoint.minZPos);
		Assert.True(gate.transform.Find("FloatingCloud").GetComponent<ParticleSystem>().enableEmission);
		Assert.True(gate.transform.Find("Cloud_dark_huge/Rain").GetComponent<Rain>().startRainning);
		Assert.True(GetStatic<float>(typeof(CameraManager), "zoomOutTimer") > 9f);
		NoErrors();
	}

	[Fact]
	public void AFloatingCheckPointSetsTheFloorOnceBIsWithinItsReach () {
		SetStatic(typeof(FloatingCheckPoint), "minZPos", 500f);
		Fly(new Vector3(-60f, 0f, 1f), new Vector3(60f, 0f, 1f), fl => {
			foreach (float z in new[] { 20f, 100f }) {
				GameObject check = Obj("FloatingCheckPoint" + z, new Vector3(0f, 0f, z));
				Child(check, "FloatingCloud", typeof(ParticleSystem));
				check.AddComponent<FloatingCheckPoint>().bTr = fl.b;
			}
		});
		Host.Step();
		Assert.Equal(20f, FloatingCheckPoint.minZPos);
		NoErrors();
	}
}
