using UnityEngine;

// What the Level I and II scripts (J18-J20) look up beside the flight layout and the sounds (tests/Helpers): an audio
// container, trigger spheres, dark clouds and light stars. Built inside Flight.Build's extra callback.
public static class Levels12 {
	public static AudioSource Sound (Transform t) {
		AudioSource s = t.gameObject.AddComponent<AudioSource>();
		s.clip = AudioClip.Create(t.name, 1f);
		return s;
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
}
