using System;
using UnityEngine;
using Xunit;

// Level III's pieces on top of the flight layout (tests/Helpers/Flight.cs): the effects bank the lights and
// symbols play through, the music manager's building musics, sprites and children with components.
public abstract class Level3Test : GameTest {
	static readonly string[] soundGroups = { "Lv1Lv2Sounds", "Lv2LaserSounds/1Lines", "Lv2LaserSounds/2Lines", "Lv2LaserSounds/3Lines",
		"Lv2LaserSounds/4Lines", "Lv2LaserSounds/5+Lines", "Lv2SoundsPart1_1", "Lv2SoundsPart1_2", "Lv2SoundsPart1_3", "Lv2SoundsPart2_1",
		"Lv2SoundsPart2_2", "Lv2SoundsSeries1", "Lv3Sounds", "Lv4Sounds", "SnowStairSounds", "Lv5Sounds", "SnowBubbleSounds",
		"SnowWindSounds", "NebulaSounds", "SpeedingSounds" };
	static readonly string[] soundMarks = { "Lv2SoundStartMark", "Lv2SoundMark1", "Lv2SoundMark2", "Lv2SoundMark3", "SnowCircleFallingMark" };

	protected Level3Test () {
		CharControl_upanddown2.myEndState = CharControl_upanddown2.EndState.NONE;
		TestManager._TestLevel = TestManager.TESTINGLEVEL.NONE;
		TitleScreenManager.twoPlayerMode = false;
		Level3Finished.isFinished = false;
		CameraAttractor.attractors.Clear(); // a reset world leaves its attractors in the list (no OnDisable)
	}

	// the flight in level III (CharacterManager's Awake starts it at PRE)
	protected static Flight Fly (Vector3 aPos, Vector3 bPos, Action<Flight> extra) {
		Flight f = Flight.Build(aPos, bPos, extra);
		CharacterManager.gameStage = CharacterManager.STAGE.III;
		return f;
	}

	// "SoundManager": NewSoundManager with its groups of sources (five each) and single sounds, and the marks it reads
	protected static NewSoundManager SoundManager () {
		GameObject go = new GameObject("SoundManager", typeof(AudioSource));
		foreach (string path in soundGroups) {
			Transform group = go.transform;
			foreach (string part in path.Split('/')) group = group.Find(part) ?? Obj(part, group).transform;
			for (int i = 0; i < 5; i++) Sound(group.name + i, group);
		}
		foreach (string single in new[] { "Lv2GatingSound", "Lv3GatingSound", "Lv3BuildingLightUpSound" }) Sound(single, go.transform);
		foreach (string mark in soundMarks) Obj(mark, new Vector3(0f, 0f, 100000f));
		return go.AddComponent<NewSoundManager>();
	}

	static void Sound (string part, Transform parent) {
		Obj(part, parent).AddComponent<AudioSource>().clip = AudioClip.Create(part, 1f);
	}

	// the music manager as far as the building musics go: its own music-by-height is J33's and stays off here
	protected static AudioSource[] BuildingMusics (int count) {
		GameObject go = new GameObject("MusicManager");
		NewMusicManager music = go.AddComponent<NewMusicManager>();
		music.enabled = false;
		music.Lv3BuildingMusics = new AudioSource[count];
		for (int i = 0; i < count; i++) {
			music.Lv3BuildingMusics[i] = Obj("Lv3BuildingMusic" + i, go.transform).AddComponent<AudioSource>();
			music.Lv3BuildingMusics[i].volume = 0f;
		}
		return music.Lv3BuildingMusics;
	}

	protected static GameObject Part (string name, Transform parent, Vector3 localPos, params Type[] components) {
		GameObject go = Obj(name, parent);
		go.transform.localPosition = localPos;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	protected static Sprite NewSprite (string name) {
		Sprite s = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	protected static float Alpha (GameObject go) {
		return go.GetComponent<SpriteRenderer>().color.a;
	}

	// the pair held at these places (the flight would bring them there) while the given seconds pass
	protected static void Hold (Flight f, Vector3 a, Vector3 b, float seconds) {
		for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f) {
			f.a.position = a;
			f.b.position = b;
			Host.Step();
		}
	}

	// as Hold, until done() holds (at most maxSeconds); the seconds it took
	protected static float HoldUntil (Flight f, Vector3 a, Vector3 b, Func<bool> done, float maxSeconds, float dt = 1f / 30f) {
		float t = 0f;
		while (!done()) {
			Assert.True(t < maxSeconds, "not reached in " + maxSeconds + " s");
			f.a.position = a;
			f.b.position = b;
			Host.Step(dt);
			t += dt;
		}
		return t;
	}

	protected static float CameraTimer (string name) {
		return GetStatic<float>(typeof(CameraManager), name);
	}
}
