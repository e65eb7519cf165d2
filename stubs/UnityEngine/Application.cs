// Part of the plain Unity engine stand-in written for this project: Application (level loading),
// PlayerPrefs, Resources, Input, Screen, SystemInfo, Debug, GUI and Handheld, plus Host, the
// driver through which the host program (start/, tests) builds scenes and runs frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Host
	{
		static Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static Dictionary<string, Object> resources = new Dictionary<string, Object> ();
		internal static List<string> sceneNames = new List<string> ();
		public static event Action BeforeUpdate;
		internal static void RaiseBeforeUpdate () { if (BeforeUpdate != null) BeforeUpdate (); }

		/// <summary>Clears the world, the registries and the input; PlayerPrefs move to the given file.</summary>
		public static void Reset (string playerPrefsFile)
		{
			Engine.Clear ();
			builders.Clear ();
			resources.Clear ();
			sceneNames.Clear ();
			BeforeUpdate = null;
			Application.Reset ();
			Input.Reset ();
			GUI.shown.Clear ();
			Handheld.movies.Clear ();
			PlayerPrefs.Open (playerPrefsFile);
		}

		/// <summary>Registers the builder of a scene, in build order (its index for LoadLevel(int)).</summary>
		public static void Scene (string name, Action build) { builders [name] = build; if (!sceneNames.Contains (name)) sceneNames.Add (name); }
		internal static bool Build (string name) { Action b; if (!builders.TryGetValue (name, out b)) return false; b (); return true; }

		/// <summary>Loads a scene now, the way the player starts it.</summary>
		public static void Load (string name) { Application.LoadLevel (name); Application.FinishLoads (); }

		/// <summary>Registers an asset under its Resources path. A GameObject becomes a prefab: not in the scene.</summary>
		public static T Resource<T> (string path, T asset) where T : Object
		{
			if (asset is GameObject) Prefab (asset as GameObject);
			if (string.IsNullOrEmpty (asset.name)) asset.name = Path.GetFileName (path);
			resources [path] = asset;
			return asset;
		}
		internal static Object Find (string path, Type type)
		{
			Object o;
			return resources.TryGetValue (path, out o) && type.IsInstanceOfType (o) ? o : null;
		}
		internal static IEnumerable<Object> Under (string folder)
		{
			string prefix = folder.TrimEnd ('/') + "/";
			return resources.Where (p => p.Key.StartsWith (prefix) && p.Key.IndexOf ('/', prefix.Length) < 0).Select (p => p.Value);
		}

		/// <summary>Makes a GameObject a prefab: it leaves the scene and wakes only in its copies.</summary>
		public static GameObject Prefab (GameObject go) { go.transform.SetParent (null); go.isAsset = true; return go; }

		/// <summary>A new scene object, inactive, so that its fields are set before it wakes.</summary>
		public static GameObject Create (string name, Transform parent = null, params Type[] types)
		{
			GameObject go = new GameObject (name, types);
			go.SetActive (false);
			if (parent != null) go.transform.SetParent (parent, false);
			return go;
		}

		public static void Frames (int count) { for (int i = 0; i < count; i++) Engine.Frame (); }
		public static void Seconds (float seconds) { Frames ((int)Math.Ceiling (seconds / Engine.Step - 1e-4)); }
		public static void Frame () { Engine.Frame (); }
	}

	public static class Application
	{
		static List<KeyValuePair<string, AsyncOperation>> pending = new List<KeyValuePair<string, AsyncOperation>> ();
		public static string loadedLevelName { get; private set; }
		public static int loadedLevel { get { return Host.sceneNames.IndexOf (loadedLevelName); } }
		public static string dataPath { get; set; }
		public static NetworkReachability internetReachability { get; set; }
		public static int targetFrameRate { get; set; }

		internal static void Reset ()
		{
			pending.Clear ();
			loadedLevelName = "";
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			if (dataPath == null) dataPath = Directory.GetCurrentDirectory ();
		}

		public static void LoadLevel (string name) { pending.Add (new KeyValuePair<string, AsyncOperation> (name, null)); }
		public static void LoadLevel (int index) { LoadLevel (Host.sceneNames [index]); }
		public static AsyncOperation LoadLevelAdditiveAsync (string name)
		{
			AsyncOperation op = new AsyncOperation ();
			pending.Add (new KeyValuePair<string, AsyncOperation> ("+" + name, op));
			return op;
		}

		internal static void FinishLoads ()
		{
			while (pending.Count > 0) {
				KeyValuePair<string, AsyncOperation> load = pending [0];
				pending.RemoveAt (0);
				string name = load.Key;
				if (name.StartsWith ("+")) {
					Host.Build (name.Substring (1));
				} else {
					// As in Unity, every behaviour of the unloaded scene gets OnDisable before any gets OnDestroy.
					List<GameObject> unloaded = Engine.SceneObjects ().FindAll (go => go.transform.parent == null && !go.keepOnLoad && !go.isAsset);
					foreach (GameObject go in unloaded) if (go.activeSelf) go.SetActive (false);
					foreach (GameObject go in unloaded) Engine.DestroyNow (go);
					loadedLevelName = name;
					Host.Build (name);
				}
				if (load.Value != null) load.Value.isDone = true;
			}
		}
	}

	namespace SceneManagement
	{
		// No members: the scripts only name the namespace (src/SceneLoading.cs), which needs a type to exist.
		public static class SceneManager { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string> ();
		static string file;

		internal static void Open (string path)
		{
			file = path;
			values.Clear ();
			if (path != null && File.Exists (path))
				foreach (string line in File.ReadAllLines (path)) {
					int tab = line.IndexOf ('\t');
					if (tab > 0) values [Uri.UnescapeDataString (line.Substring (0, tab))] = Uri.UnescapeDataString (line.Substring (tab + 1));
				}
		}

		static void Set (string key, string kind, string value) { values [key] = kind + value; Save (); }
		static string Get (string key, string kind) { string v; return values.TryGetValue (key, out v) && v.StartsWith (kind) ? v.Substring (1) : null; }

		public static void SetInt (string key, int value) { Set (key, "i", value.ToString (System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetFloat (string key, float value) { Set (key, "f", value.ToString ("R", System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString (string key, string value) { Set (key, "s", value); }
		public static int GetInt (string key, int defaultValue = 0) { string v = Get (key, "i"); return v == null ? defaultValue : int.Parse (v, System.Globalization.CultureInfo.InvariantCulture); }
		public static float GetFloat (string key, float defaultValue = 0f) { string v = Get (key, "f"); return v == null ? defaultValue : float.Parse (v, System.Globalization.CultureInfo.InvariantCulture); }
		public static string GetString (string key, string defaultValue = "") { return Get (key, "s") ?? defaultValue; }
		public static bool HasKey (string key) { return values.ContainsKey (key); }
		public static void DeleteKey (string key) { values.Remove (key); Save (); }
		public static void Save ()
		{
			if (file == null) return;
			File.WriteAllLines (file, values.Select (p => Uri.EscapeDataString (p.Key) + "\t" + Uri.EscapeDataString (p.Value)));
		}
	}

	public static class Resources
	{
		static readonly string[] textEndings = { ".txt", ".json", ".bytes", ".xml", ".csv", "" };

		public static Object Load (string path) { return Load (path, typeof(Object)); }
		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof(T)); }
		public static Object Load (string path, Type type)
		{
			Object o = Host.Find (path, type);
			if (o != null || !type.IsAssignableFrom (typeof(TextAsset))) return o;
			foreach (string ending in textEndings) {
				string file = Path.Combine (Application.dataPath, "Resources", path + ending);
				if (File.Exists (file)) return new TextAsset (File.ReadAllText (file)) { name = Path.GetFileName (path) };
			}
			return null;
		}
		public static T[] LoadAll<T> (string path) where T : Object { return Host.Under (path).OfType<T> ().ToArray (); }
		public static AsyncOperation UnloadUnusedAssets () { return new AsyncOperation { isDone = true }; }
	}

	public enum TouchPhase { Began, Moved, Stationary }
	public enum KeyCode { None, Space, X }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<int> buttons = new HashSet<int> (), down = new HashSet<int> ();
		static HashSet<KeyCode> keys = new HashSet<KeyCode> (), keysDown = new HashSet<KeyCode> (), keysUp = new HashSet<KeyCode> ();
		public static Vector3 mousePosition { get; set; }
		public static bool multiTouchEnabled { get; set; }
		public static Touch[] touches { get; set; } = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		internal static void Reset ()
		{
			buttons.Clear (); down.Clear ();
			keys.Clear (); keysDown.Clear (); keysUp.Clear ();
			touches = new Touch[0];
			mousePosition = Vector3.zero;
		}
		internal static void EndFrame () { down.Clear (); keysDown.Clear (); keysUp.Clear (); }

		/// <summary>The host presses (true) or releases (false) a mouse button for the next frame.</summary>
		public static void SetMouseButton (int button, bool pressed)
		{
			if (pressed && buttons.Add (button)) down.Add (button);
			if (!pressed) buttons.Remove (button);
		}
		public static void SetKey (KeyCode key, bool pressed)
		{
			if (pressed && keys.Add (key)) keysDown.Add (key);
			if (!pressed && keys.Remove (key)) keysUp.Add (key);
		}

		public static bool GetMouseButton (int button) { return buttons.Contains (button); }
		public static bool GetMouseButtonDown (int button) { return down.Contains (button); }
		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return keysDown.Contains (key); }
		public static bool GetKeyUp (KeyCode key) { return keysUp.Contains (key); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 800;
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get; set; } = "device-0001";
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		public static readonly List<string> errors = new List<string> ();
		public static void Log (object message) { Console.WriteLine (message); }
		public static void Log (object message, Object context) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { errors.Add ("" + message); Console.WriteLine ("Error: " + message); }
		public static void LogException (Exception e) { errors.Add (e.ToString ()); }
		public static void DrawRay (Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
	}

	public class GUISkin : Object { }

	public static class GUI
	{
		/// <summary>What OnGUI was asked to show in the last frame, a line each.</summary>
		public static readonly List<string> shown = new List<string> ();
		public static GUISkin skin { get; set; }
		internal static void Begin () { shown.Clear (); }
		public static void DrawTexture (Rect position, Texture image) { shown.Add ("texture " + (image == null ? "none" : image.name)); }
	}

	public static class GUILayout
	{
		public static void Label (string text) { GUI.shown.Add (text); }
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public static class Handheld
	{
		/// <summary>The movies that were asked to play, in order.</summary>
		public static readonly List<string> movies = new List<string> ();
		public static bool PlayFullScreenMovie (string path, Color bgColor, FullScreenMovieControlMode mode) { movies.Add (path); return true; }
	}
}
