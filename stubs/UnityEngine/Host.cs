// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: Host, the one host-facing class. The player (player/), the tests and anyone trying a job use it to
// reset the world, build a scene's layout, step frames or run for a time, press keys, set touches and the mouse,
// set the platform, paths and screen, and see scene loads, Quit and OpenURL requests. It also runs Unity's player
// loop: Awake/OnEnable/Start, FixedUpdate with trigger messages, Update, Invoke, coroutines, LateUpdate, OnGUI,
// end of frame, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Host {
		internal const int DONT_DESTROY_SCENE = -1;

		static readonly List<Object> objects = new List<Object>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(int index, LoadSceneMode mode, AsyncOperation op)> pendingLoads = new List<(int, LoadSceneMode, AsyncOperation)>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
		static int building;
		static int loadingScene = -2;
		internal static int activeScene;
		static float fixedTime;

		// what the game asked of the host
		public static readonly List<int> SceneLoads = new List<int>();
		public static readonly List<int> SceneUnloads = new List<int>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }
		/// <summary>Called with each line the game logs (the player prints them).</summary>
		public static Action<string> LogHandler;

		// what the host sets
		public static RuntimePlatform Platform = RuntimePlatform.WindowsPlayer;
		public static SystemLanguage Language = SystemLanguage.English;
		public static string BundleId = "";
		public static string PersistentDataPath;
		public static string DataPath;
		public static int ScreenWidth = 1024, ScreenHeight = 768;
		/// <summary>What the device answers on Android's Java bridge, by "class.method" as AndroidJavaObject.calls records it.</summary>
		public static readonly Dictionary<string, object> AndroidAnswers = new Dictionary<string, object>();

		/// <summary>Empties the world: objects, scenes, time, input, logs, PlayerPrefs; new empty data folders.</summary>
		public static void Reset () {
			// the old world is unloaded: its scripts get OnDisable and OnDestroy
			foreach (Object o in objects.ToArray()) {
				if (o is GameObject go && !go.destroyed && go.transform.parent == null) DestroyNow(go);
			}
			foreach (Object o in objects) o.destroyed = true;
			objects.Clear(); pendingAwake.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			pendingLoads.Clear(); pendingOps.Clear(); building = 0; loadingScene = -2; activeScene = 0; fixedTime = 0f;
			SceneLoads.Clear(); SceneUnloads.Clear(); OpenedURLs.Clear(); Log.Clear(); Errors.Clear(); QuitRequested = false;
			Platform = RuntimePlatform.WindowsPlayer; Language = SystemLanguage.English; BundleId = "";
			ScreenWidth = 1024; ScreenHeight = 768; AndroidAnswers.Clear();
			string root = Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N"));
			PersistentDataPath = Path.Combine(root, "persistent");
			DataPath = Path.Combine(root, "data");
			Directory.CreateDirectory(PersistentDataPath);
			Directory.CreateDirectory(DataPath);
			Random.seed = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reset(); Physics.Reset(); GUI.Reset(); Gizmos.Reset(); Graphics.Reset();
			AudioListener.volume = 1f; AudioListener.pause = false;
		}

		/// <summary>Builds a layout as a scene load does: Awake and OnEnable run once everything is in place.</summary>
		public static void Build (Action layout) {
			building++;
			try { layout(); } finally { building--; }
			if (building == 0) FlushAwake();
		}

		/// <summary>Makes an object a prefab: an asset outside the scenes, never awake or updated; Instantiate clones it into the scene.</summary>
		public static GameObject Prefab (GameObject go) {
			go.asset = true;
			return go;
		}

		public static void PressKey (KeyCode key) { Input.Press(key); }
		public static void ReleaseKey (KeyCode key) { Input.Release(key); }
		public static void SetAxis (string axis, float value) { Input.axes[axis] = value; }
		public static void SetMouse (Vector3 position) { Input.mousePos = position; }
		public static void SetMouseButton (int button, bool down) { Input.SetMouseButton(button, down); }
		public static void SetTouches (params Touch[] touches) { Input.touchList = touches; }

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step (float dt = 1f / 30f) {
			Time.BeginFrame(dt);
			Input.BeginFrame();
			GUI.Reset();
			while (fixedTime + Time.fixedDeltaTime <= Time.time) {
				RunStarts();
				fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "FixedUpdate", null);
				Physics.Simulate();
				Time.inFixed = false;
			}
			RunStarts();
			foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "Update", null);
			RunInvokes();
			RunCoroutines(false);
			foreach (Object o in objects.ToArray()) {
				if (o is Component c && !(c is MonoBehaviour) && !c.destroyed && c.gameObject.activeInHierarchy) c.EngineUpdate(Time.deltaTime);
			}
			foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "LateUpdate", null);
			foreach (MonoBehaviour mb in Running()) Messages.Call(mb, "OnGUI", null);
			RunCoroutines(true);
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			foreach (AsyncOperation op in pendingOps.ToArray()) { op.isDone = true; op.progress = 1f; pendingOps.Remove(op); }
			RunSceneLoads();
		}

		/// <summary>Steps frames of dt until the given (unscaled) seconds have passed.</summary>
		public static void Run (float seconds, float dt = 1f / 30f) {
			for (float t = 0f; t < seconds - 1e-4f; t += dt) Step(dt);
		}

		public static void Frames (int count, float dt = 1f / 30f) {
			for (int i = 0; i < count; i++) Step(dt);
		}

		// ---- the object registry ----

		internal static int SceneForNewObjects { get { return loadingScene != -2 ? loadingScene : activeScene; } }
		internal static void Register (Object o) { objects.Add(o); }

		internal static IEnumerable<GameObject> LiveGameObjects () {
			foreach (Object o in objects.ToArray()) if (o is GameObject go && !go.destroyed && go.activeInHierarchy) yield return go;
		}
		internal static IEnumerable<Object> LiveObjects (Type type) {
			foreach (Object o in objects.ToArray()) {
				if (o.destroyed || !type.IsInstanceOfType(o)) continue;
				GameObject go = o as GameObject ?? ((Component)o).gameObject;
				if (go.activeInHierarchy) yield return o;
			}
		}
		static IEnumerable<MonoBehaviour> Running () {
			foreach (Object o in objects.ToArray()) {
				if (o is MonoBehaviour mb && mb.started && !mb.destroyed && mb.isActiveAndEnabled) yield return mb;
			}
		}

		// ---- lifecycle ----

		internal static void ComponentAdded (Component c) {
			foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true)) {
				if (r.type != null && c.gameObject.GetComponent(r.type) == null) c.gameObject.AddComponent(r.type);
			}
			if (!(c is MonoBehaviour mb)) return;
			if (building > 0) { pendingAwake.Add(mb); return; }
			if (mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
		}

		internal static void Instantiated (GameObject root) {
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true)) list.Add(mb);
			if (building > 0) { pendingAwake.AddRange(list); return; }
			foreach (MonoBehaviour mb in list) if (mb.gameObject.activeInHierarchy && !mb.destroyed) AwakeAndEnable(mb);
		}

		static void FlushAwake () {
			List<MonoBehaviour> list = new List<MonoBehaviour>(pendingAwake);
			pendingAwake.Clear();
			foreach (MonoBehaviour mb in list) {
				if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
			}
			foreach (MonoBehaviour mb in list) {
				if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "OnEnable", null);
			}
		}

		static void AwakeAndEnable (MonoBehaviour mb) {
			if (!mb.awoken) { mb.awoken = true; Messages.Call(mb, "Awake", null); }
			if (!mb.destroyed && mb.isActiveAndEnabled) Messages.Call(mb, "OnEnable", null);
		}

		internal static void ActivationChanged (GameObject go, bool active) {
			if (building > 0 && active) {
				foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false)) if (!mb.awoken && !pendingAwake.Contains(mb)) pendingAwake.Add(mb);
				return;
			}
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectChanged(go, list);
			foreach (MonoBehaviour mb in list) {
				if (mb.destroyed) continue;
				if (active) AwakeAndEnable(mb);
				else {
					if (mb.enabledFlag) Messages.Call(mb, "OnDisable", null);
					coroutines.RemoveAll(c => c.owner == mb);
				}
			}
		}
		static void CollectChanged (GameObject go, List<MonoBehaviour> list) {
			foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			foreach (Transform child in go.transform.children) if (child.gameObject.activeSelf) CollectChanged(child.gameObject, list);
		}

		internal static void EnabledChanged (Behaviour b, bool enabled) {
			if (!(b is MonoBehaviour mb) || building > 0) return;
			if (enabled) AwakeAndEnable(mb);
			else Messages.Call(mb, "OnDisable", null);
		}

		static void RunStarts () {
			foreach (Object o in objects.ToArray()) {
				if (o is MonoBehaviour mb && mb.awoken && !mb.started && !mb.destroyed && mb.isActiveAndEnabled) {
					mb.started = true;
					Messages.Call(mb, "Start", null);
				}
			}
		}

		internal static void QueueDestroy (Object obj) {
			if (building > 0) DestroyNow(obj); else destroyQueue.Add(obj);
		}

		internal static void DestroyNow (Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				bool wasActive = go.activeInHierarchy;
				foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb) {
						if (wasActive && mb.enabledFlag && mb.awoken) Messages.Call(mb, "OnDisable", null);
						if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
					}
					c.destroyed = true;
				}
				go.destroyed = true;
				Transform p = go.transform.parentTr;
				if (p != null) p.children.Remove(go.transform);
				Forget(go);
			} else if (obj is Component comp) {
				if (comp is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
				if (comp is MonoBehaviour mb) {
					if (mb.isActiveAndEnabled && mb.awoken) Messages.Call(mb, "OnDisable", null);
					if (mb.awoken) Messages.Call(mb, "OnDestroy", null);
				}
				comp.destroyed = true;
				comp.gameObject.components.Remove(comp);
				objects.Remove(comp);
				coroutines.RemoveAll(c => c.owner == comp);
				invokes.RemoveAll(i => i.owner == comp);
			} else {
				obj.destroyed = true;
			}
		}
		static void Forget (GameObject go) {
			objects.RemoveAll(o => o.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines (MonoBehaviour owner, Predicate<Coroutine> match) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.owner == owner && match(c)) { c.done = true; coroutines.Remove(c); }
			}
		}

		static void Advance (Coroutine c) {
			bool more;
			try { more = c.routine.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); more = false; }
			if (!more) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			c.waitFrame = Time.frameCount;
			c.wait = y;
			if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (y is IEnumerator nested) c.wait = StartCoroutine(c.owner, nested);
		}

		static bool Ready (Coroutine c, bool endOfFrame) {
			object w = c.wait;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (w == null) return Time.frameCount > c.waitFrame;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt;
			if (w is AsyncOperation op) return op.isDone;
			if (w is Coroutine inner) return inner.done;
			return Time.frameCount > c.waitFrame;
		}

		static void RunCoroutines (bool endOfFrame) {
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.owner.destroyed || !coroutines.Contains(c)) continue;
				if (Ready(c, endOfFrame)) Advance(c);
			}
		}

		// ---- Invoke ----

		class InvokeCall { public MonoBehaviour owner; public string method; public float due; }

		internal static void AddInvoke (MonoBehaviour owner, string method, float time) {
			invokes.Add(new InvokeCall { owner = owner, method = method, due = Time.time + time });
		}
		static void RunInvokes () {
			foreach (InvokeCall call in invokes.ToArray()) {
				if (call.due > Time.time || !invokes.Contains(call) || call.owner.destroyed) continue;
				invokes.Remove(call);
				MethodInfo m = Messages.Find(call.owner.GetType(), call.method, 0);
				if (m != null && call.owner.gameObject.activeInHierarchy) Messages.Run(call.owner, m, null);
			}
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad (int index, LoadSceneMode mode) {
			AsyncOperation op = new AsyncOperation();
			pendingLoads.Add((index, mode, op));
			return op;
		}

		internal static AsyncOperation QueueOperation () {
			AsyncOperation op = new AsyncOperation();
			pendingOps.Add(op);
			return op;
		}

		internal static void Unload (int index) {
			SceneUnloads.Add(index);
			foreach (Object o in objects.ToArray()) {
				if (o is GameObject go && !go.destroyed && go.transform.parent == null && go.sceneIndex == index) DestroyNow(go);
			}
		}

		static void RunSceneLoads () {
			while (pendingLoads.Count > 0) {
				var load = pendingLoads[0];
				if (!load.op.allowSceneActivation) { load.op.progress = 0.9f; return; }
				pendingLoads.RemoveAt(0);
				if (load.mode == LoadSceneMode.Single) {
					foreach (Object o in objects.ToArray()) {
						if (o is GameObject go && !go.destroyed && go.transform.parent == null && go.sceneIndex != DONT_DESTROY_SCENE) DestroyNow(go);
					}
					coroutines.RemoveAll(c => c.owner.destroyed);
					activeScene = load.index;
				}
				SceneLoads.Add(load.index);
				WriteLog("Scene load: " + load.index + (load.mode == LoadSceneMode.Additive ? " (additive)" : ""));
				loadingScene = load.index;
				try {
					Build(() => SceneManager.RaiseLoaded(new Scene(load.index), load.mode));
				} finally {
					loadingScene = -2;
				}
				load.op.progress = 1f;
				load.op.isDone = true;
			}
		}

		internal static void WriteLog (string line) {
			Log.Add(line);
			LogHandler?.Invoke(line);
		}
		internal static void WriteError (string line) {
			Errors.Add(line);
			WriteLog(line);
		}
	}

	public class YieldInstruction {}
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction {}
	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object wait;
		internal int waitFrame;
		internal float resumeAt;
		internal bool done;
		internal string methodName;
		internal Coroutine (MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }
	}
	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}
}
