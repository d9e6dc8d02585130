using UnityEngine;

// The sound objects of the main game scene: "SoundManager" (NewSoundManager with its groups of AudioSources, each
// with a clip) and the z marks it and the light stars find, those not yet there standing markStep apart from markZ.
// Build inside a Host.Build.
public static class Sounds {
	static readonly string[] GROUPS = {
		"Lv1Lv2Sounds", "Lv2SoundsPart1_1", "Lv2SoundsPart1_2", "Lv2SoundsPart1_3", "Lv2SoundsPart2_1", "Lv2SoundsPart2_2",
		"Lv2SoundsSeries1", "Lv3Sounds", "Lv4Sounds", "SnowStairSounds", "Lv5Sounds", "SnowBubbleSounds", "SnowWindSounds",
		"NebulaSounds", "SpeedingSounds"
	};

	public static NewSoundManager Build (int perGroup = 12, float markZ = 0f, float markStep = 0f) {
		GameObject manager = new GameObject("SoundManager", typeof(AudioSource));
		foreach (string g in GROUPS) Group(g, manager.transform, perGroup);
		Transform lasers = new GameObject("Lv2LaserSounds").transform;
		lasers.SetParent(manager.transform, false);
		foreach (string g in new[] { "1Lines", "2Lines", "3Lines", "4Lines", "5+Lines" }) Group(g, lasers, 9);
		foreach (string s in new[] { "Lv2GatingSound", "Lv3GatingSound", "Lv3BuildingLightUpSound" }) Source(s, manager.transform);
		string[] marks = { "Lv2SoundStartMark", "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark3", "Lv2SoundMark4", "SnowCircleFallingMark" };
		for (int i = 0; i < marks.Length; i++) {
			if (GameObject.Find(marks[i]) == null) new GameObject(marks[i]).transform.position = new Vector3(0f, 0f, markZ + markStep * i);
		}
		return manager.AddComponent<NewSoundManager>();
	}

	public static Transform Group (string name, Transform parent, int count) {
		Transform group = new GameObject(name).transform;
		group.SetParent(parent, false);
		for (int i = 0; i < count; i++) Source(name + i, group);
		return group;
	}

	public static AudioSource Source (string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = AudioClip.Create(name, 100f);
		return source;
	}
}
