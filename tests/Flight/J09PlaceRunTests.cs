using UnityEngine;
using Xunit;

// J09 Place a run at a chapter: with TestManager._TestLevel set (by continue or chapter select), TestManager on the
// GameController places A and B at the chapter's spot, sets the stage, unlocks the gates and checkpoints the chapter
// has passed and sets the camera up over the pair; AutoDisable clears passed scenery at once on that path.
public class J09PlaceRunTests : GameTest {
	Transform topLight, checkPoint3;
	BlackGating myst1;
	LighteningGating myst2;
	GameObject levelIScenery;

	static GameObject Gate (string name, float z) {
		GameObject gate = Obj(name, new Vector3(0f, 0f, z));
		Obj("Bottom", gate.transform);
		Obj("Shade", Obj("BlackMask", gate.transform).transform).AddComponent<SpriteRenderer>();
		return gate;
	}

	Flight Chapter (TestManager.TESTINGLEVEL level) {
		SnowLevelManager.StaticValueInitialization();
		TestManager._TestLevel = level;
		return Flight.Build(new Vector3(0f, 0f, 30f), new Vector3(25f, 0f, 0f), fl => {
			topLight = Obj("TopLight", new Vector3(30f, 0f, 500f)).transform;
			foreach (string s in new[] { "StarSprite", "Light_Front", "Light_Back" }) Obj(s, topLight).AddComponent<SpriteRenderer>();
			foreach (string s in new[] { "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark4" }) Obj(s);
			topLight.gameObject.AddComponent<IntentionTarget>();
			topLight.gameObject.AddComponent<LightStar>().isTop = true;
			myst1 = Gate("BlackMyst", 400f).AddComponent<BlackGating>();
			myst2 = Gate("LighteningMyst", 1500f).AddComponent<LighteningGating>();
			Obj("CheckPoint_2", new Vector3(0f, 0f, 1600f)).AddComponent<CheckPointNew>();
			checkPoint3 = Obj("CheckPoint_3", new Vector3(-40f, 0f, 4000f)).AddComponent<CheckPointNew>().transform;
			Obj("Circle3Mark", new Vector3(0f, 0f, 3500f));
			Level3Finished sunshine = Obj("Level_3_Sunshine").AddComponent<Level3Finished>();
			sunshine.mystTr = myst2.transform;
			sunshine.particleTr = Obj("FinishedParticles").AddComponent<ParticleSystem>().transform;
			sunshine.finalSubLevel = Obj("SubLevel_Final").AddComponent<Level3SublevelManager>().transform;
			levelIScenery = Obj("LevelIScenery");
			AutoDisable autoDisable = levelIScenery.AddComponent<AutoDisable>();
			autoDisable.disableStage = CharacterManager.STAGE.III;
			Set(autoDisable, "delay", 10f);
			TestManager tm = fl.controller.AddComponent<TestManager>();
			tm.topLight = topLight;
			tm.myst1 = myst1.transform;
			tm.myst2 = myst2.transform;
			tm.checkPoint3 = checkPoint3;
		});
	}

	static void CameraOverThePair (Flight f) {
		Vector3 mid = (f.a.position + f.b.position) / 2f;
		float spread = Utility.Distance2D(f.a.position, f.b.position);
		Assert.Equal(new Vector3(mid.x, 50f + Mathf.Max(0f, spread - 15f) * 0.5f, mid.z + 10f), f.cam.transform.position);
	}

	[Fact]
	public void ChapterIIIStartsBelowTheTopLightInLevelIIWithTheBlackMystUnlocked () {
		Flight f = Chapter(TestManager.TESTINGLEVEL.III);
		Host.Frames(2);
		Assert.Equal(topLight.position + new Vector3(5f, 0f, -30f), f.a.position);
		Assert.Equal(topLight.position - new Vector3(0f, 0f, 30f), f.b.position);
		Assert.Equal(CharacterManager.STAGE.II, CharacterManager.gameStage);
		Assert.Equal(new[] { 10f, 10f }, CharacterManager.upSpeed);
		Assert.True(CharacterManager.reachGround);
		Assert.Equal(LightStar.STATE.TO_FULL, topLight.GetComponent<LightStar>().myState);
		Assert.True(myst1.isUnlocked);
		Assert.False(myst2.isUnlocked);
		CameraOverThePair(f);
		int flow = 0;
		foreach (EnergyParticle p in Object.FindObjectsOfType<EnergyParticle>()) if (p.targetTr == topLight) flow++;
		Assert.Equal(15, flow);
		Host.Step();
		Assert.True(levelIScenery != null);
		Assert.Empty(Host.SceneLoads);
		NoErrors();
	}

	[Fact]
	public void ChapterVIStartsBelowTheThirdCheckpointInLevelVWithBothGatesOpenAndTheLastScenesLoaded () {
		Flight f = Chapter(TestManager.TESTINGLEVEL.VI);
		Host.Frames(2);
		Assert.Equal(checkPoint3.position - new Vector3(1f, 0f, 20f), f.a.position);
		Assert.Equal(checkPoint3.position - new Vector3(0f, 0f, 20f), f.b.position);
		Assert.Equal(CharacterManager.STAGE.V, CharacterManager.gameStage);
		Assert.True(checkPoint3.GetComponent<CheckPointNew>().isActivated);
		Assert.True(myst1.isUnlocked && myst2.isUnlocked);
		Assert.True(SnowLevelCircleManager.Circle3Unlocked && SnowLevelManager.SnowBlizzardFinished);
		Assert.Equal(new[] { LevelIndex.METEOR, LevelIndex.ENDING }, Host.SceneLoads);
		CameraOverThePair(f);
		Host.Step();
		Assert.True(levelIScenery == null);
		Assert.Equal(checkPoint3.position.z, CharacterManager.checkPointZPos);
		Host.Run(1f);
		Assert.True(myst2 == null);
		NoErrors();
	}
}
