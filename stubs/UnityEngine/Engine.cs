// Stand-in of the Unity engine (not the engine): what the engine does around the scripts (the
// scene's objects, scene loading and the frame loop), driven by the example host.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public static class Engine {
		/// <summary>The scene's top objects; a GameObject taken out of them (a prefab) is out of the scene.</summary>
		public static List<GameObject> Roots = new List<GameObject>();
		internal static List<string> sceneNames = new List<string>();
		static List<Action> builders = new List<Action>();
		internal static int pendingLevel = -1;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Starts a run with the page's address and the scenes, index 0 first, and loads scene 0.</summary>
		public static void Start(string url, params (string name, Action build)[] scenes) {
			PlayerPrefs.ints.Clear();
			Input.held.Clear();
			Input.down.Clear();
			Input.scroll = 0;
			Time.timeScale = 1;
			Time.time = 0;
			Screen.fullScreen = false;
			QualitySettings.Reset();
			AudioListener.volume = 1;
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
			Application.absoluteURL = url;
			sceneNames = scenes.Select(s => s.name).ToList();
			builders = scenes.Select(s => s.build).ToList();
			pendingLevel = 0;
			LoadPending();
		}

		static void LoadPending() {
			if (pendingLevel < 0) return;
			Roots.Clear();
			Application.loadedLevel = pendingLevel;
			pendingLevel = -1;
			builders[Application.loadedLevel]();
		}

		public static void Hold(KeyCode key) { Input.held.Add(key); Input.down.Add(key); }
		public static void Release(KeyCode key) { Input.held.Remove(key); }
		public static void Scroll(float amount) { Input.scroll = amount; }

		/// <summary>The scene's active objects, parents before children.</summary>
		public static IEnumerable<GameObject> Active() {
			Stack<GameObject> stack = new Stack<GameObject>(Roots.AsEnumerable().Reverse());
			while (stack.Count > 0) {
				GameObject o = stack.Pop();
				if (!o.activeSelf) continue;
				yield return o;
				for (int i = o.transform.children.Count - 1; i >= 0; i--) stack.Push(o.transform.children[i].gameObject);
			}
		}

		/// <summary>Awake for scripts not yet awoken, Start before a script's first Update, then Update.</summary>
		public static void Frame() {
			LoadPending();
			List<MonoBehaviour> scripts = Active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour s in scripts.Where(s => !s.awoken)) {
				s.awoken = true;
				Run(s, "Awake");
			}
			foreach (MonoBehaviour s in scripts.Where(s => !s.started && s.enabled && s.gameObject.activeInHierarchy)) {
				s.started = true;
				Run(s, "Start");
			}
			foreach (MonoBehaviour s in scripts.Where(s => s.started && s.enabled && s.gameObject.activeInHierarchy)) Run(s, "Update");
			Input.down.Clear();
			Input.scroll = 0;
			Time.time += Time.deltaTime;
			LoadPending();
		}

		/// <summary>An exception in a script is logged and the frame goes on.</summary>
		static void Run(MonoBehaviour script, string method) {
			try {
				Call(script, method, new object[0]);
			} catch (Exception e) {
				Debug.LogError(e.GetType().Name + ": " + e.Message);
			}
		}

		/// <summary>Calls the named method, private too, that takes these arguments; false when there is none.</summary>
		internal static bool Call(object target, string name, object[] args) {
			var key = (target.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out MethodInfo method)) {
				method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if (method == null) return false;
			try {
				method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
			return true;
		}
	}
}
