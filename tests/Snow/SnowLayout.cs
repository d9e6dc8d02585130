using System.Reflection;
using UnityEngine;

// Pieces the speeding and snow levels add to the flight layout (tests/Helpers/Flight.cs), built inside its extra
// callback: a SpeedingLight prefab and its generator, the blizzard's SnowLevelManager and its marks.
public static class SnowLayout {
	// a SpeedingLight as its prefab has it: the star sprite and its light
	public static GameObject SpeedingLight (string name) {
		GameObject go = new GameObject(name, typeof(PoolObject), typeof(SpeedingLight));
		GameTest.Child(go, "StarSprite", typeof(SpriteRenderer));
		GameTest.Child(go, "Light", typeof(SpriteRenderer));
		return go;
	}

	// the stage IV speeding lights the NPC seeks: a line of them from z0 to z0 + length
	public static SpeedingLightGenerator LightLine (float z0, float length) {
		GameObject prefab = Host.Prefab(SpeedingLight("SpeedingLight"));
		prefab.GetComponent<SpeedingLight>().myState = global::SpeedingLight.STATE.DARK;
		SpeedingLightGenerator gen = new GameObject("SpeedingLightGenerator").AddComponent<SpeedingLightGenerator>();
		gen.transform.position = new Vector3(0f, 0f, z0 + length / 2f);
		gen.transform.localScale = new Vector3(0f, 1f, length);
		gen.prefabTr = prefab.transform;
		gen.myMod = SinWaveLadderGenerator.MOD.LINE;
		gen.T = 100f;
		gen.zDelta = 50f;
		return gen;
	}

	// stage V's blizzard: SnowLevelManager with its marks (the pillar centre at centreX, the falling mark far above)
	public static SnowLevelManager Blizzard (float centreX) {
		Flight.Mark("SnowPillarCenterMark", 0f).position = new Vector3(centreX, 0f, 0f);
		Flight.Mark("StormEndMark", 1e4f);
		Flight.Mark("Circle3FallingMark", 1e4f);
		SnowLevelManager slm = new GameObject("SnowLevelManager").AddComponent<SnowLevelManager>();
		typeof(SnowLevelManager).GetField("windTrailPrefab", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(slm, Host.Prefab(new GameObject("WindTrail")).transform);
		return slm;
	}
}
