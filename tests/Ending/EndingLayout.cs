using System;
using UnityEngine;

// Level VI and ending layout pieces the meteor, death and ending scripts look up, built inside Flight.Build's extra
// callback: the sound bank NewSoundManager reads at Start, meteor prefabs, and a player who steers A toward B.
public static class EndingLayout {
	public static GameObject Kid (GameObject parent, string name, params Type[] types) {
		GameObject go = new GameObject(name, types);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	// "SoundManager" with the groups and marks NewSoundManager.Start finds; Lv5Sounds holds the two hit sounds
	public static NewSoundManager SoundManager () {
		GameObject sm = new GameObject("SoundManager", typeof(AudioSource));
		foreach (string g in new[] { "Lv1Lv2Sounds", "Lv2SoundsPart1_1", "Lv2SoundsPart1_2", "Lv2SoundsPart1_3", "Lv2SoundsPart2_1",
			"Lv2SoundsPart2_2", "Lv2SoundsSeries1", "Lv3Sounds", "Lv4Sounds", "SnowStairSounds", "SnowBubbleSounds", "SnowWindSounds",
			"NebulaSounds", "SpeedingSounds" }) Kid(sm, g);
		GameObject lasers = Kid(sm, "Lv2LaserSounds");
		foreach (string g in new[] { "1Lines", "2Lines", "3Lines", "4Lines", "5+Lines" }) Kid(lasers, g);
		foreach (string g in new[] { "Lv2GatingSound", "Lv3GatingSound", "Lv3BuildingLightUpSound" }) Kid(sm, g, typeof(AudioSource));
		GameObject lv5 = Kid(sm, "Lv5Sounds");
		Kid(lv5, "HitA", typeof(AudioSource));
		Kid(lv5, "HitB", typeof(AudioSource));
		foreach (string m in new[] { "Lv2SoundStartMark", "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark3", "SnowCircleFallingMark" }) new GameObject(m);
		return sm.AddComponent<NewSoundManager>();
	}

	public static AudioSource HitSound () {
		return GameObject.Find("SoundManager").transform.Find("Lv5Sounds/HitA").GetComponent<AudioSource>();
	}

	// a pooled dust or shard effect
	public static GameObject Dust (string name) {
		GameObject dust = Host.Prefab(new GameObject(name, typeof(DustParticle)));
		Kid(dust, "Particle", typeof(ParticleSystem));
		return dust;
	}

	// a meteor as the prefabs have it: a trigger sphere, the sprite container RandomSprite picks from, the particle trail
	public static GameObject Meteor (string name, Type script, float radius = 2f, bool prefab = true) {
		GameObject m = new GameObject(name, typeof(SphereCollider));
		if (prefab) Host.Prefab(m);
		SphereCollider col = m.GetComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = radius;
		GameObject sprites = Kid(m, "SpriteContainer");
		Kid(sprites, "Sprite", typeof(SpriteRenderer));
		sprites.AddComponent<RandomSprite>();
		Kid(m, "ParticleTrail", typeof(ParticleSystem));
		Component c = m.AddComponent(script);
		if (c is MeteorMovement mm) {
			mm.destroyDustParTr = Dust("Dust").transform;
			mm.breakdownShredTr = Dust("Shred").transform;
		} else if (c is StaticMeteor sm) {
			sm.destroyDustParTr = Dust("Dust").transform;
			sm.breakdownParTr = Dust("Shred").transform;
		}
		return m;
	}

	// the pair placed in a stage, the camera put over it, as a run placed at a chapter starts
	public static Flight Level (CharacterManager.STAGE stage, Vector3 a, Vector3 b, Action<Flight> extra) {
		TitleScreenManager.twoPlayerMode = false;
		TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
		Flight f = Flight.Build(a, b, extra);
		CharacterManager.gameStage = stage;
		CharacterManager.reachGround = true;
		f.camera.SetUpCamera();
		return f;
	}

	// the player keeps A under B with the arrow keys, for one frame
	public static void Steer (Flight f) {
		float dx = f.b.position.x - f.a.position.x;
		Host.ReleaseKey(dx > 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
		if (Mathf.Abs(dx) > 2f) Host.PressKey(dx > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		else Host.ReleaseKey(dx > 0 ? KeyCode.RightArrow : KeyCode.LeftArrow);
		Host.Step();
	}

	public static void Steer (Flight f, float seconds) {
		for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f) Steer(f);
	}

	// frames (steered when a flight is given) until done, within maxSeconds
	public static void Until (Func<bool> done, float maxSeconds, Flight steer = null) {
		for (float t = 0f; !done() && t < maxSeconds; t += 1f / 30f) {
			if (steer != null) Steer(steer); else Host.Step();
		}
		Xunit.Assert.True(done());
	}
}

// The area's tests end with the in-game statics as the title finds them (not in game, stage PRE), so a test that
// boots out of game does not inherit a run's stage.
public abstract class EndingTest : GameTest, IDisposable {
	public void Dispose () {
		GameController.isInGame = false;
		CharacterManager.gameStage = CharacterManager.STAGE.PRE;
	}
}
