using System;
using UnityEngine;

// Level VI and ending layout pieces the meteor, death and ending scripts look up, built inside Flight.Build's extra
// callback: meteor prefabs, and a player who steers A toward B.
public static class EndingLayout {
	// a pooled dust or shard effect
	public static GameObject Dust (string name) {
		GameObject dust = Host.Prefab(new GameObject(name, typeof(DustParticle)));
		GameTest.Child(dust, "Particle", typeof(ParticleSystem));
		return dust;
	}

	// a meteor as the prefabs have it: a trigger sphere, the sprite container RandomSprite picks from, the particle trail
	public static GameObject Meteor (string name, Type script, float radius = 2f, bool prefab = true) {
		GameObject m = new GameObject(name, typeof(SphereCollider));
		if (prefab) Host.Prefab(m);
		SphereCollider col = m.GetComponent<SphereCollider>();
		col.isTrigger = true;
		col.radius = radius;
		GameObject sprites = GameTest.Child(m, "SpriteContainer");
		GameTest.Child(sprites, "Sprite", typeof(SpriteRenderer));
		sprites.AddComponent<RandomSprite>();
		GameTest.Child(m, "ParticleTrail", typeof(ParticleSystem));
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
		Flight f = Flight.Build(a, b, extra);
		CharacterManager.gameStage = stage;
		CharacterManager.reachGround = true;
		f.camera.SetUpCamera();
		return f;
	}

	// the player keeps A under B with the arrow keys (within 2 of it), for the seconds (a frame if none are given)
	public static void Steer (Flight f, float seconds = 1f / 30f) {
		for (float t = 0f; t < seconds - 1e-4f; t += 1f / 30f) f.Steer(2f);
	}
}
