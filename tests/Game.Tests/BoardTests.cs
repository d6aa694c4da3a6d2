/*
 * Drives the classic board end to end through the booted engine. Each test boots to the main menu,
 * then either plays or skips the first-run tutorial, or opens a mode through its ranking window.
 * Boards are built directly with RemoveAllTiles and SetTile. A move is played as two taps, the
 * source tile then the destination. Results are read back from tile values, HUD labels, the
 * store's coin count and the saved progress. Several tests quit and reboot the engine to check
 * what persists.
 */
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
		/// <summary>
		/// Boots from the Init scene and gives the main menu up to 5 s of engine time to appear.
		/// </summary>
		static void Boot()
		{
			Engine.Boot("Init");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 5f));
		}

		static void Tap(int x, int y)
		{
			// Finds the tile object by its grid name, then runs half a second so the tap takes
			// effect before the next tap.
			WorldInput.Tap(WorldInput.FindActive("Tile " + x + "," + y));
			Engine.Run(0.5f);
		}

		static int Value(int x, int y)
		{
			// A value of 0 reads as an empty cell in these asserts; after a move, the vacated cell
			// reads 0.
			return BoardBehaviour.Me.GetTileBehaviour(x, y).CurrentValue;
		}

		/// <summary>First run: the tutorial is skipped, back to the menu, and Classic started from its tile and the ranking window.</summary>
		static void StartClassic()
		{
			Boot();
			// On a first run the Classic tile leads into the tutorial, not the ranking window, so
			// the tutorial must be skipped before Open can reach RankingWindow.
			SkipTheTutorial();
			Open("Classic");
		}

		/// <summary>From the menu: the mode's tile, then play in the ranking window.</summary>
		/// <summary>The first Classic game's tutorial skipped, and back to the menu.</summary>
		internal static void SkipTheTutorial()
		{
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("SkipHUD"), 3f));
			Press("Skip");
			// Skipping leaves the player on the normal game HUD, so Back is needed to reach the
			// menu again.
			Press("StandardGameHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
			// Runs one more second after the menu appears before handing control back to callers
			// that press a tile next.
			Engine.Run(1f);
		}

		/// <summary>The classic tutorial's guided moves, to its end.</summary>
		static void PlayTheTutorialMoves()
		{
			Tap(3, 4);
			Tap(2, 4);
			// Two extra seconds between the second and third taps let the first guided move play
			// out before the next one starts.
			Engine.Run(2f);
			Tap(2, 4);
			Tap(3, 2);
		}

		/// <summary>
		/// Returns only once the game HUD shows and the board reports no running action, so callers
		/// can Arrange at once. It relies on the tutorial being done or skipped, since a first
		/// Classic tap goes to the tutorial.
		/// </summary>
		internal static void Open(string mode)
		{
			Press(mode + "/Play");
			Assert.True(Engine.RunUntil(() => Visible("RankingWindow"), 3f));
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD") && !BoardBehaviour.Me.IsAction(), 5f));
		}

		/// <summary>An empty board but for the given cells (x, y, value).</summary>
		static void Arrange(params int[] cells)
		{
			// Clears the board and runs 0.2 s before placing, so the new values land on an emptied
			// board.
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			// Reads cells as triples, so the argument count must be a multiple of 3; for example
			// (4, 5, 1) puts a 1 at column 4, row 5.
			for (int i = 0; i < cells.Length; i += 3)
				BoardBehaviour.Me.SetTile(cells[i], cells[i + 1], cells[i + 2]);
		}

		/// <summary>Four 16s and four 64s around (2, 2): the move from (4, 5) merges twice, for 64 + 256 points.</summary>
		internal static void MergeTwice()
		{
			// The 16 moved to (2,2) meets the 16s at (2,3), (3,2) and (1,2), giving a 64 for 64
			// points. That 64 then meets the 64s at (2,1), (2,0) and (3,0), giving a 256 for 256
			// points, 320 in all.
			Arrange(2, 3, 16, 3, 2, 16, 1, 2, 16, 2, 1, 64, 2, 0, 64, 3, 0, 64, 4, 5, 16);
			Tap(4, 5);
			Tap(2, 2);
			Assert.True(Engine.RunUntil(() => Value(2, 2) == 256 && !BoardBehaviour.Me.IsAction(), 5f));
			Engine.Run(1f);
		}

		/// <summary>Every cell filled but (4, 4) and (4, 5), no two neighbours equal; the move from (3, 5) to (4, 5) leaves two free cells for the next values.</summary>
		internal static void FillTheBoard()
		{
			var values = new[] { 1, 4, 16, 64 };
			var cells = new System.Collections.Generic.List<int>();
			for (int x = 0; x < 5; x++)
				for (int y = 0; y < 6; y++)
					if (x != 4 || y < 4) cells.AddRange(new[] { x, y, values[(x + 2 * y) % 4] });
			Arrange(cells.ToArray());
			Engine.Run(0.5f);
			// The 4 at (3,5) goes to the empty (4,5) without a merge; the spawned next values then
			// fill the board and end the game.
			Tap(3, 5);
			Tap(4, 5);
			// The game-over popup comes first, and callers choose RemoveTiles or EndGame from it.
			Assert.True(Engine.RunUntil(() => Visible("GameOverPopUp"), 5f));
		}

		/// <summary>The board's values, column by column.</summary>
		static string Board()
		{
			// Builds a snapshot of all 30 cells of the 5 by 6 grid, so a single string comparison
			// detects any change.
			return string.Join(",", Enumerable.Range(0, 5).SelectMany(x => Enumerable.Range(0, 6).Select(y => Value(x, y))));
		}

		static int Filled()
		{
			// Counts every valued tile object in the scene; for example a full 30 less five
			// removed tiles reads 25.
			return Object.FindObjectsOfType<TileBehaviour>().Count(t => t.CurrentValue > 0);
		}

		[Fact]
		public void StartUpShowsTheMenuWithBestScoresAndLocks()
		{
			Boot();
			Assert.Equal("0", Text("Classic/Open/Highscore"));
			// The Challenge tile starts locked, and its padlock shows the level it needs.
			Assert.Equal("2", Text("Challenge/Locked/Padlock/RequiredLevel"));
			GUtility.Me.PProgress.Modes[(int)GameModes.Classic].BestScore = 120;
			// The best score is saved before Quit, so after the reboot the menu must read 120 back
			// from storage.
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
			// A new Classic game starts with tiles already placed.
			Assert.True(Filled() > 0);
		}

		[Fact]
		public void TileMovesAlongAFreePathAndABlockedMoveIsRefused()
		{
			StartClassic();
			Arrange(4, 5, 1);
			Tap(4, 5);
			Tap(2, 2);
			Assert.True(Engine.RunUntil(() => !BoardBehaviour.Me.IsAction(), 3f));
			Assert.Equal(0, Value(4, 5));
			Assert.Equal(1, Value(2, 2));

			// A 1 at (2,2), a 4 at (0,1) and a 16 at (1,0) fill both neighbours of (0,0), so no
			// path reaches it. The count staying at 3 also shows that a refused move spawns
			// nothing.
			Arrange(2, 2, 1, 0, 1, 4, 1, 0, 16);
			Tap(2, 2);
			Tap(0, 0);
			Engine.Run(1f);
			Assert.Equal(1, Value(2, 2));
			Assert.Equal(0, Value(0, 0));
			Assert.Equal(3, Filled());
		}

		[Fact]
		public void FourEqualTilesMergeScoreAndChain()
		{
			StartClassic();
			MergeTwice();
			// All six source cells of the chain are empty afterwards.
			Assert.Equal(0, Value(2, 3) + Value(3, 2) + Value(1, 2) + Value(2, 1) + Value(2, 0) + Value(3, 0));
			Assert.Equal(64 + 256, GUtility.Me.ElriLioScore);
			Assert.True(Engine.RunUntil(() => Text("StandardGameHUD/Score") == "320", 5f));
		}

		[Fact]
		public void AMoveWithoutMergeBringsTheNextValues()
		{
			StartClassic();
			Arrange(4, 5, 1);
			Engine.Run(0.5f);
			// Takes the part of each preview sprite's name after the slash as the value, sorted so
			// the order of the previews does not matter.
			var next = BoardBehaviour.Me.NextVals.GetComponentsInChildren<UnityEngine.UI.Image>().Select(i => i.sprite.name.Split('/')[1]).OrderBy(v => v).ToList();
			Assert.NotEmpty(next);
			Tap(4, 5);
			Tap(0, 0);
			Engine.Run(3f);
			// Every valued tile except the moved 1 at (0,0) must be one of the previewed next
			// values.
			var spawned = Object.FindObjectsOfType<TileBehaviour>().Where(t => t.CurrentValue > 0 && t.name != "Tile 0,0").Select(t => t.CurrentValue.ToString()).OrderBy(v => v);
			Assert.Equal(next, spawned);
		}
	
		[Fact]
		public void AFullBoardOffersToContinueThenEndsInTheGameOverWindow()
		{
			StartClassic();
			MergeTwice();
			FillTheBoard();
			Assert.Equal(GamePlayState.Gameover, GUtility.Me.GameStatus);

			Core.Store.AddCurrency(50);
			Press("GameOverPopUp/content/RemoveTiles");
			Press("PopupWindow/popupContent/Buttons/ForCoins");
			// Removing tiles for 10 of the 50 coins clears five of the 30 filled cells and resumes
			// play.
			Assert.True(Engine.RunUntil(() => !Visible("GameOverPopUp") && Filled() == 30 - 5, 5f));
			Assert.Equal(GamePlayState.Gameplay, GUtility.Me.GameStatus);
			Assert.Equal(40, Core.Store.GetCurrencyCount());

			FillTheBoard();
			Press("GameOverPopUp/content/EndGame");
			Assert.True(Engine.RunUntil(() => Visible("GameOverWindow"), 10f));
			Engine.Run(3f);
			// Ending the game adds 3 coins to the 40 left, and the 320 from MergeTwice becomes the
			// saved best score.
			Assert.Equal(40 + 3, Core.Store.GetCurrencyCount());
			Assert.Equal(320, GUtility.Me.PProgress.Modes[(int)GameModes.Classic].BestScore);
			Assert.Equal("320", Text("GameOverWindow/scoreLabel"));
		}
	
		[Fact]
		public void UndoAndRemoveTilesArePaidInCoinsAndRefusedWithout()
		{
			StartClassic();
			Arrange(4, 5, 1);
			Tap(4, 5);
			Tap(0, 0);
			Engine.Run(2f);
			string before = Board();
			Tap(0, 0);
			Tap(4, 5);
			Engine.Run(2f);
			string after = Board();
			Assert.NotEqual(before, after);

			Press("StandardGameHUD/Undo");
			Assert.True(Visible("PopupWindow"));
			// Without coins, Undo opens a NotEnoughCoins popup, and Cancel leaves the board
			// untouched.
			Assert.Equal("NotEnoughCoins", Text("PopupWindow/popupContent/Title"));
			Press("PopupWindow/popupContent/Cancel");
			Assert.Equal(after, Board());

			Core.Store.AddCurrency(30);
			Press("StandardGameHUD/Undo");
			Press("PopupWindow/popupContent/Buttons/ForCoins");
			Assert.True(Engine.RunUntil(() => Board() == before, 3f));
			// Undo costs 4 of the 30 coins and restores the board from before the last move.
			Assert.Equal(30 - 4, Core.Store.GetCurrencyCount());

			var cells = new System.Collections.Generic.List<int>();
			// Fills columns 0–2 (18 cells) with the same no-equal-neighbours pattern as
			// FillTheBoard.
			for (int x = 0; x < 3; x++)
				for (int y = 0; y < 6; y++)
					cells.AddRange(new[] { x, y, new[] { 1, 4, 16, 64 }[(x + 2 * y) % 4] });
			Arrange(cells.ToArray());
			Engine.Run(1f);
			Press("StandardGameHUD/RemoveTiles");
			Press("PopupWindow/popupContent/Buttons/ForCoins");
			Assert.True(Engine.RunUntil(() => Filled() == 18 - 5, 3f));
			// RemoveTiles clears five tiles for 10 coins: 26 becomes 16.
			Assert.Equal(26 - 10, Core.Store.GetCurrencyCount());
		}

		[Fact]
		public void RestartInGameAndAfterGameOver()
		{
			StartClassic();
			// No best score yet: its label is hidden.
			Assert.Null(UIInput.FindActive("StandardGameHUD/Highscore"));
			MergeTwice();
			Press("StandardGameHUD/Restart");
			Press("MessageDialog/Button1");
			// A confirmed restart deals a fresh board of four tiles and resets the score to 0.
			Assert.True(Engine.RunUntil(() => !BoardBehaviour.Me.IsAction() && Filled() == 4, 5f));
			Assert.Equal(0, GUtility.Me.ElriLioScore);

			MergeTwice();
			FillTheBoard();
			Press("GameOverPopUp/content/EndGame");
			Assert.True(Engine.RunUntil(() => Visible("GameOverWindow"), 10f));
			// A restart from the game-over window goes straight back into a new game.
			Press("GameOverWindow/Restart");
			Assert.True(Engine.RunUntil(() => !Visible("GameOverWindow") && Visible("StandardGameHUD") && Filled() == 4, 5f));
			Assert.True(Core.States.Active is GameState);
			// The new board shows the best score that the ended game made.
			int best = GUtility.Me.PProgress.Modes[(int)GameModes.Classic].BestScore;
			Assert.True(best > 0);
			Assert.Equal(best.ToString(), UIInput.FindActive("StandardGameHUD/Highscore").GetComponent<Valtanix.UI.Label>().text);
		}

		[Fact]
		public void TheBoardIsKeptWhenLeavingToTheMenuAndAfterQuitting()
		{
			StartClassic();
			Arrange(4, 5, 1, 2, 2, 4);
			Tap(4, 5);
			Tap(0, 0);
			Engine.Run(2f);
			string board = Board();

			Press("StandardGameHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
			// Leaving to the menu and reopening Classic must restore the same 30 values.
			Open("Classic");
			Assert.Equal(board, Board());

			// A full quit and reboot must restore the same board from storage.
			Engine.Quit();
			Boot();
			Open("Classic");
			Assert.Equal(board, Board());
		}

		[Fact]
		public void TheFirstRunPlaysTheClassicTutorialToItsEnd()
		{
			Boot();
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("TutorialHUD"), 3f));
			Assert.Equal("Tutorial1", Text("TutorialHUD/Panel/Message"));
			PlayTheTutorialMoves();
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD"), 5f));
			// The guided moves leave a 4 at (3,2).
			Assert.Equal(4, Value(3, 2));
			Assert.False(BoardBehaviour.IsTutorial);
			Assert.Equal(5, PlayerPrefs.GetInt("TutorialCompleted"));
		}

		[Fact]
		public void TheTutorialReplayedFromTheSettingsIsPlayedOnce()
		{
			Boot();
			SkipTheTutorial();
			Press("TopHud/Settings");
			Engine.Run(1f);
			Press("Tutorial");
			Assert.True(Engine.RunUntil(() => Visible("TutorialHUD"), 3f));
			PlayTheTutorialMoves();
			// A tutorial replayed from the settings returns to the settings window in the menu
			// state, not to a game.
			Assert.True(Engine.RunUntil(() => MenuState.IsActive && Visible("SettingsWindow") && Visible("BackHUD"), 5f));
			Press("BackHUD/Back");
			Assert.True(Engine.RunUntil(() => !Visible("SettingsWindow") && UIInput.FindActive("Classic/Play") != null, 3f));
			// Afterwards Classic opens its ranking window, so the replayed tutorial does not start
			// again.
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("RankingWindow"), 3f));
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD"), 5f));
			Assert.False(BoardBehaviour.IsTutorial);
		}

		[Fact]
		public void TheTutorialCanBeSkippedAndIsNotShownAgain()
		{
			Boot();
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("SkipHUD"), 3f));
			Press("Skip");
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD"), 3f));
			Assert.False(BoardBehaviour.IsTutorial);
			Engine.Quit();
			Boot();
			Press("Classic/Play");
			// After the skip and a reboot, Classic goes straight to the ranking window.
			Assert.True(Engine.RunUntil(() => Visible("RankingWindow"), 3f));
		}

		[Fact]
		public void ChallengeOpensOnceUnlockedOnItsOwnBoard()
		{
			StartClassic();
			Press("StandardGameHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
			Press("Challenge/Locked/Play");
			// The locked Challenge tile answers with a message dialog instead of opening.
			Assert.True(Engine.RunUntil(() => Visible("MessageDialog"), 2f));
			Press("MessageDialog/Button0");

			Open("Classic");
			MergeTwice();
			Press("StandardGameHUD/Back");
			// The points from MergeTwice unlock Challenge, and its tile then shows a highscore.
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("Challenge/Open/Highscore") != null, 5f));
			Open("Challenge");
			Assert.Equal(GameModes.Challenge, GUtility.Me.gameMode);
			Assert.Equal(-1, Object.FindObjectsOfType<TileBehaviour>().First(t => t.name == "Tile 2,3").CurrentValue);
			// Challenge uses a larger board of 6 by 7 = 42 tiles, with (2,3) holding -1.
			Assert.Equal(6 * 7, Object.FindObjectsOfType<TileBehaviour>().Length);
		}
	}
}
