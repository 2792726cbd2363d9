using System;

namespace Example
{
	// Reads the player's commands, one a line, from standard input; the end of input is quit.
	internal static class Program
	{
		static void Main()
		{
			var session = new Session(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt", Console.Out);
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (!session.Execute(line)) {
					return;
				}
			}
			session.Execute("quit");
		}
	}
}
