using System;
using System.IO;
using UnityEngine.Hosting;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
	/// <summary>A fresh data folder, a fresh stand-in and the same random draws for each test; the game's files are kept there across restarts.</summary>
	public abstract class TestGame : IDisposable
	{
		protected readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

		protected TestGame()
		{
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Engine.Echo = false;
			Engine.Shutdown();
			UnityEngine.Random.InitState(1);
			TimeServer.Start();
		}

		/// <summary>Presses the active UI object of that name as a finger would, then runs half a second or the seconds given.</summary>
		protected static void Press(string name, float seconds = 0.5f)
		{
			var target = UIInput.FindActive(name);
			Assert.True(target != null, "nothing active named " + name);
			Assert.True(UIInput.Click(target), "nothing to press on " + name);
			Engine.Run(seconds);
		}

		protected static bool Visible(string key)
		{
			var window = Core.UI.GetWindow(key);
			return window != null && window.IsVisible;
		}

		protected static string Text(string name)
		{
			return UIInput.FindActive(name).GetComponent<UnityEngine.UI.Text>().text;
		}

		public virtual void Dispose()
		{
			Engine.Shutdown();
			if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
		}
	}
}
