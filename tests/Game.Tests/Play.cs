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

		public static CrossLevelControl Settings => Session.crossLevelControl.GetComponent<CrossLevelControl>();

		// Through the policy and the splash to the main menu's first menu.
		public Play ToMainMenu() => Do("tap OkButton", "wait 5");

		public void Dispose() { File.Delete(preferences); }
	}
}
