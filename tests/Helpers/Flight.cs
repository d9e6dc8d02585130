using System;
using UnityEngine;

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

	// the statics a fresh launch of the main game has (they outlive a scene, as in Unity): one player, no test
	// level, B free, the default touch scheme, not paused, level III unfinished, no wind, no camera attractor
	public static void Fresh () {
		TitleScreenManager.twoPlayerMode = false;
		TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
		CharacterManager.AIState = CharacterManager.AISTATE.REACT;
		CharacterManager.iOSControlScheme = CharacterManager.iOS_CONTROL_SCHEME.HORIZONTAL_SPLIT;
		GameController.isPause = false;
		Level3Finished.isFinished = false;
		SnowLevelManager.blowState = SnowLevelManager.BLOW_STATE.NONE;
		CameraAttractor.attractors.Clear();
	}

	// the player holds a key until the pair is close enough to elevate (at most the given seconds), then lets go
	public bool Join (KeyCode key, float seconds = 3f) {
		Host.PressKey(key);
		for (float t = 0f; t < seconds && !cm.Elevating(); t += 1f / 30f) Host.Step();
		Host.ReleaseKey(key);
		return cm.Elevating();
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
		foreach (string p in new[] { "Spark", "ShortTrail", "HitSpark" }) Child(star, p).AddComponent<ParticleSystem>();
		foreach (string s in new[] { "StarCoreWhite", "StarSkeleton", "StarShape", "StarshapeLit", "CloudTexture" }) Child(star, s).AddComponent<SpriteRenderer>();
		Child(star, "Halo").AddComponent<Halo>();
		if (ring) Child(Child(star, "ring"), "pTorus1").AddComponent<MeshRenderer>();
		return star.transform;
	}

	static GameObject Child (GameObject parent, string name) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}
}
