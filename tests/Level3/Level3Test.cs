using System;
using UnityEngine;

// Level III's pieces on top of the flight layout and the sounds (tests/Helpers): the music manager's building musics,
// sprites and children with components.
public abstract class Level3Test : GameTest {
	// the flight in level III (CharacterManager's Awake starts it at PRE)
	protected static Flight Fly (Vector3 aPos, Vector3 bPos, Action<Flight> extra) {
		Flight f = Flight.Build(aPos, bPos, extra);
		CharacterManager.gameStage = CharacterManager.STAGE.III;
		return f;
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

	protected static float CameraTimer (string name) {
		return GetStatic<float>(typeof(CameraManager), name);
	}
}
