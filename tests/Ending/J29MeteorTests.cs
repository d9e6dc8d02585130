using System.Collections.Generic;
using UnityEngine;
using Xunit;

// J29 Level VI meteors: pooled meteors dropped ahead of the camera, scene meteors that respawn, hits and breaks,
// and the world-wide asteroid field kept around the camera.
public class J29MeteorTests : GameTest {
	static readonly Vector3 A = new Vector3(0f, 0f, 8020f), B = new Vector3(5f, 0f, 8030f);

	static Flight Level6 (System.Action<Flight> extra) {
		TitleScreenManager.twoPlayerMode = false;
		TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
		SetStatic(typeof(MeteorMovement), "_bTrBreakingPosZ", 0f);
		Flight f = Flight.Build(A, B, fl => {
			EndingLayout.SoundManager();
			Flight.Mark("bTrBreakingPoint", 9500f);
			extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.VI;
		CharacterManager.reachGround = true;
		f.camera.SetUpCamera();
		return f;
	}

	static List<MeteorMovement> Active (string name) {
		List<MeteorMovement> list = new List<MeteorMovement>();
		foreach (MeteorMovement m in Object.FindObjectsOfType<MeteorMovement>()) if (m.name.StartsWith(name)) list.Add(m);
		return list;
	}

	[Fact]
	public void PoolsFillAndTheGeneratorDropsMeteorsAheadOfTheCameraThatFallAndGoBackToThePool () {
		MeteorGenerator gen = null;
		Flight f = Level6(fl => {
			MeteorPoolInitialization init = new GameObject("MeteorPools").AddComponent<MeteorPoolInitialization>();
			GameObject small = EndingLayout.Meteor("Small", typeof(MeteorMovement));
			Set(init, "crumblePrefab", EndingLayout.Meteor("Crumble", typeof(MeteorMovement)));
			Set(init, "smallPrefab", small);
			Set(init, "largePrefab", EndingLayout.Meteor("Large", typeof(MeteorMovement)));
			gen = Obj("MeteorGenerator", new Vector3(0f, -10f, 8000f)).AddComponent<MeteorGenerator>();
			gen.transform.localScale = new Vector3(100f, 1f, 600f);
			gen.meteorPrefab = new[] { small.transform };
			gen.meteorCountMin = new[] { 2 };
			gen.meteorCountMax = new[] { 3 };
			gen.speed = 100f;
			gen.durationMin = gen.durationMax = 3f;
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
		Assert.Equal(-10f, m.transform.position.y, 3);

		float z = m.transform.position.z;
		Host.Run(1f);
		Assert.InRange(z - m.transform.position.z, 60f, 130f);
		Host.Run(4f);
		Assert.False(m.gameObject.activeSelf);
		Assert.Equal(m.transform.parent, GameObject.Find("Small Pool").transform);
		NoErrors();
	}

	[Fact]
	public void ASceneMeteorFallsOutOfViewAndRespawnsAheadOfTheCamera () {
		MeteorMovement m = null;
		Flight f = Level6(fl => {
			m = (MeteorMovement)EndingLayout.Meteor("SceneMeteor", typeof(MeteorMovement), 2f, false).GetComponent<MeteorMovement>();
			m.transform.position = new Vector3(60f, 0f, 8150f);
			m.fallingSpeedSet = 100f;
		});
		Host.Step();
		Assert.Equal(MeteorMovement.STATE.FALLING, m.myState);
		float lowest = float.MaxValue;
		for (int i = 0; i < 200 && m.myState == MeteorMovement.STATE.FALLING; i++) {
			lowest = Mathf.Min(lowest, m.transform.position.z);
			Host.Step();
		}
		Assert.True(lowest < f.cam.transform.position.z - 150f);
		Assert.True(m.transform.position.z >= f.cam.transform.position.z + 150f);
		Host.Step();
		Assert.Equal(MeteorMovement.STATE.FALLING, m.myState);
		NoErrors();
	}

	MeteorMovement MeteorOnA (out Flight flight, bool large = false) {
		MeteorMovement m = null;
		flight = Level6(fl => {
			m = EndingLayout.Meteor("Meteor", typeof(MeteorMovement), 2f, false).GetComponent<MeteorMovement>();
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
		Assert.Single(EndingLayout.HitSound().oneShots);
		Assert.True(m.GetComponent<Collider>().enabled);
		NoErrors();
	}

	[Fact]
	public void InReviveALargeMeteorBreaksOnADampensItsBrightnessAndPushesItBack () {
		MeteorMovement m = MeteorOnA(out Flight f, true);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.REVIVE;
		m.transform.position = f.a.position;
		Host.Step();
		Assert.False(CharacterManager.isHit[0]);
		Assert.False(m.GetComponent<Collider>().enabled);
		Assert.False(m.transform.Find("ParticleTrail").GetComponent<ParticleSystem>().enableEmission);
		Assert.True(CharacterManager.playerReviveHitSpeed < -10f);
		Assert.True(Get<float>(f.cm, "reviveHitBrightnessMod") != 1f);
		Assert.True(GetStatic<float>(typeof(CameraManager), "shakeTimer") > 0.5f);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		NoErrors();
	}

	[Fact]
	public void BIsHitBelowTheBreakingPointAndBreaksMeteorsAboveIt () {
		MeteorMovement m = MeteorOnA(out Flight f);
		MeteorMovement m2 = EndingLayout.Meteor("Meteor2", typeof(MeteorMovement), 2f, false).GetComponent<MeteorMovement>();
		m2.transform.position = A + new Vector3(-200f, 0f, 0f);
		GameObject.Find("bTrBreakingPoint").transform.position = new Vector3(0f, 0f, 8100f);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		m.transform.position = f.b.position;
		Host.Step();
		Assert.True(CharacterManager.isHit[1]);
		Assert.True(m.GetComponent<Collider>().enabled);

		f.b.position += new Vector3(0f, 0f, 100f);
		m2.transform.position = f.b.position;
		Host.Step();
		Assert.False(m2.GetComponent<Collider>().enabled);
		NoErrors();
	}

	[Fact]
	public void ABrokenMeteorReusedFromThePoolFallsWithItsTrailAgain () {
		MeteorGenerator gen = null;
		GameObject prefab = null;
		Flight f = Level6(fl => {
			prefab = EndingLayout.Meteor("Pooled", typeof(MeteorMovement));
			gen = Obj("MeteorGenerator", new Vector3(0f, 0f, 8000f)).AddComponent<MeteorGenerator>();
			gen.transform.localScale = new Vector3(100f, 1f, 600f);
			gen.meteorPrefab = new[] { prefab.transform };
			gen.meteorCountMin = new[] { 1 };
			gen.meteorCountMax = new[] { 2 };
			gen.speed = 100f;
			gen.durationMin = gen.durationMax = 0.5f;
		});
		PoolManager.instance.CreatePool(prefab, 1);
		Host.Run(0.6f);
		MeteorMovement m = Active("Pooled")[0];
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.REVIVE;
		m.transform.position = f.a.position;
		Host.Step();
		Assert.False(m.transform.Find("ParticleTrail").GetComponent<ParticleSystem>().enableEmission);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.ENTER;
		for (int i = 0; i < 200 && m.gameObject.activeSelf; i++) Host.Step();
		for (int i = 0; i < 30 && !m.gameObject.activeSelf; i++) Host.Step();
		Assert.True(m.gameObject.activeSelf);
		Assert.True(m.GetComponent<Collider>().enabled);
		Assert.True(m.transform.Find("ParticleTrail").GetComponent<ParticleSystem>().enableEmission);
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
