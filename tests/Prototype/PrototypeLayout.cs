using System;
using UnityEngine;

// The first prototype's scene (J36): "GameController" with the prototype controller, the two stars and their
// mirrors with the children the prototype controllers find by name, and the energy flow with its pool.
public class PrototypeLayout {
	public GameObject controller;
	public Transform a, b, a2, b2;

	public static PrototypeLayout Build (Vector3 aPos, Vector3 bPos, Action<PrototypeLayout> extra = null) {
		PrototypeLayout p = new PrototypeLayout();
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource));
			cam.tag = "MainCamera";
			p.a = Star("Char1", aPos);
			p.b = Star("Char2", bPos);
			p.a2 = Star("Char1_2", aPos);
			p.b2 = Star("Char2_2", bPos);
			p.a2.tag = p.b2.tag = "Untagged";
			new GameObject("PoolManager", typeof(PoolManager));
			GameObject energy = Host.Prefab(new GameObject("EnergyParticle", typeof(ParticleSystem), typeof(TrailRenderer), typeof(EnergyParticle)));
			new GameObject("EmitEnergyFlow").AddComponent<EmitEnergyFlow>().parPrefab = energy;
			p.controller = new GameObject("GameController");
			if (extra != null) extra(p);
		});
		return p;
	}

	static Transform Star (string name, Vector3 pos) {
		GameObject star = new GameObject(name, typeof(ParticleSystem));
		star.tag = "Player";
		star.transform.position = pos;
		foreach (string child in new[] { "Spark", "Sphere", "Sphere_spark", "ShortTrail", "Circle", "Core", "HitSpark" }) {
			GameObject c = new GameObject(child, typeof(ParticleSystem));
			c.transform.SetParent(star.transform, false);
		}
		return star.transform;
	}

	// a prototype controller on GameController, its stars set as the inspector would
	public T Control<T> () where T : MonoBehaviour {
		T c = controller.AddComponent<T>();
		foreach (var (field, value) in new[] { ("aTr", a), ("bTr", b), ("a2Tr", a2), ("b2Tr", b2) }) {
			var f = typeof(T).GetField(field);
			if (f != null) f.SetValue(c, value);
		}
		return c;
	}
}
