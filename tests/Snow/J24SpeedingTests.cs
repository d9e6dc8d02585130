using System;
using UnityEngine;
using Xunit;

// J24 Speeding and speed zones: stage IV's speeding lights boost the star that reaches them, the partner's trail
// drafts A, speeding stars circle A, and the slow, boost and hit zones set SlowModManager's mods.
public class J24SpeedingTests : GameTest {
	static Flight Fly (Action<Flight> extra = null) {
		Flight f = Flight.Build(new Vector3(0f, 0f, 100f), new Vector3(20f, 0f, 100f), fl => {
			SnowLayout.LightLine(3000f, 100f);
			if (extra != null) extra(fl);
		});
		CharacterManager.gameStage = CharacterManager.STAGE.IV;
		return f;
	}

	static SpeedingLight Light (Vector3 pos) {
		GameObject go = SnowLayout.SpeedingLight("Light");
		go.transform.position = pos;
		SpeedingLight light = go.GetComponent<SpeedingLight>();
		light.myState = SpeedingLight.STATE.DARK;
		return light;
	}

	[Fact]
	public void DarkLightReachedBoostsThatStarAndGoesFull () {
		SpeedingLight light = null;
		Flight f = Fly(fl => light = Light(new Vector3(0f, 0f, 110f)));
		Host.Step();
		Assert.Equal(SpeedingLight.STATE.FULL, light.myState);
		Assert.True(CharacterManager.isBoosting[0]);
		Assert.False(CharacterManager.isBoosting[1]);
		Assert.True(GetStatic<float>(typeof(CameraManager), "zoomOutTimer") > 0.9f);
		Host.Run(0.3f);
		Assert.True(CharacterManager.speedingBoostSp[0] > 10f);
		Assert.Equal(0f, CharacterManager.speedingBoostSp[1]);
		Assert.True(light.transform.Find("StarSprite").GetComponent<SpriteRenderer>().color.a > 0.5f);
		NoErrors();
	}

	[Fact]
	public void LightReachedByBBoostsB () {
		SpeedingLight light = null;
		Fly(fl => light = Light(new Vector3(20f, 0f, 110f)));
		Host.Step();
		Assert.Equal(SpeedingLight.STATE.FULL, light.myState);
		Assert.False(CharacterManager.isBoosting[0]);
		Assert.True(CharacterManager.isBoosting[1]);
	}

	[Fact]
	public void GeneratorGeneratorLaysOutGeneratorsAlongItsSine () {
		SpeedingLightGeneratorGenerator gg = null;
		Fly(fl => {
			GameObject parent = new GameObject("Level");
			gg = new GameObject("GG").AddComponent<SpeedingLightGeneratorGenerator>();
			gg.transform.SetParent(parent.transform, false);
			gg.transform.position = new Vector3(0f, 0f, 600f);
			gg.transform.localScale = new Vector3(20f, 1f, 100f);
			gg.lightPrefab = Host.Prefab(new GameObject("Gen", typeof(SpeedingLightGenerator))).transform;
			SpeedingLightGenerator gen = gg.lightPrefab.GetComponent<SpeedingLightGenerator>();
			gen.prefabTr = Host.Prefab(SnowLayout.SpeedingLight("L")).transform;
			gen.zDelta = 10f;
			gg.T = 100f; gg.zDelta = 25f;
		});
		Host.Frames(6);
		Transform[] gens = Array.FindAll(gg.transform.parent.GetComponentsInChildren<Transform>(), t => t.name == "Gen(Clone)");
		Assert.Equal(4, gens.Length);
		Assert.Equal(new Vector3(0f, 0f, 550f), gens[0].position);
		Assert.Equal(new Vector3(10f, 0f, 575f), gens[1].position);
		NoErrors();
	}

	[Fact]
	public void TwoPlayersOnlyGeneratorGoesWithoutTwoPlayers () {
		SpeedingLightGeneratorGenerator gg = null;
		Fly(fl => {
			gg = new GameObject("GG").AddComponent<SpeedingLightGeneratorGenerator>();
			Set(gg, "TwoPlayersOnly", true);
			gg.lightPrefab = Host.Prefab(new GameObject("Gen")).transform;
		});
		Host.Frames(3);
		Assert.True(gg == null);
		Assert.Null(GameObject.Find("Gen(Clone)"));
	}

	// one frame of TrailList's acceleration on A's speed: +30 behind B's trail, -10 aside, -60 in stage V
	[Fact]
	public void PartnerTrailDraftsAInStageIVAndDragsItElsewhere () {
		Flight f = Fly();
		Host.Step();
		f.a.position = new Vector3(f.b.position.x, 0f, f.b.position.z - 3f);
		float[] expected = { 20f + 30f / 30f, 20f - 10f / 30f, 20f - 60f / 30f };
		for (int i = 0; i < 3; i++) {
			if (i == 1) f.a.position = new Vector3(-60f, 0f, f.b.position.z - 2f);
			if (i == 2) CharacterManager.gameStage = CharacterManager.STAGE.V;
			CharacterManager.speedingTrailBoostSp[0] = 20f;
			Host.Step();
			Assert.Equal(expected[i], CharacterManager.speedingTrailBoostSp[0], 3);
		}
	}

	// the generator lets out speeding stars in stage IV; they close on A wherever it goes, their azimuth turning
	// at spPhi, and fade and go in stage V
	[Fact]
	public void SpeedingStarsCircleAAndGoInStageV () {
		Flight f = Fly(fl => {
			Flight.Mark("StageIV-V", 5000f);
			GameObject star = Host.Prefab(new GameObject("SpeedingStar", typeof(SpriteRenderer), typeof(SpeedingStar)));
			Child(star, "BlueTrail", typeof(ParticleSystem));
			SpeedingStarGenerator gen = new GameObject("Gen").AddComponent<SpeedingStarGenerator>();
			gen.transform.position = new Vector3(0f, 0f, -2000f);
			gen.prefabTr = star.transform;
		});
		Host.Run(1f);
		SpeedingStar s = GameObject.Find("SpeedingStar(Clone)").GetComponent<SpeedingStar>();
		Set(s, "spPhi", -0.2f);
		float phi = Get<float>(s, "phi");
		Host.Run(6f);
		Assert.Equal(phi - 0.2f * 6f, Get<float>(s, "phi"), 2);
		Assert.True(Vector3.Distance(s.transform.position, f.a.position) < 400f);
		CharacterManager.gameStage = CharacterManager.STAGE.V;
		Host.Run(1f);
		Assert.False(s.transform.Find("BlueTrail").GetComponent<ParticleSystem>().enableEmission);
		Assert.True(s.GetComponent<SpriteRenderer>().color.a <= 0f);
		Host.Run(5f);
		Assert.True(s == null);
		NoErrors();
	}

	// SlowModTrigger slows only while both stars are in its rect; SlowNebula and NebulaBoost while a star is inside
	[Fact]
	public void SlowAndBoostZonesSetTheModsWhileTheStarsAreInside () {
		SlowModTrigger rect = null;
		Flight f = Fly(fl => {
			rect = new GameObject("SlowRect").AddComponent<SlowModTrigger>();
			rect.transform.localScale = new Vector3(1000f, 1f, 4000f);
			rect.acMod = 0.5f; rect.upSpMod = 0.8f;
		});
		Host.Run(1f);
		Assert.Equal(0.5f, SlowModManager.acMod);
		Assert.Equal(0.8f, SlowModManager.upSpMod);
		f.a.position = new Vector3(-600f, 0f, f.a.position.z);
		Host.Run(0.5f);
		Assert.Equal(1f, SlowModManager.acMod);

		Host.Build(() => Zone(f.b.position, typeof(SlowNebula)));
		Host.Run(0.5f);
		Assert.Equal(0.3f, SlowModManager.acMod);
		GameObject boost = null;
		Host.Build(() => boost = Zone(f.b.position, typeof(NebulaBoost)));
		Host.Run(0.5f);
		Assert.Equal(0.3f, SlowModManager.acMod);
		Assert.True(SlowModManager.upSpMod > 1f);
		boost.transform.position = new Vector3(0f, 0f, -5000f);
		GameObject.Find("SlowNebula").transform.position = new Vector3(0f, 0f, -5000f);
		Host.Run(0.5f);
		Assert.Equal(1f, SlowModManager.acMod);
		Assert.Equal(1f, SlowModManager.upSpMod);
		NoErrors();
	}

	static GameObject Zone (Vector3 pos, Type type) {
		GameObject go = new GameObject(type.Name, typeof(SphereCollider), type);
		go.transform.position = pos;
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = 40f;
		return go;
	}

	// the nebula B flies into hits B and clears with a flash and Lv5 sound 1; one that cannot clear leaves A alone
	[Fact]
	public void NebulaHitsTheStarThatEntersAndClearsWithAFlash () {
		NebulaHitAndClear atA = null, atB = null;
		NewSoundManager sound = null;
		UnityEngine.UI.Image flash = null;
		Flight f = Fly(fl => {
			sound = Sounds.Build(9, 1e5f);
			flash = Flash();
			atA = Nebula(fl.a.position);
			atA.canClear = false;
			atB = Nebula(fl.b.position);
		});
		Host.Frames(2);
		Assert.False(CharacterManager.isHit[0]);
		Assert.True(CharacterManager.isHit[1]);
		Assert.True(atA.GetComponent<ParticleSystem>().enableEmission);
		Assert.False(atB.GetComponent<ParticleSystem>().enableEmission);
		Assert.False(atB.transform.Find("Cloud_Red_Texture").GetComponent<ParticleSystem>().enableEmission);
		Assert.Single(sound.Lv5Sounds[1].oneShots);
		Assert.True(flash.enabled);
		Host.Run(2f);
		Assert.InRange(atB.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0.96f, 0.98f);
		NoErrors();
	}

	static NebulaHitAndClear Nebula (Vector3 pos) {
		GameObject go = new GameObject("Nebula", typeof(ParticleSystem), typeof(SphereCollider));
		go.transform.position = pos;
		go.GetComponent<SphereCollider>().isTrigger = true;
		go.GetComponent<SphereCollider>().radius = 5f;
		foreach (string c in new[] { "Cloud_Purple_huge", "Cloud_Red_huge", "Cloud_Red_Texture" }) Child(go, c, typeof(ParticleSystem));
		return go.AddComponent<NebulaHitAndClear>();
	}

	// a gate takes the stars' flight away for 3 s (CharMove); once LevelClear passes it, its branches rain and it lets them fly
	[Fact]
	public void GateGroundsTheStarsUntilLevelClearPassesIt () {
		LevelGating gate = null;
		Transform clearer = null;
		Flight f = Fly(fl => {
			Flash();
			fl.controller.AddComponent<CharMove>();
			gate = Flight.Mark("Gate", 104f).gameObject.AddComponent<LevelGating>();
			gate.char1 = fl.a; gate.char2 = fl.b;
			GameObject branch = Child(gate.gameObject, "Branch", typeof(ParticleSystem));
			Child(branch, "Rain", typeof(ParticleSystem), typeof(Rain));
			clearer = Flight.Mark("Clearer", 0f);
			clearer.gameObject.AddComponent<LevelClear>().gates = new[] { gate.transform };
		});
		Host.Step();
		Assert.False(CharMove.canFly);
		Assert.True(CharMove.fallingTimer > 2.9f);
		Host.Run(1f);
		Assert.False(CharMove.canFly);
		clearer.position = new Vector3(0f, 0f, 200f);
		Host.Frames(2);
		Assert.True(gate.levelUnlocked);
		Transform branchTr = gate.transform.Find("Branch");
		Assert.False(branchTr.GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(200f, branchTr.Find("Rain").GetComponent<ParticleSystem>().emissionRate);
		Host.Run(2.5f);
		Assert.True(CharMove.canFly);
		NoErrors();
	}
}
