using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static EndingLayout;

// J29 Level VI meteors: pooled meteors dropped ahead of the camera, scene meteors that respawn, hits and breaks,
// and the world-wide asteroid field kept around the camera.
public class J29MeteorTests : GameTest {
	static readonly Vector3 A = new Vector3(0f, 0f, 8020f), B = new Vector3(5f, 0f, 8030f);

	static Flight Level6 (System.Action<Flight> extra) {
		return Level(CharacterManager.STAGE.VI, A, B, fl => {
			Sounds.Build();
			Flight.Mark("bTrBreakingPoint", 9500f);
			extra(fl);
		});
	}

	static GameObject Meteor (string name, bool prefab = true, float radius = 2f) {
		return EndingLayout.Meteor(name, typeof(MeteorMovement), radius, prefab);
	}

	static MeteorGenerator Generator (Transform prefab, int count, float every) {
		MeteorGenerator gen = Obj("MeteorGenerator", new Vector3(0f, -10f, 8000f)).AddComponent<MeteorGenerator>();
		gen.transform.localScale = new Vector3(100f, 1f, 600f);
		gen.meteorPrefab = new[] { prefab };
		gen.meteorCountMin = new[] { count };
		gen.meteorCountMax = new[] { count + 1 };
		gen.speed = 100f;
		gen.durationMin = gen.durationMax = every;
		return gen;
	}

	// the scene's MeteorPoolInitialization, with the crumble and small prefabs given
	static void Pools (GameObject crumble, GameObject small) {
		MeteorPoolInitialization init = new GameObject("MeteorPools").AddComponent<MeteorPoolInitialization>();
		Set(init, "crumblePrefab", crumble);
		Set(init, "smallPrefab", small);
		Set(init, "largePrefab", Meteor("Large"));
	}

	static List<MeteorMovement> Active (string name) {
		return new List<MeteorMovement>(Object.FindObjectsOfType<MeteorMovement>()).FindAll(m => m.name.StartsWith(name));
	}

	static ParticleSystem Trail (Component m) { return m.transform.Find("ParticleTrail").GetComponent<ParticleSystem>(); }
	static bool Solid (Component m) { return m.GetComponent<Collider>().enabled; }

	[Fact]
	public void PoolsFillAndTheGeneratorDropsMeteorsAheadOfTheCameraThatFallAndGoBackToThePool () {
		Flight f = Level6(fl => {
			GameObject small = Meteor("Small");
			Pools(Meteor("Crumble"), small);
			Generator(small.transform, 2, 3f);
		});
		Host.Run(1f);
		Assert.Equal(80, GameObject.Find("Crumble Pool").transform.childCount);
		Assert.Equal(80, GameObject.Find("Small Pool").transform.childCount);
		Assert.Equal(30, GameObject.Find("Large Pool").transform.childCount);
		Assert.Empty(Active("Small"));

		Host.Run(2.1f);
		List<MeteorMovement> dropped = Active("Small");
		Assert.Equal(2, dropped.Count);
		MeteorMovement m = dropped[0];
		Assert.False(m.autoRespawn);
		Assert.Equal(MeteorMovement.STATE.FALLING, m.myState);
		Assert.InRange(m.transform.position.z - f.cam.transform.position.z, 100f, 150f);

		float z = m.transform.position.z;
		Host.Run(1f);
		Assert.InRange(z - m.transform.position.z, 60f, 130f);
		Host.Run(4f);
		Assert.False(m.gameObject.activeSelf);
		Assert.Equal(m.transform.parent, GameObject.Find("Small Pool").transform);
		NoErrors();
	}

	// a building in view sheds crumbles taken from the crumble pool; those that fall out of view go back to it
	[Fact]
	public void ABuildingShedsCrumblesFromTheCrumblePoolThatGoBackToIt () {
		Flight f = Level6(fl => {
			GameObject crumble = Meteor("Crumble");
			crumble.GetComponent<MeteorMovement>().fallingSpeedSet = 100f;
			Pools(crumble, Meteor("Small"));
			Obj("Building", new Vector3(60f, 0f, 8020f)).AddComponent<BuildingCrumbles>().crumbleTr = crumble.transform;
		});
		Until(() => Active("Crumble").Count > 0, 1f);
		MeteorMovement c = Active("Crumble")[0];
		Transform pool = GameObject.Find("Crumble Pool").transform;
		Assert.Same(pool, c.transform.parent);
		Until(() => !c.gameObject.activeSelf, 5f);
		Assert.Same(pool, c.transform.parent);
		NoErrors();
	}

	[Fact]
	public void ASceneMeteorFallsOutOfViewAndRespawnsAheadOfTheCamera () {
		MeteorMovement m = null;
		Flight f = Level6(fl => {
			m = Meteor("SceneMeteor", false).GetComponent<MeteorMovement>();
			m.transform.position = new Vector3(60f, 0f, 8150f);
			m.fallingSpeedSet = 100f;
		});
		Host.Step();
		Assert.Equal(MeteorMovement.STATE.FALLING, m.myState);
		float lowest = float.MaxValue;
		Until(() => (lowest = Mathf.Min(lowest, m.transform.position.z)) > 0f && m.myState == MeteorMovement.STATE.NONE, 7f);
		Assert.True(lowest < f.cam.transform.position.z - 150f);
		Assert.True(m.transform.position.z >= f.cam.transform.position.z + 150f);
		Host.Step();
		Assert.Equal(MeteorMovement.STATE.FALLING, m.myState);
		NoErrors();
	}

	MeteorMovement MeteorOnA (out Flight flight, bool large = false) {
		MeteorMovement m = null;
		flight = Level6(fl => {
			m = Meteor("Meteor", false).GetComponent<MeteorMovement>();
			m.transform.position = A + new Vector3(200f, 0f, 0f);
			m.isLargeMeteor = large;
		});
		Host.Step();
		return m;
	}

	[Fact]
	public void AMeteorHittingAStartsItsHitShakesTheCameraAndPlaysTheHitSound () {
		MeteorMovement m = MeteorOnA(out Flight f);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		m.transform.position = f.a.position;
		Host.Step();
		Assert.True(CharacterManager.isHit[0]);
		Assert.True(GetStatic<float>(typeof(CameraManager), "shakeTimer") > 1.5f);
		Assert.Single(NewSoundManager.instance.Lv5Sounds[0].oneShots);
		Assert.True(Solid(m));
		NoErrors();
	}

	// the crumbles of a hit on A, taken from their pool between two fixed steps of a 1/30 s frame, start before
	// their own hits on A
	[Fact]
	public void TheCrumblesOfAHitComeFromThePoolAndHitAToo () {
		MeteorMovement m = MeteorOnA(out Flight f);
		m.crumbleTr = Meteor("Crumble").transform;
		PoolManager.instance.CreatePool(m.crumbleTr, 10);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		m.transform.position = f.a.position;
		Host.Frames(2);
		Assert.NotEmpty(Active("Crumble"));
		Assert.True(NewSoundManager.instance.Lv5Sounds[0].oneShots.Count > 1);
		NoErrors();
	}

	[Fact]
	public void InReviveALargeMeteorBreaksOnADampensItsBrightnessAndPushesItBack () {
		MeteorMovement m = MeteorOnA(out Flight f, true);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.REVIVE;
		m.transform.position = f.a.position;
		Host.Step();
		Assert.False(CharacterManager.isHit[0]);
		Assert.False(Solid(m));
		Assert.False(Trail(m).enableEmission);
		Assert.True(CharacterManager.playerReviveHitSpeed < -10f);
		Assert.True(Get<float>(f.cm, "reviveHitBrightnessMod") != 1f);
		Assert.True(GetStatic<float>(typeof(CameraManager), "shakeTimer") > 0.5f);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		NoErrors();
	}

	[Fact]
	public void BIsHitBelowTheBreakingPointAndBreaksMeteorsAboveIt () {
		MeteorMovement m = MeteorOnA(out Flight f);
		MeteorMovement m2 = Meteor("Meteor2", false).GetComponent<MeteorMovement>();
		m2.transform.position = A + new Vector3(-200f, 0f, 0f);
		GameObject.Find("bTrBreakingPoint").transform.position = new Vector3(0f, 0f, 8100f);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		m.transform.position = f.b.position;
		Host.Step();
		Assert.True(CharacterManager.isHit[1]);
		Assert.True(Solid(m));

		f.b.position += new Vector3(0f, 0f, 100f);
		m2.transform.position = f.b.position;
		Host.Step();
		Assert.False(Solid(m2));
		NoErrors();
	}

	[Fact]
	public void ABrokenMeteorReusedFromThePoolFallsWithItsTrailAgain () {
		GameObject prefab = null;
		Flight f = Level6(fl => Generator((prefab = Meteor("Pooled")).transform, 1, 0.5f));
		PoolManager.instance.CreatePool(prefab, 1);
		Host.Run(0.6f);
		MeteorMovement m = Active("Pooled")[0];
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.REVIVE;
		m.transform.position = f.a.position;
		Host.Step();
		Assert.False(Trail(m).enableEmission);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		Until(() => !m.gameObject.activeSelf, 7f);
		Until(() => m.gameObject.activeSelf, 1f);
		Assert.True(Solid(m));
		Assert.True(Trail(m).enableEmission);
		NoErrors();
	}

	// the container under the camera shows its meteors; those well off screen show none; all stay within 300 of it
	static void AssertShownOnScreen (Transform[] c, float camX) {
		foreach (Transform t in c) {
			float dx = Mathf.Abs(t.position.x - camX);
			Assert.InRange(dx, 0f, 300f);
			int shown = t.GetComponentsInChildren<StaticMeteor>().Length;
			if (dx <= 60f) Assert.Equal(48, shown);
			if (dx > 150f) Assert.Equal(0, shown);
		}
	}

	// the pair arrives over the field: the camera is put over it at once
	static void MovePair (Flight f, Vector3 delta) {
		f.a.position += delta;
		f.b.position += delta;
		f.camera.SetUpCamera();
		Host.Step();
	}

	[Fact]
	public void AsteroidContainersShowTheirStaticMeteorsOnlyOnScreenAndFollowTheCameraSideways () {
		AsteroidsGenerator gen = null;
		Flight f = Level6(fl => {
			gen = Obj("AsteroidsGenerator", new Vector3(0f, -20f, 8330f)).AddComponent<AsteroidsGenerator>();
			gen.transform.localScale = new Vector3(600f, 40f, 1f);
			gen.INTENSITY = 0.01f;
			gen.prefabTr = EndingLayout.Meteor("Asteroid", typeof(StaticMeteor), 0.01f).transform;
		});
		Host.Run(3.5f);
		Transform[] c = new Transform[5];
		for (int i = 0; i < 5; i++) c[i] = gen.transform.Find("Countainer_" + i);
		Assert.Equal(5, gen.GetComponentsInChildren<SimpleWrapUp>().Length);
		Assert.Empty(gen.GetComponentsInChildren<StaticMeteor>());

		MovePair(f, new Vector3(0f, 0f, 8320f - f.a.position.z));
		AssertShownOnScreen(c, f.cam.transform.position.x);
		float x0 = c[0].position.x;
		MovePair(f, new Vector3(400f, 0f, 0f));
		Assert.Equal(x0 + 600f, c[0].position.x, 2);
		AssertShownOnScreen(c, f.cam.transform.position.x);
		NoErrors();
	}
}
