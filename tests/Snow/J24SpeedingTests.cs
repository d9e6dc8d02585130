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
		TitleScreenManager.twoPlayerMode = false;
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
}
