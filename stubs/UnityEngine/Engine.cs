// Stand-in for Unity's engine services that src calls: Time, Debug, Application, Screen, Input, PlayerPrefs
// (a file in persistentDataPath), Handheld, GUILayout, Caching, SystemInfo, WWW (local files only), Camera,
// attributes and the enums src names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		static float _deltaTime;
		public static float time { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime { get { return Frames.inFixed ? fixedDeltaTime : _deltaTime; } }

		internal static void advance(float dt)
		{
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			_deltaTime = dt * timeScale;
			time += _deltaTime;
		}
		internal static void reset() { time = fixedTime = unscaledTime = unscaledDeltaTime = _deltaTime = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static bool isDebugBuild = true;
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); Frames.Errors.Add("" + message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); Frames.Errors.Add("Exception: " + e); }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum LogType { }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static bool runInBackground;
		public static int targetFrameRate;
		public static string loadedLevelName { get; internal set; } = "";
		// The Unity player's reachability; the machines here have no network.
		public static NetworkReachability internetReachability = NetworkReachability.NotReachable;
		public static readonly List<string> openedUrls = new List<string>();

		// The environment variable KOB_DATA_PATH points it elsewhere (tests use a temporary folder).
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("KOB_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "KingOfBugs");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void LoadLevel(string name) { Debug.Log("LoadLevel " + name); Frames.pendingLevel = name; }
		public static void LoadLevelAdditive(string name) { Debug.Log("LoadLevelAdditive " + name); Frames.additive.Add(name); }
		public static void OpenURL(string url) { openedUrls.Add(url); Debug.Log("OpenURL " + url); }
		public static void RegisterLogCallback(LogCallback handler) { }
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout;
	}

	public enum TouchPhase { Began }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	// No device: tests set the mouse or touches the way a player's finger would.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseDown;
		public static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int i) { return touches[i]; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> prefs
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (File.Exists(file))
						foreach (string line in File.ReadAllLines(file))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0) values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
						}
				}
				return values;
			}
		}
		// Forgets what was read, so the next call reads the file again (a new start of the player).
		public static void Reload() { values = null; }
		public static int GetInt(string key, int defaultValue) { string v; int i; return prefs.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue) { string v; return prefs.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); }
		public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
		public static void DeleteAll() { prefs.Clear(); Save(); }
		public static void Save()
		{
			File.WriteAllLines(file, prefs.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
		}
	}

	public enum FullScreenMovieControlMode { CancelOnInput }
	public enum FullScreenMovieScalingMode { AspectFit }
	public static class Handheld
	{
		public static readonly List<string> playedMovies = new List<string>();
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			playedMovies.Add(path);
			Debug.Log("PlayFullScreenMovie " + path);
			return true;
		}
	}

	public sealed class GUILayoutOption { }
	// Immediate-mode GUI draws nothing here; a button is pressed only when a test presses it for the next OnGUI.
	public static class GUILayout
	{
		public static string pressed;
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			if (text != pressed) return false;
			pressed = null;
			return true;
		}
	}

	public static class Caching { public static bool CleanCache() { return true; } }
	public static class SystemInfo { public static int systemMemorySize = 2048; }

	// Reads local files (a path or file://); the machines here have no network, so any other URL fails.
	public class WWW : IDisposable
	{
		public byte[] bytes;
		public string error;
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else error = "Couldn't resolve " + url;
		}
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public void Dispose() { bytes = null; }
	}

	public class Camera : Behaviour
	{
		public static Camera main { get { return FindObjectOfType<Camera>(); } }
		// An orthographic camera over the world: a screen point maps to the world point with the same x, y.
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
}
