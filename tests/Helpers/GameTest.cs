using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world; layouts are built as a scene load builds them (fields set as the
// inspector would, then Awake), and the loop is stepped through the host.
public abstract class GameTest {
	protected GameTest () {
		Host.Reset();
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

	protected static void NoErrors () {
		Assert.Empty(Host.Errors);
	}
}
