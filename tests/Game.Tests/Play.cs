using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	// A run of the example program, driven by its commands, with its own preferences file.
	public sealed class Play : IDisposable
	{
		readonly string preferences = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
		readonly StringWriter output = new StringWriter();
		Session session;

		public Play(int seed = 1)
		{
			UnityEngine.Random.InitState(seed);
			session = new Session(preferences, output);
		}

		// Starts the program again on the same preferences file.
		public void Restart() { session = new Session(preferences, output); }

		public bool Ended => session.Ended;

		public Play Do(params string[] commands)
		{
			foreach (string command in commands) {
				session.Execute(command);
			}
			return this;
		}

		public string Show()
		{
			output.GetStringBuilder().Clear();
			session.Execute("show");
			return output.ToString();
		}

		// The text that the show line of the object at this path holds.
		public string Text(string path)
		{
			string line = Show().Split('\n').FirstOrDefault(l => l.StartsWith(path + " ("));
			Assert.True(line != null, "not shown: " + path);
			int start = line.IndexOf(" text=\"") + 7;
			return line.Substring(start, line.LastIndexOf('"') - start).Replace("\\n", "\n");
		}

		public string Output => output.ToString();

		public string Scene => Player.sceneName;

		public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

		// The active objects of that name, untagged as clones and menu items are.
		public static GameObject[] Named(string name) => GameObject.FindGameObjectsWithTag("Untagged").Where(go => go.name == name).ToArray();

		public static CrossLevelControl Settings => Session.crossLevelControl.GetComponent<CrossLevelControl>();

		// Through the policy and the splash to the main menu's first menu.
		public Play ToMainMenu() => Do("wait 0.1", "tap OkButton", "wait 5");

		// Runs frames until the condition holds, at most that many seconds.
		public bool WaitFor(Func<bool> condition, float seconds = 60)
		{
			for (int frame = 0; frame < seconds / 0.02f; frame++) {
				if (condition()) {
					return true;
				}
				Do("wait 0.02");
			}
			return condition();
		}

		public static ShipController[] Ships => UnityEngine.Object.FindObjectsOfType(typeof(ShipController)).Cast<ShipController>().ToArray();

		public static bool Over => GameObject.Find("MissionCompleteMenu") != null;

		public static MissionControl Mission => UnityEngine.Object.FindObjectOfType<MissionControl>();

		// Puts the mission's settings into CrossLevelControl, as the menus do, and loads the mission.
		public Play Start(CrossLevelControl.MissionType type, int ships, int torpedoes, Action<CrossLevelControl> more = null)
		{
			CrossLevelControl settings = Settings;
			settings.missionType = type;
			settings.shipsToDestroy = ships;
			settings.torpedaAmmount = torpedoes;
			settings.allowMedium = true;
			more?.Invoke(settings);
			Application.LoadLevel("Mission");
			return Do("wait 0.04");
		}

		static Transform Gun => GameObject.Find("TorpedaGun").transform;

		// Turns the periscope until the gun points at that spot on the water.
		public Play Aim(float x, float z)
		{
			Vector3 heading = Gun.rotation * Vector3.forward;
			double turn = (Math.Atan2(x - Gun.position.x, z - Gun.position.z) - Math.Atan2(heading.x, heading.z)) * 180 / Math.PI;
			int frames = (int)Math.Round(Math.Abs(turn) / 0.3);
			return frames == 0 ? this : Do((turn > 0 ? "hold RotateRight " : "hold RotateLeft ") + (frames * 0.02f).ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		// Fires once a moving ship will cross the gun's line as the torpedo gets to the lane.
		public bool FireAtShip(string command = "key Space", Func<ShipController, bool> which = null, float seconds = 60)
		{
			Vector3 heading = Gun.rotation * Vector3.forward;
			float steps = (0.8f - Gun.position.z) / (0.03f * heading.z);
			float aim = Gun.position.x + heading.x * 0.03f * steps;
			var last = new System.Collections.Generic.Dictionary<ShipController, float>();
			return WaitFor(() => {
				foreach (ShipController ship in Ships.Where(s => which == null || which(s))) {
					float x = ship.transform.position.x;
					if (last.TryGetValue(ship, out float before) && x != before && Math.Abs(x + (x - before) * (steps + 2) - aim) < 0.08f && GameObject.Find("Torpeda(Clone)") == null) {
						Do(command);
						return true;
					}
					last[ship] = x;
				}
				return false;
			}, seconds);
		}

		public void Dispose()
		{
			File.Delete(preferences);
			Assert.Equal(0, Player.exceptions);
		}
	}
}
