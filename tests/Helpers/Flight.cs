using System;
using UnityEngine;
using Xunit;

// The flight layout: the main game scene's objects that CharacterManager, GameController and the managers they
// call look up (shared/JOBS.md J10-J15). A is "Char1" (layer 8), B is "Char2" (layer 9); the mirrored stars are
// Char1_2 and Char2_2. The level marks and boundaries stand where a level's test can move them.
public class Flight {
	public GameObject controller;
	public CharacterManager cm;
	public GameController gc;
	public Transform a, b;
	public Camera cam;
	public CameraManager camera;
	public Transform stormStartMark, asteroidMark, deathMark;
	public Transform[] stageMark;

	public static Flight Build (Vector3 aPos, Vector3 bPos, Action<Flight> extra = null) {
		Flight f = new Flight();
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(MotionBlur), typeof(CameraManager));
			cam.tag = "MainCamera";
			cam.transform.position = new Vector3(0f, 50f, 10f);
			cam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
			f.cam = cam.GetComponent<Camera>();
			f.camera = cam.GetComponent<CameraManager>();

			f.a = Star("Char1", 8, aPos, true);
			f.b = Star("Char2", 9, bPos, false);
			Star("Char1_2", 8, aPos, true);
			Star("Char2_2", 9, bPos, false);

			f.stormStartMark = Mark("StormStartMark", 5000f);
			f.asteroidMark = Mark("AsteroidMark", 8000f);
			f.deathMark = Mark("DeathMark", 9000f);
			foreach (string lv in new[] { "Lv1", "Lv3", "Lv5" }) {
				new GameObject(lv + "_LeftBoundary").transform.position = new Vector3(-100f, 0f, 0f);
				new GameObject(lv + "_RightBoundary").transform.position = new Vector3(100f, 0f, 0f);
			}

			new GameObject("SlowModManager", typeof(SlowModManager));
			new GameObject("PoolManager", typeof(PoolManager));
			GameObject wave = Host.Prefab(new GameObject("WaveTriple", typeof(PoolObject)));
			WaveOnLake lake = new GameObject("WaveOnLake").AddComponent<WaveOnLake>();
			lake.waveTriplePrefab = wave.transform;

			GameObject energy = Host.Prefab(new GameObject("EnergyParticle", typeof(ParticleSystem), typeof(TrailRenderer), typeof(EnergyParticle)));
			GameObject flow = new GameObject("EmitEnergyFlow");
			flow.AddComponent<EmitEnergyFlow>().parPrefab = energy;

			f.controller = new GameObject("GameController");
			f.gc = f.controller.AddComponent<GameController>();
			f.gc.dynamicLoadingOn = false;
			f.cm = f.controller.AddComponent<CharacterManager>();
			f.stageMark = new Transform[5];
			for (int i = 0; i < 5; i++) f.stageMark[i] = Mark("StageMark" + i, 300f * (i + 1));
			f.cm.stageMark = f.stageMark;
			if (extra != null) extra(f);
		});
		return f;
	}

	// the player holds a key until the pair is close enough to elevate (at most the given seconds), then lets go
	public bool Join (KeyCode key, float seconds = 3f) {
		Host.PressKey(key);
		for (float t = 0f; t < seconds && !cm.Elevating(); t += 1f / 30f) Host.Step();
		Host.ReleaseKey(key);
		return cm.Elevating();
	}

	// A and B held at these places (their flight would carry them on) while the seconds pass
	public void Hold (Vector3 aAt, Vector3 bAt, float seconds) {
		for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f) {
			a.position = aAt;
			b.position = bAt;
			Host.Step();
		}
	}

	// as Hold, until done() holds (at most maxSeconds); the seconds it took
	public float HoldUntil (Vector3 aAt, Vector3 bAt, Func<bool> done, float maxSeconds, float dt = 1f / 30f) {
		float t = 0f;
		while (!done()) {
			Assert.True(t < maxSeconds, "not reached in " + maxSeconds + " s");
			a.position = aAt;
			b.position = bAt;
			Host.Step(dt);
			t += dt;
		}
		return t;
	}

	// the player steers A toward B with the arrow keys while B is more than slack to a side, for a frame
	public void Steer (float slack = 1f, float dt = 1f / 30f) {
		float dx = b.position.x - a.position.x;
		if (dx < -slack) Host.PressKey(KeyCode.LeftArrow); else Host.ReleaseKey(KeyCode.LeftArrow);
		if (dx > slack) Host.PressKey(KeyCode.RightArrow); else Host.ReleaseKey(KeyCode.RightArrow);
		Host.Step(dt);
	}

	// steered so, the pair keeps flying together until the time is up or the condition holds; then the keys are let
	// go. Returns the seconds flown.
	public float FlyTogether (float seconds, Func<bool> until = null, float dt = 1f / 30f) {
		float t = 0f;
		for (; t < seconds && (until == null || !until()); t += dt) Steer(1f, dt);
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.ReleaseKey(KeyCode.RightArrow);
		return t;
	}

	public static Transform Mark (string name, float z) {
		Transform t = new GameObject(name).transform;
		t.position = new Vector3(0f, 0f, z);
		return t;
	}

	// a star: its trail particles and renderer, the expression children CharacterManager finds by name, a halo
	static Transform Star (string name, int layer, Vector3 pos, bool ring) {
		GameObject star = new GameObject(name, typeof(ParticleSystem), typeof(TrailRenderer), typeof(MeshRenderer), typeof(SphereCollider));
		star.layer = layer;
		star.tag = "Player";
		star.transform.position = pos;
		foreach (string p in new[] { "Spark", "ShortTrail", "HitSpark" }) GameTest.Child(star, p).AddComponent<ParticleSystem>();
		foreach (string s in new[] { "StarCoreWhite", "StarSkeleton", "StarShape", "StarshapeLit", "CloudTexture" }) GameTest.Child(star, s).AddComponent<SpriteRenderer>();
		GameTest.Child(star, "Halo").AddComponent<Halo>();
		if (ring) GameTest.Child(GameTest.Child(star, "ring"), "pTorus1").AddComponent<MeshRenderer>();
		return star.transform;
	}
}
