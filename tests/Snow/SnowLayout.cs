using System.Reflection;
using UnityEngine;

// Pieces the speeding and snow levels add to the flight layout (tests/Helpers/Flight.cs), built inside its extra
// callback: a SpeedingLight prefab and its generator, the SoundManager children the snow scripts play.
public static class SnowLayout {
	public static GameObject Child (GameObject parent, string name, params System.Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// a SpeedingLight as its prefab has it: the star sprite and its light
	public static GameObject SpeedingLight (string name) {
		GameObject go = new GameObject(name, typeof(PoolObject), typeof(SpeedingLight));
		Child(go, "StarSprite", typeof(SpriteRenderer));
		Child(go, "Light", typeof(SpriteRenderer));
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

	// the SoundManager NewSoundManager.Start looks through: its groups of sources and its sound marks
	public static NewSoundManager Sound () {
		GameObject sm = new GameObject("SoundManager", typeof(AudioSource));
		string[] groups = { "Lv1Lv2Sounds", "Lv2LaserSounds/1Lines", "Lv2LaserSounds/2Lines", "Lv2LaserSounds/3Lines",
			"Lv2LaserSounds/4Lines", "Lv2LaserSounds/5+Lines", "Lv2SoundsPart1_1", "Lv2SoundsPart1_2", "Lv2SoundsPart1_3",
			"Lv2SoundsPart2_1", "Lv2SoundsPart2_2", "Lv2SoundsSeries1", "Lv3Sounds", "Lv4Sounds", "SnowStairSounds", "Lv5Sounds",
			"SnowBubbleSounds", "SnowWindSounds", "NebulaSounds", "SpeedingSounds" };
		foreach (string g in groups) {
			Transform p = sm.transform;
			foreach (string part in g.Split('/')) p = p.Find(part) ?? Child(p.gameObject, part).transform;
			for (int i = 0; i < 9; i++) Child(p.gameObject, "Source" + i, typeof(AudioSource));
		}
		foreach (string s in new[] { "Lv2GatingSound", "Lv3GatingSound", "Lv3BuildingLightUpSound" }) Child(sm, s, typeof(AudioSource));
		foreach (string m in new[] { "Lv2SoundStartMark", "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark3", "SnowCircleFallingMark" }) Flight.Mark(m, 1e5f);
		return sm.AddComponent<NewSoundManager>();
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
