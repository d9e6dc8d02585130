// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: audio and animators (state only: nothing is heard or animated), colliders with trigger messages
// between overlapping SphereColliders once per fixed step, and Android's Java bridge as a device stand-in.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class AudioClip : Object {
		public float length { get; set; }
		public static AudioClip Create (string name, float length) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioSource : Behaviour {
		bool playing;
		float playTime;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public int playCount { get; private set; }
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public bool isPlaying { get { return playing; } }
		public float time { get { return playTime; } set { playTime = value; } }

		public void Play () { playing = true; playTime = 0f; playCount++; }
		public void Stop () { playing = false; playTime = 0f; }
		public void Pause () { playing = false; }
		public void PlayOneShot (AudioClip clip) { oneShots.Add(clip); }
		public void PlayOneShot (AudioClip clip, float volumeScale) { oneShots.Add(clip); }

		// a clip that is not looping ends after its length
		internal override void EngineUpdate (float dt) {
			if (!playing || !enabled || AudioListener.pause) return;
			playTime += dt;
			if (clip != null && clip.length > 0f && playTime >= clip.length) {
				if (loop) playTime %= clip.length; else { playing = false; playTime = 0f; }
			}
		}
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class Animator : Behaviour {
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public readonly List<string> triggers = new List<string>();
		public float speed { get; set; } = 1f;
		public void SetFloat (string name, float value) { parameters[name] = value; }
		public float GetFloat (string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0f; }
		public void SetBool (string name, bool value) { parameters[name] = value; }
		public bool GetBool (string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetTrigger (string name) { triggers.Add(name); }
	}

	public class Collider : Component {
		bool enabledFlag = true;
		public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;
		public Vector3 center { get; set; }
		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); }
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity { get; set; }
		public void AddForce (float x, float y, float z) { velocity += new Vector3(x, y, z); }
	}

	public class CharacterController : Collider {}

	public class Collision {
		public Collider collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	// Trigger messages: once per fixed step, OnTriggerEnter/Stay/Exit between overlapping enabled SphereColliders
	// on active objects where at least one of the pair is a trigger.
	public static class Physics {
		static readonly HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		internal static void Reset () { touching.Clear(); }

		internal static void Simulate () {
			List<SphereCollider> all = new List<SphereCollider>();
			foreach (Object o in Host.LiveObjects(typeof(SphereCollider))) if (((SphereCollider)o).enabled) all.Add((SphereCollider)o);
			HashSet<(SphereCollider, SphereCollider)> now = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					SphereCollider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger) continue;
					if (a.gameObject == b.gameObject) continue;
					if (Vector3.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius) continue;
					var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
					now.Add(pair);
				}
			}
			foreach (var pair in now) Send(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching) {
				if (!now.Contains(pair) && pair.Item1 && pair.Item2 && pair.Item1.enabled && pair.Item2.enabled
					&& pair.Item1.gameObject.activeInHierarchy && pair.Item2.gameObject.activeInHierarchy) Send(pair, "OnTriggerExit");
			}
			touching.Clear();
			foreach (var pair in now) touching.Add(pair);
		}

		static void Send ((SphereCollider a, SphereCollider b) pair, string message) {
			SendTo(pair.a, pair.b, message);
			SendTo(pair.b, pair.a, message);
		}
		static void SendTo (Collider receiver, Collider other, string message) {
			if (!receiver || !other) return;
			foreach (Component c in receiver.gameObject.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, message, other);
			}
		}
	}

	// Android's Java bridge: a device stand-in. Calls are recorded; a call asking for a value answers what the host
	// set in Host.AndroidAnswers, else the type's default (nothing granted); a static field answers a new bridge object.
	public class AndroidJavaObject : IDisposable {
		public static readonly List<string> calls = new List<string>();
		public readonly string className;
		public AndroidJavaObject (string className, params object[] args) { this.className = className; }
		public void Call (string methodName, params object[] args) { calls.Add(className + "." + methodName); }
		public T Call<T> (string methodName, params object[] args) {
			calls.Add(className + "." + methodName);
			return Host.AndroidAnswers.TryGetValue(className + "." + methodName, out object answer) ? (T)answer : default(T);
		}
		public T GetStatic<T> (string fieldName) {
			calls.Add(className + "." + fieldName);
			if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			return default(T);
		}
		public void Dispose () {}
	}
	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base(className) {}
	}
	public class AndroidJavaProxy {
		public AndroidJavaProxy (string javaInterface) {}
	}
}
