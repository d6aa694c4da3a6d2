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

		public virtual void Dispose()
		{
			Engine.Shutdown();
			if (Directory.Exists(DataDir)) Directory.Delete(DataDir, true);
		}
	}
}
