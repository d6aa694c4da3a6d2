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
					var button = words.Length >= 2 ? UIInput.FindActive(Name(words, 1, words.Length)) : null;
					if (button == null || !UIInput.Click(button)) Console.WriteLine("press: nothing active to press named " + string.Join(" ", words.Skip(1)));
					break;
				case "tap":
					var target = words.Length >= 2 ? WorldInput.FindActive(Name(words, 1, words.Length)) : null;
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
		/// <summary>The words from start to end (exclusive) as one name: names may hold spaces ("Tile 3,4").</summary>
		static string Name(string[] words, int start, int end)
		{
			return string.Join(" ", words, start, end - start);
		}

		/// <summary>Drags from one named object to another; the first split of the words into two names that both exist is taken.</summary>
		static void Drag(string[] words)
		{
			if (words.Length < 3) { Console.WriteLine("usage: drag NAME TO"); return; }
			for (int split = 2; split < words.Length; split++)
			{
				string fromName = Name(words, 1, split), toName = Name(words, split, words.Length);
				GameObject uiFrom = UIInput.FindActive(fromName), worldFrom = WorldInput.FindActive(fromName);
				GameObject uiTo = UIInput.FindActive(toName), worldTo = WorldInput.FindActive(toName);
				if (uiFrom != null && (uiTo ?? worldTo) != null && UIInput.Drag(uiFrom, uiTo ?? worldTo, 10)) return;
				if (worldFrom != null && worldTo != null) { WorldInput.Drag(worldFrom, worldTo); return; }
			}
			Console.WriteLine("drag: nothing active named " + Name(words, 1, words.Length));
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
