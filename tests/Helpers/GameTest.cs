using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world; layouts are built as a scene load builds them (fields set as the
// inspector would, then Awake), and the loop is stepped through the host.
public abstract class GameTest {
	// the game's static fields as a fresh launch has them; tests run in any order, so each starts from these
	static readonly List<(FieldInfo field, object value)> launchStatics = new List<(FieldInfo, object)>();

	static GameTest () {
		foreach (Type t in typeof(CharacterManager).Assembly.GetTypes()) {
			if (t.ContainsGenericParameters) continue;
			try { RuntimeHelpers.RunClassConstructor(t.TypeHandle); } catch (TypeInitializationException) { continue; }
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.IsLiteral || f.IsInitOnly || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
				launchStatics.Add((f, Copy(f.GetValue(null))));
			}
		}
	}

	// arrays, lists and plain objects are copied, so that a test changing them in place leaves the launch values
	static object Copy (object value) {
		if (value == null || value is string || value.GetType().IsValueType || value is UnityEngine.Object || value is Delegate) return value;
		if (value is Array a) return a.Clone();
		if (value.GetType().Namespace == "System.Collections.Generic") return Activator.CreateInstance(value.GetType(), value);
		return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
	}

	protected GameTest () {
		Host.Reset();
		foreach (var (field, value) in launchStatics) field.SetValue(null, Copy(value));
	}

	protected static GameObject Obj (string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	protected static GameObject Obj (string name, Vector3 position, Transform parent = null) {
		GameObject go = Obj(name, parent);
		go.transform.position = position;
		return go;
	}

	// a child of parent with the components
	public static GameObject Child (GameObject parent, string name, params Type[] components) {
		GameObject go = new GameObject(name, components);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	protected static FieldInfo Field (Type type, string field) {
		for (Type t = type; t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) return f;
		}
		throw new ArgumentException(type.Name + " has no field " + field);
	}

	// a serialized field, as the inspector sets it
	protected static void Set (object target, string field, object value) {
		Field(target.GetType(), field).SetValue(target, value);
	}

	protected static T Get<T> (object target, string field) {
		return (T)Field(target.GetType(), field).GetValue(target);
	}

	protected static void SetStatic (Type type, string field, object value) {
		Field(type, field).SetValue(null, value);
	}

	protected static T GetStatic<T> (Type type, string field) {
		return (T)Field(type, field).GetValue(null);
	}

	// a key pressed for one frame, then released
	protected static void Tap (KeyCode key) {
		Host.PressKey(key);
		Host.Step();
		Host.ReleaseKey(key);
		Host.Step();
	}

	// frames (each one frame() does, a plain step if none) until done holds, within maxSeconds
	protected static void Until (Func<bool> done, float maxSeconds, Action frame = null) {
		for (float t = 0f; !done() && t < maxSeconds; t += 1f / 30f) {
			if (frame != null) frame(); else Host.Step();
		}
		Assert.True(done());
	}

	// the screen flash: CameraFlash on its Image
	protected static Image Flash () {
		return new GameObject("CameraFlash", typeof(Image), typeof(CameraFlash)).GetComponent<Image>();
	}

	protected static void NoErrors () {
		Assert.Empty(Host.Errors);
	}
}
