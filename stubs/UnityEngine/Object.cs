// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: the object graph (Object, GameObject, Component, Behaviour, MonoBehaviour), with Unity's fake null,
// Destroy at the end of the frame, Instantiate cloning a hierarchy, and the Find forms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

	public class Object {
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID () { return id; }
		public override int GetHashCode () { return id; }
		public override bool Equals (object other) { return other is Object o ? this == o : (other == null && destroyed); }
		public override string ToString () { return name + " (" + GetType().Name + ")"; }

		static bool IsNull (Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator == (Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return !IsNull(o); }

		public static void Destroy (Object obj) {
			if (IsNull(obj)) return;
			Host.QueueDestroy(obj);
		}
		public static void DestroyImmediate (Object obj) {
			if (IsNull(obj)) return;
			Host.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad (Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.sceneIndex = Host.DONT_DESTROY_SCENE;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType (Type type) {
			foreach (Object o in Host.LiveObjects(type)) return o;
			return null;
		}
		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> list = new List<T>();
			foreach (Object o in Host.LiveObjects(typeof(T))) list.Add((T)o);
			return list.ToArray();
		}

		public static T Instantiate<T> (T original) where T : Object { return (T)Cloner.Clone(original, null, null); }
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, position, rotation); }

		internal Object CloneShell () { return (Object)MemberwiseClone(); }
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool asset;
		internal int sceneIndex;
		int layerValue;
		string tagValue = "Untagged";

		public GameObject () : this("New Game Object") {}
		public GameObject (string name, params Type[] components) {
			this.name = name;
			sceneIndex = Host.SceneForNewObjects;
			bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
			Transform tr = rect ? new RectTransform() : new Transform();
			tr.gameObject = this;
			this.components.Add(tr);
			Host.Register(this);
			Host.Register(tr);
			foreach (Type t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get { return layerValue; } set { layerValue = value; } }
		public string tag { get { return tagValue; } set { tagValue = value; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfFlag || asset) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive (bool value) {
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (was != now) Host.ActivationChanged(this, now);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent (Type type) {
			if (type == typeof(RectTransform) && !(transform is RectTransform)) {
				RectTransform rt = new RectTransform();
				rt.gameObject = this;
				rt.CopyFrom(transform);
				components[0] = rt;
				Host.Register(rt);
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is MonoBehaviour) Cloner.InitSerialized(c, 0);
			components.Add(c);
			Host.Register(c);
			Host.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T> () { return (T)(object)GetComponent(typeof(T)); }
		internal Component GetComponent (Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public Component GetComponent (string type) {
			foreach (Component c in components) if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}
		public T GetComponentInChildren<T> () {
			T[] all = GetComponentsInChildren<T>(false);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T> () { return GetComponentsInChildren<T>(false); }
		internal T[] GetComponentsInChildren<T> (bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T> (GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}
		public T GetComponentInParent<T> () {
			for (Transform t = transform; t != null; t = t.parent) {
				if (!t.gameObject.activeInHierarchy) continue;
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		public static GameObject Find (string name) {
			if (name.Contains("/")) {
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				string rootName = slash < 0 ? path : path.Substring(0, slash);
				foreach (GameObject go in Host.LiveGameObjects()) {
					if (go.transform.parent != null || go.name != rootName) continue;
					if (slash < 0) return go;
					Transform t = go.transform.Find(path.Substring(slash + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in Host.LiveGameObjects()) if (go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag (string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag (string tag) {
			foreach (GameObject go in Host.LiveGameObjects()) if (go.tagValue == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag (string tag) {
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Host.LiveGameObjects()) if (go.tagValue == tag) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T> () { return go.GetComponent<T>(); }
		public Component GetComponent (string type) { return go.GetComponent(type); }
		public T GetComponentInChildren<T> () { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T> () { return go.GetComponentsInChildren<T>(); }
		public T GetComponentInParent<T> () { return go.GetComponentInParent<T>(); }

		// built-in components that the stand-in advances each frame (sounds, particles)
		internal virtual void EngineUpdate (float dt) {}
	}

	public class Behaviour : Component {
		internal bool enabledFlag = true;
		public bool enabled {
			get { return enabledFlag; }
			set {
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (gameObject != null && gameObject.activeInHierarchy) Host.EnabledChanged(this, value);
			}
		}
		public bool isActiveAndEnabled { get { return enabledFlag && gameObject != null && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine (string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine (string methodName, object value) {
			MethodInfo m = Messages.Find(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			IEnumerator e = (IEnumerator)m.Invoke(this, value == null ? null : new object[] { value });
			Coroutine c = Host.StartCoroutine(this, e);
			if (c != null) c.methodName = methodName;
			return c;
		}
		public void StopCoroutine (IEnumerator routine) { Host.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine (Coroutine routine) { Host.StopCoroutines(this, c => c == routine); }
		public void StopCoroutine (string methodName) { Host.StopCoroutines(this, c => c.methodName == methodName); }

		public void Invoke (string methodName, float time) { Host.AddInvoke(this, methodName, time); }
	}

	// Finds and calls the message methods (Awake, Update, OnTriggerEnter …) by name, as Unity does.
	static class Messages {
		static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find (Type type, string name, int argCount) {
			var key = (type, name, argCount);
			if (cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == argCount) { found = m; break; }
				}
				if (found != null) break;
			}
			cache[key] = found;
			return found;
		}

		// calls name() or name(arg); returns whether the behaviour has such a method
		internal static bool Call (MonoBehaviour mb, string name, object arg) {
			MethodInfo m = Find(mb.GetType(), name, 1);
			if (m == null || arg == null && m.GetParameters()[0].ParameterType.IsValueType) {
				m = Find(mb.GetType(), name, 0);
				if (m == null) return false;
				Run(mb, m, null);
				return true;
			}
			Run(mb, m, new object[] { arg });
			return true;
		}

		internal static object Run (MonoBehaviour mb, MethodInfo m, object[] args) {
			try {
				object result = m.Invoke(mb, args);
				if (result is IEnumerator e && m.ReturnType == typeof(IEnumerator)) Host.StartCoroutine(mb, e);
				return result;
			} catch (TargetInvocationException ex) {
				Debug.LogException(ex.InnerException ?? ex);
				return null;
			}
		}
	}

	// Instantiate: clones a GameObject's hierarchy; references inside it point at the clone.
	static class Cloner {
		static bool Serialized (FieldInfo f) {
			return !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));
		}

		// as Unity's serializer leaves a new script: serialized strings, arrays, lists and [Serializable] classes are never null
		internal static void InitSerialized (object target, int depth) {
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!Serialized(f) || f.GetValue(target) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(target, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
					else if (depth < 7 && ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null) {
						object value = Activator.CreateInstance(ft);
						InitSerialized(value, depth + 1);
						f.SetValue(target, value);
					}
				}
			}
		}

		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null) {
				Object copy = original.CloneShell();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject rootCopy = CopyTree(srcGo, null, map);
			rootCopy.name = srcGo.name + "(Clone)";
			if (position.HasValue) rootCopy.transform.position = position.Value;
			if (rotation.HasValue) rootCopy.transform.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Value is Component c) CopyFields((Component)pair.Key, c, map);
			}
			Host.Instantiated(rootCopy);
			return map[original];
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.activeSelfFlag = src.activeSelfFlag;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyFrom(src.transform);
			if (parent != null) go.transform.AttachTo(parent);
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				Host.Register(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields (Component src, Component dst, Dictionary<Object, Object> map) {
			if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
			if (src is Transform) return;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engineType && !Serialized(f)) continue;
					f.SetValue(dst, Map(f.GetValue(src), map));
				}
			}
		}

		static object Map (object value, Dictionary<Object, Object> map) {
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array arr) {
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Map(item, map));
				return copy;
			}
			return value;
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute {}
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { internal readonly Type type; public RequireComponent (Type type) { this.type = type; } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute {}
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) {} }
}
