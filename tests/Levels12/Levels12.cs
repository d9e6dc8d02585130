using UnityEngine;
using UnityEngine.UI;

// What the Level I and II scripts (J18-J20) look up beside the flight layout: the "SoundManager" with its groups
// and the Lv2 sound marks, the screen flash, an audio container, trigger spheres and light stars. Built inside
// Flight.Build's extra callback.
public static class Levels12 {
	static readonly string[] groups = { "Lv1Lv2Sounds", "Lv2SoundsPart1_1", "Lv2SoundsPart1_2", "Lv2SoundsPart1_3",
		"Lv2SoundsPart2_1", "Lv2SoundsPart2_2", "Lv2SoundsSeries1", "Lv3Sounds", "Lv4Sounds", "SnowStairSounds", "Lv5Sounds",
		"SnowBubbleSounds", "SnowWindSounds", "NebulaSounds", "SpeedingSounds",
		"Lv2LaserSounds/1Lines", "Lv2LaserSounds/2Lines", "Lv2LaserSounds/3Lines", "Lv2LaserSounds/4Lines", "Lv2LaserSounds/5+Lines" };

	public static NewSoundManager SoundManager () {
		GameObject sm = new GameObject("SoundManager", typeof(AudioSource));
		foreach (string path in groups) {
			Transform parent = sm.transform;
			foreach (string part in path.Split('/')) parent = parent.Find(part) ?? Child(parent, part);
			for (int i = 0; i < (path.EndsWith("4Lines") ? 9 : 6); i++) Sound(Child(parent, "s" + i));
		}
		foreach (string s in new[] { "Lv2GatingSound", "Lv3GatingSound", "Lv3BuildingLightUpSound" }) Sound(Child(sm.transform, s));
		string[] marks = { "Lv2SoundStartMark", "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark3", "Lv2SoundMark4", "SnowCircleFallingMark" };
		for (int i = 0; i < marks.Length; i++) Flight.Mark(marks[i], 1000f * i);
		return sm.AddComponent<NewSoundManager>();
	}

	public static AudioSource Sound (Transform t) {
		AudioSource s = t.gameObject.AddComponent<AudioSource>();
		s.clip = AudioClip.Create(t.name, 1f);
		return s;
	}

	public static Image Flash () {
		GameObject go = new GameObject("CameraFlash", typeof(Image), typeof(CameraFlash));
		return go.GetComponent<Image>();
	}

	public static AudioSource[] Container (string tag, int count) {
		GameObject go = new GameObject(tag);
		go.tag = tag;
		for (int i = 0; i < count; i++) Sound(Child(go.transform, "clip" + i));
		go.AddComponent<AudioContainer>();
		return go.GetComponentsInChildren<AudioSource>();
	}

	public static GameObject Trigger (string name, Vector3 pos, float radius) {
		GameObject go = new GameObject(name);
		go.transform.position = pos;
		SphereCollider col = go.AddComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = radius;
		return go;
	}

	// a dark cloud with its Rain
	public static ClearDarkCloud Cloud (Vector3 pos, Transform parent = null) {
		GameObject go = Trigger("DarkCloud", pos, 3f);
		go.AddComponent<ParticleSystem>();
		if (parent != null) go.transform.SetParent(parent, true);
		Child(go.transform, "Rain").gameObject.AddComponent<ParticleSystem>().gameObject.AddComponent<Rain>();
		return go.AddComponent<ClearDarkCloud>();
	}

	// a Level II light star: its sprites, its IntentionTarget and tag
	public static LightStar Star (string name, Vector3 pos, bool bottom = false, bool top = false) {
		GameObject go = new GameObject(name, typeof(IntentionTarget));
		go.tag = "DarkAreaLight";
		go.transform.position = pos;
		Sound(go.transform);
		foreach (string s in new[] { "StarSprite", "Light_Front", "Light_Back" }) Child(go.transform, s).gameObject.AddComponent<SpriteRenderer>();
		LightStar star = go.AddComponent<LightStar>();
		star.isBottom = bottom;
		star.isTop = top;
		return star;
	}

	public static Transform Child (Transform parent, string name) {
		Transform t = new GameObject(name).transform;
		t.SetParent(parent, false);
		return t;
	}

	// A and B hover at the given places (their flight would carry them on) for the frames
	public static void Hold (Flight f, Vector3 a, Vector3 b, int frames) {
		for (int i = 0; i < frames; i++) {
			f.a.position = a;
			f.b.position = b;
			Host.Step();
		}
	}

	// steps frames until the condition holds, for at most the seconds
	public static bool Until (System.Func<bool> condition, float seconds) {
		for (float t = 0f; t < seconds; t += 1f / 30f) {
			if (condition()) return true;
			Host.Step();
		}
		return condition();
	}
}
