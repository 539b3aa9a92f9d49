// Stands in for the Unity engine: application, screen, input, time, prefs, resources and log, as plain statics the host sets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;

		/// <summary>
		/// Calls the host's level builder instead of loading a scene asset as Unity does.
		/// </summary>
		public static void LoadLevelAdditive(string name) {
			Debug.Log("Application.LoadLevelAdditive " + name);
			Host.levelBuilder(name);
		}
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() {
			Debug.Log("Application.Quit");
			Host.quitting = true;
		}
	}

	public static class Screen {
		public static int width = 800, height = 480, sleepTimeout;
		public static float dpi = 160;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	public enum KeyCode { RightArrow, Escape }

	public struct Touch {
		public Vector2 position;
	}

	public static class Input {
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> before = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
	}

	public static class Time {
		/// <summary>
		/// Fixed at one sixtieth of a second, unlike Unity, where it is the measured length of the
		/// last frame.
		/// </summary>
		public static readonly float deltaTime = 1f / 60;
	}

	// kept for the run
	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) { int v; return ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void Save() { }
	}

	// a prefab the host registered; else a text file in the game's Resources folder; else a blank texture (the art is missing)
	public static class Resources {
		public static Object Load(string name) {
			Object prefab;
			if (Host.prefabs.TryGetValue(name, out prefab)) return prefab;
			var dir = Path.Combine(AppContext.BaseDirectory, "Resources");
			var file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
			if (file != null) return new TextAsset { name = name, text = File.ReadAllText(file) };
			return new Texture { name = name };
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("ERROR " + message); }
	}
}
