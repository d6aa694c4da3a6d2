// Stand-in for the Unity player: starts the game from its first scene, runs frames at the fixed step and plays the commands read from standard input.
using System;
using System.Globalization;
using UnityEngine.Hosting;

namespace Player
{
	public static class Program
	{
		/// <summary>Game time run after each command.</summary>
		const float AfterCommand = 0.5f;

		public static int Main()
		{
			// The game's assembly holds the scene builders; load it before the first scene is looked up.
			System.Reflection.Assembly.Load("Game");
			Engine.Boot("Init");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				Console.WriteLine("> " + line.Trim());
				if (words[0] == "quit") break;
				Run(words);
				Engine.Run(AfterCommand);
			}
			Engine.Quit();
			return 0;
		}

		static void Run(string[] words)
		{
			switch (words[0])
			{
				case "wait":
					float seconds;
					if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Engine.Run(seconds);
					else Console.WriteLine("usage: wait SECONDS");
					break;
				case "show":
					Console.WriteLine("windows: none");
					Console.WriteLine("texts: none");
					break;
				case "press":
				case "tap":
				case "drag":
				case "key":
					Console.WriteLine(words[0] + ": not available yet");
					break;
				default:
					Console.WriteLine("unknown command: " + words[0] + " (press, tap, drag, key back, wait SECONDS, show, quit)");
					break;
			}
		}
	}
}
