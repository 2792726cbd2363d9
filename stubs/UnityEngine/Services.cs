// Stand-in for the Unity engine: time, input, screen, physics, application, preferences, resources and log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static float delta;

		public static float time => (float)now;
		public static float deltaTime => delta;
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode
	{
		None,
		Escape,
		Space,
		F1,
		F2,
		F3,
		LeftArrow,
		RightArrow
	}

	// Fed by the host: a key or tap is down on the first frame of a press and held until released.
	public static class Input
	{
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static bool mouseHeld;
		internal static GameObject touched;
		internal static Vector3 pointer;
		internal static UI.Button clicked;

		public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
		public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
		/// <summary>
		/// Only the left button is tracked; buttons 1 and 2 always read false here, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static Vector3 mousePosition => pointer;

		internal static void Release()
		{
			keysDown.Clear();
			keysHeld.Clear();
			mouseDown = false;
			mouseHeld = false;
			touched = null;
			clicked = null;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1920 by 1080 whatever the window, unlike Unity, which reports the real size.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
		public static bool fullScreen { get; set; }
	}

	public static class Physics
	{
		// Hits the object under the player's touch when it is active and has a collider.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject target = Input.touched;
			if (target == null || !target.InScene || !target.activeInHierarchy || target.GetComponent<Collider>() == null) {
				return false;
			}
			hitInfo.hitCollider = target.GetComponent<Collider>();
			return true;
		}
	}

	public enum SystemLanguage
	{
		English,
		Russian
	}

	public static class Application
	{
		/// <summary>
		/// Always English, unlike Unity, which reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;

		public static void LoadLevel(int index) { Player.pendingScene = index; }
		public static void LoadLevel(string name) { Player.pendingScene = Player.SceneIndex(name); }
		public static void Quit() { Player.quitting = true; }

		// There is no browser here: the address goes to standard output.
		public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
	}

	// Kept in a plain text file, one "key<TAB>i|s<TAB>value" a line, written on every change.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, (bool isInt, string value)> entries = new Dictionary<string, (bool, string)>();
		static string path = "playerprefs.txt";

		internal static void Load(string file)
		{
			path = file;
			entries.Clear();
			if (!File.Exists(path)) {
				return;
			}
			foreach (string line in File.ReadAllLines(path)) {
				string[] parts = line.Split('\t', 3);
				if (parts.Length == 3) {
					entries[parts[0]] = (parts[1] == "i", parts[2]);
				}
			}
		}

		static void Save()
		{
			File.WriteAllLines(path, entries.Select(e => e.Key + "\t" + (e.Value.isInt ? "i" : "s") + "\t" + e.Value.value));
		}

		public static int GetInt(string key) => entries.TryGetValue(key, out var e) && e.isInt ? int.Parse(e.value) : 0;
		public static string GetString(string key) => entries.TryGetValue(key, out var e) && !e.isInt ? e.value : "";
		public static bool HasKey(string key) => entries.ContainsKey(key);

		public static void SetInt(string key, int value)
		{
			entries[key] = (true, value.ToString());
			Save();
		}

		public static void SetString(string key, string value)
		{
			entries[key] = (false, value);
			Save();
		}

		public static void DeleteKey(string key)
		{
			entries.Remove(key);
			Save();
		}
	}

	public static class Resources
	{
		// The file Resources/<path>.xml or .txt beside the program, as a text asset.
		public static Object Load(string path)
		{
			foreach (string extension in new[] { ".xml", ".txt" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
				if (File.Exists(file)) {
					return new TextAsset { name = Path.GetFileName(path), content = File.ReadAllText(file) };
				}
			}
			return null;
		}
	}

	// The player log is standard error.
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal double resumeAt;
		internal int resumeFrame;
		internal bool atEndOfFrame;
		internal bool done;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { listeners.ToList().ForEach(call => call()); }
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable { get; set; } = true;
		public Events.UnityEvent onClick { get; set; } = new Events.UnityEvent();
	}
}
