// Stand-in of the Unity engine (not the engine): the static services the scripts call, with only
// the members that they and the example host call. Engine.Start sets them as a new run has them.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class Application {
		public static string absoluteURL { get; internal set; }
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		/// <summary>Loads after the current frame, by the scene's name in the host's list.</summary>
		public static void LoadLevel(string name) {
			if (Engine.sceneNames.Contains(name)) LoadLevel(Engine.sceneNames.IndexOf(name));
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		public static void OpenURL(string url) { Console.WriteLine("Open URL: " + url); }
	}

	public static class PlayerPrefs {
		internal static Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
	}

	public enum KeyCode {
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Keys held and pressed this frame, and the scroll wheel, as the host sets them.</summary>
	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		internal static float scroll;

		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axisName) { return axisName == "Mouse ScrollWheel" ? scroll : 0; }
	}

	/// <summary>A frame is 0.05 s of game time, scaled by timeScale.</summary>
	public static class Time {
		public static float timeScale = 1;
		public static float time { get; internal set; }
		public static float deltaTime { get { return 0.05f * timeScale; } }
	}

	public static class Screen {
		public static bool fullScreen;
	}

	public static class QualitySettings {
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void IncreaseLevel() { level = Math.Min(level + 1, 5); }
		public static void DecreaseLevel() { level = Math.Max(level - 1, 0); }
		internal static void Reset() { level = 3; }
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}
}
