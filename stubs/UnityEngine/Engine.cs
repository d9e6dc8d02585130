// Stand-in for Unity's engine (UnityEngine.dll): not Unity, a plain replacement that lets the game's own classes run.
// This file: Time, Input, Application, Screen, PlayerPrefs (a file under persistentDataPath), Debug, SystemInfo,
// Cursor, Resources and the scene manager. Values come from Host.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine {

	public static class Time {
		static float scale = 1f;
		internal static bool inFixed;
		static float dt, udt, t;
		static int frames;

		internal static void Reset () { scale = 1f; inFixed = false; dt = udt = t = 0f; frames = 0; fixedDeltaTime = 0.02f; }
		internal static void BeginFrame (float unscaled) {
			frames++;
			udt = unscaled;
			dt = unscaled * scale; t += dt;
		}

		public static float deltaTime { get { return inFixed ? fixedDeltaTime : dt; } }
		public static float unscaledDeltaTime { get { return udt; } }
		public static float time { get { return t; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static int frameCount { get { return frames; } }
		public static float timeScale {
			get { return scale; }
			set { if (value < 0f) throw new ArgumentException("Time.timeScale is out of range."); scale = value; }
		}
	}

	public enum KeyCode {
		None, Backspace, Tab, Return, Escape, Space,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow, DownArrow, RightArrow, LeftArrow,
		JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6,
		JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11, JoystickButton12
	}

	public struct Touch {
		public Vector2 position { get; set; }
	}

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();
		static readonly bool[] mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static readonly List<(int button, bool press)> mouseQueued = new List<(int, bool)>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mousePos;
		internal static Touch[] touchList = new Touch[0];
		static bool touchHeld;

		internal static void Reset () {
			held.Clear(); down.Clear(); up.Clear(); queued.Clear(); axes.Clear(); mouseQueued.Clear();
			Array.Clear(mouseHeld, 0, 3); Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
			mousePos = Vector3.zero; touchList = new Touch[0]; touchHeld = false;
		}
		internal static void Press (KeyCode k) { queued.Add((k, true)); }
		internal static void Release (KeyCode k) { queued.Add((k, false)); }
		internal static void SetMouseButton (int b, bool press) { mouseQueued.Add((b, press)); }

		// a press or release the host asked for shows from the next frame on, for one frame as down/up
		internal static void BeginFrame () {
			down.Clear(); up.Clear();
			Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
			foreach (var q in queued) {
				if (q.press && held.Add(q.key)) down.Add(q.key);
				if (!q.press && held.Remove(q.key)) up.Add(q.key);
			}
			queued.Clear();
			foreach (var q in mouseQueued) {
				if (q.press && !mouseHeld[q.button]) { mouseHeld[q.button] = true; mouseDown[q.button] = true; }
				if (!q.press && mouseHeld[q.button]) { mouseHeld[q.button] = false; mouseUp[q.button] = true; }
			}
			mouseQueued.Clear();
			// as Unity simulates the mouse with touches: the first touch holds button 0 and moves the mouse
			bool touching = touchList.Length > 0;
			if (touching) mousePos = touchList[0].position;
			if (touching != touchHeld) {
				touchHeld = mouseHeld[0] = touching;
				if (touching) mouseDown[0] = true; else mouseUp[0] = true;
			}
		}

		public static bool GetKey (KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown (KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp (KeyCode key) { return up.Contains(key); }
		public static bool anyKey { get { return held.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
		public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }

		// Horizontal and Vertical come from the arrows and WASD, as Unity's default input settings give them;
		// other axes (XboxLT, XboxRT …) are what the host sets.
		public static float GetAxis (string axisName) {
			if (axisName == "Horizontal") return Dir(KeyCode.RightArrow, KeyCode.D) - Dir(KeyCode.LeftArrow, KeyCode.A);
			if (axisName == "Vertical") return Dir(KeyCode.UpArrow, KeyCode.W) - Dir(KeyCode.DownArrow, KeyCode.S);
			return axes.TryGetValue(axisName, out float v) ? v : 0f;
		}
		static float Dir (KeyCode a, KeyCode b) { return held.Contains(a) || held.Contains(b) ? 1f : 0f; }

		public static Vector3 mousePosition { get { return mousePos; } }
		public static bool GetMouseButton (int button) { return mouseHeld[button]; }
		public static bool GetMouseButtonUp (int button) { return mouseUp[button]; }
		public static int touchCount { get { return touchList.Length; } }
		public static Touch GetTouch (int index) { return touchList[index]; }
	}

	public enum RuntimePlatform {
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13
	}

	public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

	public static class Application {
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string dataPath { get { return Host.DataPath; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static string bundleIdentifier { get { return Host.BundleId; } }
		public static bool isShowingSplashScreen { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get { return Host.activeScene; } }
		public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

		public static void Quit () { Host.QuitRequested = true; Host.WriteLog("Application.Quit"); }
		public static void OpenURL (string url) { Host.OpenedURLs.Add(url); Host.WriteLog("Application.OpenURL " + url); }
		public static void LoadLevel (int index) { SceneManager.LoadScene(index); }
		public static void LoadLevel (string name) { SceneManager.LoadScene(name); }
		public static void LoadLevelAdditive (int index) { SceneManager.LoadScene(index, LoadSceneMode.Additive); }
		public static AsyncOperation LoadLevelAsync (int index) { return SceneManager.LoadSceneAsync(index); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

	public static class Screen {
		public static int width { get { return Host.ScreenWidth; } }
		public static int height { get { return Host.ScreenHeight; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static void SetResolution (int width, int height, bool fullscreen) {
			Host.ScreenWidth = width; Host.ScreenHeight = height;
			Host.WriteLog("Screen.SetResolution " + width + "x" + height);
		}
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor {
		public static bool visible { get; set; } = true;
		public static CursorLockMode lockState { get; set; }
	}

	public static class SystemInfo {
		public static string deviceName { get { return "host"; } }
		public static bool supportsImageEffects { get { return true; } }
	}

	// PlayerPrefs are kept in a file under Application.persistentDataPath, written on each change.
	public static class PlayerPrefs {
		static Dictionary<string, string> values;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		internal static void Reset () { values = null; }
		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
					}
				}
				return values;
			}
		}
		static void Set (string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey (string key) { return Values.ContainsKey(key); }
		public static string GetString (string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void SetString (string key, string value) { Set(key, value); }
		public static void SetInt (string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		static void Save () {
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value));
			File.WriteAllLines(FilePath, lines);
		}
	}

	public static class Debug {
		public static void Log (object message) { Host.WriteLog(message == null ? "Null" : message.ToString()); }
		public static void Log (object message, Object context) { Log(message); }
		public static void LogWarning (object message) { Host.WriteLog("Warning: " + message); }
		public static void LogWarning (object message, Object context) { LogWarning(message); }
		public static void LogError (object message) { Host.WriteError("Error: " + message); }
		public static void LogError (object message, Object context) { LogError(message); }
		public static void LogException (Exception exception) { Host.WriteError("Exception: " + exception); }
	}

	public static class Resources {
		public static AsyncOperation UnloadUnusedAssets () { return Host.QueueOperation(); }
	}
}

namespace UnityEngine.SceneManagement {

	public enum LoadSceneMode { Single, Additive }

	public struct Scene {
		readonly int index;
		internal Scene (int index) { this.index = index; }
		public int buildIndex { get { return index; } }
		public string name { get { return SceneManager.SceneName(index); } }
	}

	public static class SceneManager {
		// names of the build's scenes by index, as the host sets them (Unity's build settings)
		public static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		internal static string SceneName (int index) { return sceneNames.TryGetValue(index, out string n) ? n : "Scene" + index; }
		static int IndexOf (string name) {
			foreach (KeyValuePair<int, string> kv in sceneNames) if (kv.Value == name) return kv.Key;
			throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
		}
		internal static void RaiseLoaded (Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }

		public static Scene GetActiveScene () { return new Scene(Host.activeScene); }
		public static void LoadScene (int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
		public static void LoadScene (int sceneBuildIndex, LoadSceneMode mode) { Host.QueueLoad(sceneBuildIndex, mode); }
		public static void LoadScene (string sceneName) { LoadScene(IndexOf(sceneName)); }
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
		public static AsyncOperation LoadSceneAsync (int sceneBuildIndex, LoadSceneMode mode) { return Host.QueueLoad(sceneBuildIndex, mode); }
		public static bool UnloadScene (int sceneBuildIndex) { Host.Unload(sceneBuildIndex); return true; }
	}
}
