/*
 * Runs the game from text commands. The constructor resets Player, loads the preferences file,
 * registers the scenes and creates the shared CrossLevelControl object before loading scene 0.
 * Execute turns tap, hold and key into Input state, which Run sets before each Player.Frame and
 * releases after it. Wait runs frames with no input, and show prints the active objects. Once
 * Ended is set, by quit or by Player.quitting after a frame, later calls do nothing and return
 * false.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	// Unity's part: registers the scenes, keeps the one CrossLevelControl object, runs the frames
	// and turns the player's commands into input.
	internal class Session
	{
		internal static GameObject crossLevelControl;

		readonly TextWriter output;

		internal Session(string preferences, TextWriter output)
		{
			this.output = output;
			Player.Reset();
			PlayerPrefs.Load(preferences);
			Scenes.Register();
			crossLevelControl = new GameObject("CrossLevelControl");
			crossLevelControl.AddComponent<CrossLevelControl>();
			Player.LoadScene(0);
		}

		internal bool Ended { get; private set; }

		// Runs one command line; false once the run has ended.
		internal bool Execute(string line)
		{
			// Runs of spaces give no empty words, and a blank line runs nothing.
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (Ended || words.Length == 0) {
				return !Ended;
			}
			switch (words[0]) {
			case "tap":
			case "hold":
				GameObject target = Target(words);
				if (target != null) {
					Press(target, words[0] == "hold" ? Frames(words, 2) : 1);
				}
				break;
			case "key":
				// Enum.TryParse is case-sensitive here and also accepts a number. None is refused.
				if (words.Length > 1 && Enum.TryParse(words[1], out KeyCode key) && key != KeyCode.None) {
					Key(key, Frames(words, 2));
				} else {
					output.WriteLine("unknown key: " + (words.Length > 1 ? words[1] : ""));
				}
				break;
			case "wait":
				Run(Frames(words, 1), () => { });
				break;
			case "focus":
				// Any word other than on, or no word at all, sends false.
				Player.SendToAll("OnApplicationFocus", words.Length > 1 && words[1] == "on");
				break;
			case "show":
				Show();
				break;
			case "quit":
				Quit();
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
			}
			return !Ended;
		}

		GameObject Target(string[] words)
		{
			string name = words.Length > 1 ? words[1] : "";
			// Only tap reads an index: "tap Name 2" picks the third active object named Name. For
			// hold, the third word is its duration instead.
			int index = words[0] == "tap" && words.Length > 2 && int.TryParse(words[2], out int n) ? n : 0;
			GameObject target = Player.ActiveObjects().Where(go => go.name == name).Skip(index).FirstOrDefault();
			if (target == null) {
				output.WriteLine("no active object: " + name + (index > 0 ? " " + index : ""));
			}
			return target;
		}

		/// <summary>
		/// Seconds become frames using Math.Round's default round-half-to-even, with a minimum of
		/// one. For example, 2.5 frame times give 2 frames, and 0, a negative or an unreadable
		/// number gives 1.
		/// </summary>
		static int Frames(string[] words, int at) =>
			words.Length > at && float.TryParse(words[at], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) ? Math.Max(1, (int)Math.Round(seconds / Player.FrameTime)) : 1;

		void Press(GameObject target, int frames)
		{
			// Each frame sets the touched object and the held button, and, when there is a main
			// camera, the pointer at the target's screen position. Only the first frame adds
			// mouseDown and the clicked Button.
			Run(frames, () => {
				Input.touched = target;
				Input.mouseHeld = true;
				Camera camera = Camera.main;
				if (camera != null) {
					Vector3 viewport = camera.WorldToViewportPoint(target.transform.position);
					Input.pointer = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
				}
			}, () => {
				Input.mouseDown = true;
				Input.clicked = target.GetComponent<Button>();
			});
		}

		void Key(KeyCode key, int frames)
		{
			Run(frames, () => Input.keysHeld.Add(key), () => Input.keysDown.Add(key));
		}

		// Runs frames with the input held each frame and pressed on the first.
		void Run(int frames, Action held, Action first = null)
		{
			for (int i = 0; i < frames && !Ended; i++) {
				held();
				if (i == 0) {
					first?.Invoke();
				}
				Player.Frame();
				// Input is released after each frame, so the held actions set it again every
				// frame.
				Input.Release();
				if (Player.quitting) {
					Quit();
				}
			}
		}

		void Quit()
		{
			// Reached at most once, because Execute does nothing once Ended is set and Run stops
			// when it is set.
			Player.SendToAll("OnApplicationQuit", null);
			Ended = true;
		}

		// The screen: each active object that has a text, sprite, light, camera or collider.
		void Show()
		{
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0} t={1:0.00} timeScale={2}", Player.sceneName, Time.time, Time.timeScale));
			foreach (GameObject go in Player.ActiveObjects()) {
				GUIText text = go.GetComponent<GUIText>();
				SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
				Light light = go.GetComponent<Light>();
				Camera camera = go.GetComponent<Camera>();
				Collider collider = go.GetComponent<Collider>();
				if (text == null && sprite == null && light == null && camera == null && collider == null) {
					continue;
				}
				string entry = Path(go.transform) + " " + go.transform.position;
				if (text != null) {
					// Newlines are escaped so that each entry stays on one output line.
					entry += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
				}
				if (sprite != null && sprite.sprite != null) {
					entry += " sprite=" + sprite.sprite.name;
				}
				if (light != null) {
					entry += " light=" + light.intensity.ToString("0.00", CultureInfo.InvariantCulture);
				}
				if (camera != null) {
					Vector3 rotation = go.transform.eulerAngles;
					entry += string.Format(CultureInfo.InvariantCulture, " rotation=({0:0.0}, {1:0.0}, {2:0.0})", Degrees(rotation.x), Degrees(rotation.y), Degrees(rotation.z));
				}
				if (collider != null) {
					entry += " tap";
				}
				output.WriteLine(entry);
			}
		}

		// Rounded to a tenth, in 0..360, without a negative zero.
		static double Degrees(float angle) => (Math.Round(angle, 1) % 360 + 360) % 360 + 0.0;

		/// <summary>
		/// Recursive, giving for example MissionCompleteMenu/ResultsScreen.
		/// </summary>
		static string Path(Transform t) => t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
	}
}
