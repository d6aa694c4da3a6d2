using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using Valtanix.UI;
using Xunit;

namespace GameTests
{
	/// <summary>The classic board from the main menu: start, moves, merges, spawns, game over, power-ups, saves and the tutorial.</summary>
	public class BoardTests : TestGame
	{
		static void Boot()
		{
			Engine.Boot("Init");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 5f));
		}

		static bool Visible(string key)
		{
			var window = Core.UI.GetWindow(key);
			return window != null && window.IsVisible;
		}

		static void Press(string name)
		{
			Assert.True(UIInput.Click(UIInput.FindActive(name)), "press " + name);
			Engine.Run(0.5f);
		}

		static void Tap(int x, int y)
		{
			WorldInput.Tap(WorldInput.FindActive("Tile " + x + "," + y));
			Engine.Run(0.5f);
		}

		static int Value(int x, int y)
		{
			return BoardBehaviour.Me.GetTileBehaviour(x, y).CurrentValue;
		}

		static string Text(string name)
		{
			return UIInput.FindActive(name).GetComponent<UnityEngine.UI.Text>().text;
		}

		/// <summary>First run: the tutorial is skipped, back to the menu, and Classic started from its tile and the ranking window.</summary>
		static void StartClassic()
		{
			Boot();
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("SkipHUD"), 3f));
			Press("Skip");
			Press("StandardGameHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("RankingWindow"), 3f));
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD") && !BoardBehaviour.Me.IsAction(), 5f));
		}

		/// <summary>An empty board but for the given cells (x, y, value).</summary>
		static void Arrange(params int[] cells)
		{
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			for (int i = 0; i < cells.Length; i += 3)
				BoardBehaviour.Me.SetTile(cells[i], cells[i + 1], cells[i + 2]);
		}

		static int Filled()
		{
			return Object.FindObjectsOfType<TileBehaviour>().Count(t => t.CurrentValue > 0);
		}

		[Fact]
		public void StartUpShowsTheMenuWithBestScoresAndLocks()
		{
			Boot();
			Assert.Equal("0", Text("Classic/Open/Highscore"));
			Assert.Equal("2", Text("Challenge/Locked/Padlock/RequiredLevel"));
			GUtility.Me.PProgress.Modes[(int)GameModes.Classic].BestScore = 120;
			GUtility.Me.SavePProgres(true);
			Engine.Quit();
			Boot();
			Assert.Equal("120", Text("Classic/Open/Highscore"));
		}

		[Fact]
		public void ClassicStartsFromTheMenu()
		{
			StartClassic();
			Assert.Equal(GameModes.Classic, GUtility.Me.gameMode);
			Assert.True(Core.States.Active is GameState);
			Assert.True(Filled() > 0);
		}

		[Fact]
		public void TileMovesAlongAFreePathAndABlockedMoveIsRefused()
		{
			StartClassic();
			Arrange(4, 5, 1, 0, 1, 4, 1, 0, 16);
			Tap(4, 5);
			Tap(2, 2);
			Assert.True(Engine.RunUntil(() => !BoardBehaviour.Me.IsAction(), 3f));
			Assert.Equal(0, Value(4, 5));
			Assert.Equal(1, Value(2, 2));

			int filled = Filled();
			Tap(2, 2);
			Tap(0, 0);
			Engine.Run(1f);
			Assert.Equal(1, Value(2, 2));
			Assert.Equal(0, Value(0, 0));
			Assert.Equal(filled, Filled());
		}

		[Fact]
		public void FourEqualTilesMergeScoreAndChain()
		{
			StartClassic();
			Arrange(2, 3, 16, 3, 2, 16, 3, 1, 16, 2, 1, 64, 1, 1, 64, 1, 2, 64, 4, 5, 16);
			Tap(4, 5);
			Tap(2, 2);
			Assert.True(Engine.RunUntil(() => Value(2, 2) == 256, 5f));
			Engine.Run(2f);
			Assert.Equal(0, Value(2, 3) + Value(3, 2) + Value(1, 2));
			Assert.Equal(64 + 256, GUtility.Me.ElriLioScore);
			Assert.Equal("320", Text("StandardGameHUD/Score"));
		}

		[Fact]
		public void AMoveWithoutMergeBringsTheNextValues()
		{
			StartClassic();
			Arrange(4, 5, 1);
			Engine.Run(0.5f);
			var bar = BoardBehaviour.Me.NextVals;
			int shown = bar.GetComponentsInChildren<UnityEngine.UI.Image>().Length;
			Assert.True(shown > 0);
			Tap(4, 5);
			Tap(0, 0);
			Assert.True(Engine.RunUntil(() => Filled() > 1, 3f));
			Assert.Equal(1 + BoardBehaviour.Me.GenMatch, Filled());
		}
	}
}
