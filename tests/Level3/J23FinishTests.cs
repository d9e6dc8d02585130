using UnityEngine;
using UnityEngine.UI;
using Xunit;

// J23 Level III finish and the lightning gate: until the final sublevel has been activated for ten seconds the
// gate strikes B when it passes; then the gate opens, the level is finished and level IV follows.
public class J23FinishTests : Level3Test {
	Flight f;
	LighteningGating gate;
	Lv3SubLevelStatus finalStatus;
	Image flash;

	// the gate's bottom at z 1100, the final sublevel (its status unfinished), CheckPoint_2, the flash image,
	// and level IV's speeding lights far ahead (CharacterManager seeks them from STAGE.IV on)
	void Build (System.Action more = null) {
		f = Fly(new Vector3(-3, 0, 1000), new Vector3(3, 0, 1000), fl => {
			GameObject g = Obj("LighteningGate", new Vector3(0, 0, 1100));
			Part("Bottom", g.transform, Vector3.zero);
			Part("Mask", Part("BlackMask", g.transform, Vector3.zero).transform, Vector3.zero, typeof(SpriteRenderer));
			gate = g.AddComponent<LighteningGating>();
			Obj("CheckPoint_2", new Vector3(0, 0, 1150)).AddComponent<CheckPointNew>();
			GameObject sub = Obj("SubLevel5");
			sub.AddComponent<Level3SublevelManager>();
			finalStatus = Part("Symbol", sub.transform, Vector3.zero, typeof(Lv3SubLevelStatus)).GetComponent<Lv3SubLevelStatus>();
			ParticleSystem par = Obj("FinishedParticle").AddComponent<ParticleSystem>();
			par.enableEmission = false;
			Level3Finished finished = Obj("Level3Finished").AddComponent<Level3Finished>();
			finished.mystTr = g.transform;
			finished.particleTr = par.transform;
			finished.finalSubLevel = sub.transform;
			flash = Flash();
			GameObject speeding = Obj("SpeedingLights", new Vector3(0, 0, 5000));
			speeding.transform.localScale = new Vector3(20, 1, 100);
			SpeedingLightGenerator lights = speeding.AddComponent<SpeedingLightGenerator>();
			lights.zDelta = 50;
			lights.T = 100;
			lights.prefabTr = Host.Prefab(new GameObject("SpeedingLight", typeof(PoolObject))).transform;
			if (more != null) more();
		});
	}

	[Fact]
	public void TheGateStrikesBUntilTheLevelIsFinishedThenLevelIVFollows () {
		GameObject pillarLight = null, glow = null, station = null, background = null;
		Transform pillar = null, shooter = null;
		Build(() => {
			pillarLight = Obj("PillarLight");
			pillarLight.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
			pillarLight.AddComponent<Lv3FinishedLightUp>().delay = 1f;
			pillarLight.AddComponent<PillarFade>();
			Obj("Level_4_Speeding");
			pillar = Obj("Pillar", new Vector3(0, 0, 900)).transform;
			Part("Bottom", pillar, Vector3.zero);
			glow = Part("Glow", pillar, Vector3.zero, typeof(SpriteRenderer), typeof(ParticleSystem));
			shooter = Part("Shooter", pillar, Vector3.zero).transform;
			Part("End", shooter, new Vector3(0, 0, 1000));
			GameObject shot = Host.Prefab(new GameObject("ShootingLight"));
			Part("sprite", shot.transform, Vector3.zero, typeof(SpriteRenderer));
			shot.AddComponent<ShootingLightFlying>();
			shooter.gameObject.AddComponent<ShootingLight>().lightPrefab = shot.transform;
			pillar.gameObject.AddComponent<Lv3PilarLightUp>();
			station = Obj("Station", new Vector3(0, 0, 950));
			station.AddComponent<SpriteRenderer>();
			station.AddComponent<Lv3StationLightUp>();
			background = Obj("Background");
			background.AddComponent<SpriteRenderer>();
			background.AddComponent<Lv3BackgroundClear>();
		});
		Vector3 aBelow = new Vector3(-3, 0, 1070), bBelow = new Vector3(3, 0, 1080);
		Vector3 aAt = new Vector3(-3, 0, 1098), bPast = new Vector3(3, 0, 1101);
		f.Hold(aBelow, bBelow, 0.5f);
		Assert.False(CharacterManager.isHit[1]);
		Assert.False(flash.enabled);

		f.Hold(aAt, bPast, 2f / 30f);
		Assert.True(CharacterManager.isHit[1]);
		Assert.True(flash.enabled);
		Assert.InRange(flash.color.a, 0.35f, 0.5f);
		Assert.InRange(CameraTimer("zoomTimer"), 2.4f, 2.5f);
		Assert.Equal(10f, CameraTimer("zoomAmount"));
		// B recovers beside A and is struck again; after the second strike it is sent back from the gate
		f.HoldUntil(aAt, bPast, () => Get<float>(gate, "hitCount") == 2f, 6f);
		f.HoldUntil(aBelow, bBelow, () => CharacterManager.AIState != CharacterManager.AISTATE.REACT, 10f);
		Assert.True(GetStatic<Vector3>(typeof(CharacterManager), "intendedTargetPos").z < f.b.position.z);

		finalStatus.InteractionFinished = true;
		f.Hold(aAt, bPast, 9.5f);
		Assert.False(Level3Finished.isFinished);
		Assert.False(gate.isUnlocked);
		f.HoldUntil(aAt, bPast, () => Level3Finished.isFinished, 1f);
		Assert.True(gate.isUnlocked);
		Assert.True(GameObject.Find("CheckPoint_2").GetComponent<CheckPointNew>().isActivated);
		Assert.True(GameObject.Find("FinishedParticle").GetComponent<ParticleSystem>().enableEmission);
		float hits = Get<float>(gate, "hitCount");
		f.Hold(aAt, bPast, 4f);
		Assert.True(gate == null);
		Assert.Equal(1f, Alpha(pillarLight));
		Assert.Equal(1f, Alpha(glow));
		Assert.True(glow.GetComponent<ParticleSystem>().enableEmission);
		Assert.Same(GameObject.Find("Level_4_Speeding").transform, pillar.parent);
		Assert.InRange(shooter.childCount, 2, 3); // End and the lights shot every 2 s
		Assert.Equal(1f, Alpha(station));

		Assert.Equal(CharacterManager.STAGE.III, CharacterManager.gameStage);
		Assert.Equal(1f, Alpha(background));
		float wait = f.HoldUntil(aAt, bPast, () => CharacterManager.gameStage == CharacterManager.STAGE.IV, 30f, 0.1f);
		Assert.InRange(wait, 26.5f, 27.5f); // 31 s after the finish
		f.Hold(aAt, bPast, 1f);
		Assert.InRange(Alpha(background), 0.75f, 0.85f);
		f.stageMark[3].position = new Vector3(0, 0, 1090);
		f.Hold(aAt, bPast, 0.5f);
		Assert.Equal(CharacterManager.STAGE.V, CharacterManager.gameStage);
		Assert.False(pillarLight.GetComponent<Lv3FinishedLightUp>().enabled);
		Assert.InRange(Alpha(pillarLight), 0.4f, 0.6f);
		NoErrors();
	}

	[Fact]
	public void APassingTheGateFlashesButOnlyBIsStruck () {
		Build();
		f.Hold(new Vector3(-3, 0, 1103), new Vector3(3, 0, 1090), 0.9f);
		Assert.False(flash.enabled);
		f.HoldUntil(new Vector3(-3, 0, 1103), new Vector3(3, 0, 1090), () => flash.enabled, 0.2f);
		Assert.False(CharacterManager.isHit[0]);
		Assert.False(CharacterManager.isHit[1]);
		Assert.Equal(0f, Get<float>(gate, "hitCount"));
	}

	[Fact]
	public void TheTransformerTowerRisesByItsRiseHeightThenItsMiddlesSlideOut () {
		ActiveTransformer tower = null;
		Flight f = Fly(new Vector3(-3, 0, 1000), new Vector3(3, 0, 1000), fl => {
			GameObject t = Obj("Transformer", new Vector3(0, 0, 1150));
			Part("TransSymbol", t.transform, Vector3.zero, typeof(SpriteRenderer));
			for (int i = 1; i <= 3; i++) Part("Middle" + i, t.transform, new Vector3(0, 0, -10), typeof(SpriteRenderer));
			tower = t.AddComponent<ActiveTransformer>();
			tower.RiseHeight = 20f;
		});
		f.Hold(new Vector3(-3, 0, 1000), new Vector3(3, 0, 1040), 1.1f);
		Assert.True(tower.TransActivated);
		Assert.Equal(1150f, tower.transform.position.z, 0);
		f.Hold(new Vector3(-3, 0, 1000), new Vector3(3, 0, 1040), 4.1f);
		Assert.InRange(tower.transform.position.z, 1170f, 1170.2f);
		Assert.True(tower.transform.Find("Middle1").GetComponent<SpriteRenderer>().enabled);
		Assert.False(tower.transform.Find("Middle2").GetComponent<SpriteRenderer>().enabled);
		f.Hold(new Vector3(-3, 0, 1000), new Vector3(3, 0, 1040), 6f);
		Assert.Equal(8.2f, tower.transform.Find("Middle3").localPosition.z, 0);
		Assert.True(tower.transform.Find("Middle3").GetComponent<SpriteRenderer>().enabled);
	}
}
