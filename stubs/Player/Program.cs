// Stand-in for the Unity player: starts the game from its first scene, runs frames at the fixed step and plays the commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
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
			TimeServer.Start();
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
					Show();
					break;
				case "press":
					var button = words.Length == 2 ? UIInput.FindActive(words[1]) : null;
					if (button == null || !UIInput.Click(button)) Console.WriteLine("press: nothing active to press named " + string.Join(" ", words.Skip(1)));
					break;
				case "tap":
					var target = words.Length == 2 ? WorldInput.FindActive(words[1]) : null;
					if (target != null) WorldInput.Tap(target);
					else Console.WriteLine("tap: nothing active named " + string.Join(" ", words.Skip(1)));
					break;
				case "drag":
					Drag(words);
					break;
				case "key":
					if (words.Length == 2 && words[1] == "back") InputState.Key(KeyCode.Escape);
					else Console.WriteLine("usage: key back");
					break;
				default:
					Console.WriteLine("unknown command: " + words[0] + " (press, tap, drag, key back, wait SECONDS, show, quit)");
					break;
			}
		}
		static void Drag(string[] words)
		{
			if (words.Length != 3) { Console.WriteLine("usage: drag NAME TO"); return; }
			GameObject uiFrom = UIInput.FindActive(words[1]), worldFrom = WorldInput.FindActive(words[1]);
			if (uiFrom != null && UIInput.Drag(uiFrom, UIInput.FindActive(words[2]) ?? WorldInput.FindActive(words[2]), 10)) return;
			var to = WorldInput.FindActive(words[2]);
			if (worldFrom != null && to != null) WorldInput.Drag(worldFrom, to);
			else Console.WriteLine("drag: nothing active named " + (worldFrom == null ? words[1] : words[2]));
		}

		/// <summary>The visible windows from the bottom up, and the texts on screen.</summary>
		static void Show()
		{
			var windows = UnityEngine.Object.FindObjectsOfType<Valtanix.UI.Window>().Where(w => w.IsVisible)
				.OrderBy(w => (long)w.RenderLayer * 1000 + w.RenderOffset).ThenBy(w => w.transform.GetSiblingIndex());
			Console.WriteLine("windows: " + string.Join(", ", windows.Select(w => w.Key)));
			Console.WriteLine("texts:");
			foreach (var text in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>().Where(t => !string.IsNullOrEmpty(t.text)))
				Console.WriteLine("  " + Path(text.transform) + ": " + text.text);
			foreach (var mesh in UnityEngine.Object.FindObjectsOfType<TextMesh>().Where(t => !string.IsNullOrEmpty(t.text)))
				Console.WriteLine("  " + Path(mesh.transform) + ": " + mesh.text);
			foreach (var font in UnityEngine.Object.FindObjectsOfType<exSpriteFont>().Where(t => !string.IsNullOrEmpty(t.text)))
				Console.WriteLine("  " + Path(font.transform) + ": " + font.text);
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}
	}
}
