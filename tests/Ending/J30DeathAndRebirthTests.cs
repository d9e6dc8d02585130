using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static EndingLayout;

// J30 Level VI death and rebirth: CharacterManager's LV6 sequence (ENTER, FALL, REVIVE, DEATH) to gameStage END, and
// the glows, masks, flows and image effects that follow it.
public class J30DeathAndRebirthTests : GameTest {
	EndingCoreGlow glow;
	EndSpherSpark spark;
	DeathBlackMask mask;
	VisionFocus focus;
	Bloom bloom;
	DeathDissolveParticle dissolve;

	Flight Level6 (System.Action<Flight> extra = null) {
		return Level(CharacterManager.STAGE.VI, new Vector3(0f, 0f, 7950f), new Vector3(5f, 0f, 7960f), fl => {
			Flight.Mark("EndToFadeMark", 20000f);
			Flight.Mark("EndTowerTop", 21000f);
			GameObject g = new GameObject("EndingCoreGlow");
			Child(g, "Glow", typeof(SpriteRenderer));
			glow = g.AddComponent<EndingCoreGlow>();
			spark = new GameObject("EndSpherSpark", typeof(ParticleSystem)).AddComponent<EndSpherSpark>();
			mask = new GameObject("DeathBlackMask", typeof(SpriteRenderer)).AddComponent<DeathBlackMask>();
			focus = new GameObject("VisionFocus", typeof(SpriteRenderer)).AddComponent<VisionFocus>();
			bloom = fl.cam.gameObject.AddComponent<Bloom>();
			fl.cam.gameObject.AddComponent<BloomManager>();
			GameObject d = new GameObject("DeathDissolveParticle");
			Child(d, "Dust", typeof(ParticleSystem)).GetComponent<ParticleSystem>().Stop();
			dissolve = d.AddComponent<DeathDissolveParticle>();
			if (extra != null) extra(fl);
		});
	}

	static CharacterManager.LV6STAGE Stage { get { return CharacterManager.Lv6Stage; } }

	[Fact]
	public void CountedHitsPastTheAsteroidMarkLeadThroughFallReviveAndDeathToTheEnd () {
		Flight f = Level6();
		MotionBlur blur = f.cam.GetComponent<MotionBlur>();
		Until(() => Stage == CharacterManager.LV6STAGE.ENTER, 10f, () => Steer(f));
		Assert.True(f.b.position.z > f.asteroidMark.position.z);
		Assert.True(blur.enabled);

		for (int i = 0; i < 3; i++) {
			CharacterManager.HitStart(0);
			Steer(f);
			Assert.True(CharacterManager.isHit[0]);
			Until(() => !CharacterManager.isHit[0], 10f, () => Steer(f));
			Assert.Equal(CharacterManager.LV6STAGE.ENTER, Stage);
		}
		CharacterManager.HitStart(1);
		Steer(f);
		Steer(f);
		Assert.Equal(CharacterManager.LV6STAGE.FALL, Stage);
		float fallStart = Time.time;
		Steer(f, 3f);
		Assert.Equal(0.7f, Time.timeScale, 2);
		Assert.True(blur.enabled);

		Until(() => Stage == CharacterManager.LV6STAGE.REVIVE, 30f, () => Steer(f));
		Assert.InRange(Time.time - fallStart, 17.5f, 18f);
		Assert.Equal(0.6f, Get<float>(mask, "alpha"), 2);
		Assert.Equal(0.8f, Get<float>(focus, "alpha"), 2);
		Steer(f, 3f);
		Assert.Equal(1f, Time.timeScale, 2);
		Assert.True(spark.GetComponent<ParticleSystem>().enableEmission);
		Assert.True(Get<float>(glow, "alpha") > 0.5f);
		Assert.InRange(Get<float>(focus, "alpha"), 0.5f, 0.6f);
		Assert.True(bloom.bloomThreshold < 0.3f);

		f.deathMark.position = new Vector3(0f, 0f, f.b.position.z + 10f);
		Until(() => Stage == CharacterManager.LV6STAGE.DEATH, 5f, () => Steer(f));
		Vector3 deathPos = f.a.position;
		float deathStart = Time.time;
		Steer(f, 1.5f);
		Assert.Equal(0.3f, Time.timeScale, 2);
		Assert.Equal(0f, Get<float>(glow, "alpha"));
		Assert.True(dissolve.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.True(Vector3.Distance(deathPos, dissolve.transform.position) < 3f);
		Assert.False(spark.GetComponent<ParticleSystem>().enableEmission);

		Until(() => CharacterManager.gameStage == CharacterManager.STAGE.END, 60f, () => Steer(f));
		Assert.InRange(Time.time - deathStart, 15f, 15.5f);
		Steer(f, 3f);
		Assert.True(bloom.bloomThreshold > 0.4f);
		Assert.True(spark == null);
		Assert.True(mask == null);
		NoErrors();
	}

	[Fact]
	public void TheEndingFlowsLeaveADeadAToBeAbsorbedByBAndAreThenDestroyed () {
		Flight f = Level6(fl => {
			GameObject flow = Host.Prefab(new GameObject("EndFlow", typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(TrailRenderer)));
			Child(flow, "Head", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>().enabled = false;
			flow.GetComponent<ParticleSystem>().enableEmission = false;
			flow.AddComponent<EndingEnergyFlow>();
			new GameObject("EndEnergyFlowManager").AddComponent<EndEnergyFlowManager>().endFlowPrefab = flow.transform;
		});
		Steer(f, 4f);
		EndingEnergyFlow[] flows = Object.FindObjectsOfType<EndingEnergyFlow>();
		Assert.Equal(100, flows.Length);
		Assert.False(flows[0].GetComponentInChildren<SpriteRenderer>().enabled);

		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.DEATH;
		Steer(f, 1f);
		foreach (EndingEnergyFlow flow in flows) {
			Assert.True(flow.GetComponent<ParticleSystem>().enableEmission);
			Assert.True(Vector3.Distance(flow.transform.position, f.a.position) < 26f);
		}
		Steer(f, 40f);
		Assert.Empty(Object.FindObjectsOfType<EndingEnergyFlow>());
		NoErrors();
	}

	[Fact]
	public void TheDeathExplosionBurstsAtATheDelayAfterTheDeathStarts () {
		DeathExplosion boom = null;
		Flight f = Level6(fl => {
			GameObject x = new GameObject("DeathExplosion");
			GameObject wave = Child(x, "Wave");
			Child(wave, "Particle_dust", typeof(ParticleSystem), typeof(ParticleSystemRenderer));
			Child(wave, "WaveCircle", typeof(SpriteRenderer));
			Child(Child(x, "CoreSprites"), "Core", typeof(SpriteRenderer));
			Child(x, "star", typeof(SpriteRenderer));
			Child(x, "Particle_energySpark", typeof(ParticleSystem));
			boom = x.AddComponent<DeathExplosion>();
		});
		Steer(f);
		CharacterManager.Lv6Stage = CharacterManager.LV6STAGE.REVIVE;
		f.deathMark.position = new Vector3(0f, 0f, f.b.position.z + 5f);
		Until(() => Stage == CharacterManager.LV6STAGE.DEATH, 5f, () => Steer(f));
		ParticleSystem dust = boom.transform.Find("Wave/Particle_dust").GetComponent<ParticleSystem>();
		float t0 = Time.time;
		Until(() => Get<float>(boom, "coreAlpha") > 0f, 15f, () => Steer(f));
		Assert.InRange(Time.time - t0, 2.9f, 3.2f);
		Assert.True(Vector3.Distance(boom.transform.position, f.a.position) < 3f);
		Assert.False(dust.enableEmission);
		Assert.True(GetStatic<float>(typeof(CameraManager), "zoomTimer") > 1.5f);

		Until(() => dust.enableEmission, 10f, () => Steer(f));
		Assert.True(boom.transform.Find("Particle_energySpark").GetComponent<ParticleSystem>().enableEmission);
		Until(() => boom.transform.Find("Wave").localScale.x >= 100f, 10f, () => Steer(f));
		Steer(f, 1f);
		Assert.True(Time.timeScale < 0.3f);
		NoErrors();
	}
}
