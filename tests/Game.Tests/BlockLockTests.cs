/*
 * Drives the Block Lock mode through a headless engine and checks what a player would see. Each
 * test writes the saves with Save, boots with StartBlockLock, acts through Press, DragPiece,
 * WorldInput.Tap and Engine.Run, then asserts on the game singleton, the saved progress, the UI
 * windows and the coin balance. Save must come before StartBlockLock, since the game reads the
 * saves when it starts. Cells are named by two-digit "RC" strings, row then column, 0 to 5. The
 * assertions show a tile of colour index i carrying the number 2 to the power i, so 0 is "1" and 3
 * is "8".
 */
using System.Collections.Generic;
using System.Linq;
using ElriLio2;
using ElriLio2.IxlaVel.Gaming.Engine;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace GameTests
{
	public class BlockLockTests : TestGame
	{
		/// <summary>
		/// Read afresh on each use, because a new boot after Engine.Quit makes a new instance; it
		/// is null until StartBlockLock has waited for it.
		/// </summary>
		static GamePlayScriptElriLio2 Game { get { return GamePlayScriptElriLio2.Instance; } }

		/// <summary>
		/// The live progress, so the asserts see what the game itself saved, not what Save wrote.
		/// </summary>
		static PlayerPrefrence Progress { get { return GUtilityForElriLio2.Me.PProgress; } }

		/// <summary>An empty board (-1 in every cell) with the given colour indexes at "RC" cells.</summary>
		static List<List<int>> Board(params (string cell, int color)[] tiles)
		{
			// Select makes a separate list for each row, so setting one cell does not change the
			// same column in other rows.
			var board = Enumerable.Range(0, 6).Select(i => Enumerable.Repeat(-1, 6).ToList()).ToList();
			// Each digit minus '0' is an index, so ("42", 1) sets board[4][2] = 1; a digit above 5
			// throws.
			foreach (var t in tiles) board[t.cell[0] - '0'][t.cell[1] - '0'] = t.color;
			return board;
		}

		/// <summary>A piece of one cell of this colour index.</summary>
		static OptionProperties Single(int color)
		{
			var piece = new OptionProperties { NumberOfCells = 1 };
			for (int i = 0; i < 6; i++)
			{
				// Only slot 0 holds a cell; the five other slots get -1 and the (-1, -1, -1)
				// position, the same empty markers Ring uses.
				piece.ColorIndexesAtPosition.Add(i == 0 ? color : -1);
				piece.ColorObjectsPositions.Add(i == 0 ? Vector3.zero : new Vector3(-1, -1, -1));
			}
			return piece;
		}

		/// <summary>A piece of cells on ring slots (left, upper left, ... clockwise), -1 for none.</summary>
		static OptionProperties Ring(params int[] colors)
		{
			// Counts only the non-negative entries, so Ring(1, -1, 2, -1, -1, -1) has 2 cells.
			// colors needs at least six entries, or the loop throws.
			var piece = new OptionProperties { NumberOfCells = colors.Count(c => c >= 0) };
			for (int i = 0; i < 6; i++)
			{
				piece.ColorIndexesAtPosition.Add(colors[i]);
				piece.ColorObjectsPositions.Add(colors[i] >= 0 ? OptionScript.Positions[i] : new Vector3(-1, -1, -1));
			}
			return piece;
		}

		/// <summary>Writes the saves before the game starts: the classic tutorial done; Block Lock's hex tutorial done unless asked, and its board and pieces.</summary>
		static void Save(List<List<int>> board = null, OptionProperties[] pieces = null, bool tutorial = false, int score = 0, bool help = false)
		{
			// help false marks the power-up help as already shown, so only the test that passes
			// true sees it.
			var progress = new PlayerPrefrence { IsTutorial = tutorial, IsPowerHelpPopUpCalled = !help, SavedClassicScore = score };
			// A null board or null pieces leave the defaults, and the game deals a new board or
			// new pieces.
			if (board != null) progress.SavedBoardClassic = board;
			if (pieces != null) progress.OptionsForClassic = pieces.ToList();
			GameEngine.SavePlayerData("Config", GameEngine.Serialize(typeof(PlayerPrefrence), progress, SerializationType.XML));
			GameEngine.SavePlayerData("Settings", GameEngine.Serialize(typeof(PlayerPrefrence), new PlayerPrefrence { IsTutorial = false }, SerializationType.XML));
		}

		/// <summary>Boots to the menu with the coins given, and opens Block Lock from its tile.</summary>
		void StartBlockLock(int coins = 0)
		{
			Engine.Boot("Init");
			// The returned flag is false when the limit runs out first, so a boot that never
			// reaches the menu fails here.
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("BlockLock/Play") != null, 20));
			// Coins are added only after the menu is up, and only when more than zero is asked.
			if (coins > 0) Core.Store.AddCurrency(coins);
			Press("BlockLock/Play");
			Engine.Run(1f);
			Press("Play");
			// Waits until all three slots hold a piece, then runs two more seconds before the test
			// acts.
			Assert.True(Engine.RunUntil(() => Game != null && Game.GeneratedOptions.All(o => o != null), 20));
			Engine.Run(2f);
		}

		static GamePlayCell Cell(string rc)
		{
			return Game.GeneratedCells[rc[0] - '0'][rc[1] - '0'];
		}

		static string Value(string rc)
		{
			var tile = Cell(rc).LinkedObject;
			// Null when the cell has no tile; otherwise the tile's number, read from its
			// exSpriteFont child.
			return tile != null ? tile.GetComponentInChildren<exSpriteFont>().text : null;
		}

		/// <summary>Drags the piece in slot 0..2 so that its first cell comes to rest on the cell "RC", as a finger would.</summary>
		static void DragPiece(int slot, string rc)
		{
			var piece = Game.GeneratedOptions[slot];
			// The drop point is the piece's "At_RC" child, so the piece's first cell lands on that
			// cell.
			WorldInput.Drag(piece, WorldInput.FindActive(piece.name + "/At_" + rc));
			Engine.Run(2f);
		}

		[Fact]
		public void StartingBlockLockFromTheMenuMakesANewBoardWithThreePieces()
		{
			Save();
			StartBlockLock();
			int tiles = Game.GeneratedCells.Sum(r => r.Count(c => c.LinkedObject != null));
			// A new board starts with between 1 and 10 tiles.
			Assert.InRange(tiles, 1, 10);
			Assert.Equal(36, Game.GeneratedCells.Sum(r => r.Count));
			// Corners 50 and 05 are disabled, the same two cells FullBoard leaves at -1.
			Assert.True(Cell("50").IsDisabled && Cell("05").IsDisabled);
			Assert.NotNull(WorldInput.FindActive("Cell_23"));
			Assert.True(Core.UI.GetWindow("StandardGameHUD").IsVisible);
			Assert.False(GUtilityForElriLio2.Me.BlockingTint.activeSelf);
		}

		[Fact]
		public void StartingBlockLockRestoresTheSavedBoardPiecesAndScore()
		{
			Save(Board(("11", 3), ("42", 1)), new[] { Single(2), Single(0), Ring(1, -1, 2, -1, -1, -1) }, score: 40);
			StartBlockLock();
			Assert.Equal("8", Value("11"));
			Assert.Equal("2", Value("42"));
			Assert.Equal(40, Game.CurrentScore);
			// Single, Single and the two-cell Ring give 1, 1 and 2.
			Assert.Equal(new[] { 1, 1, 2 }, Game.GeneratedOptions.Select(o => o.GetComponent<OptionScript>().NumberOfCellsIncluded));
		}

		[Fact]
		public void APieceDroppedOnFreeCellsIsPlacedAndANewOneOfferedButOnATileItGoesBack()
		{
			Save(Board(("11", 3)), new[] { Single(2), Single(0), Single(1) });
			StartBlockLock();
			var first = Game.GeneratedOptions[0];

			// Cell 11 already holds a tile, so the piece returns to slot 0 and stays the same
			// object.
			DragPiece(0, "11");
			Assert.Equal("8", Value("11"));
			Assert.Same(first, Game.GeneratedOptions[0]);
			Assert.Equal(first.transform.position, DragAndMatchScript.Instance.ClassicOptionPositions[0]);

			DragPiece(0, "33");
			Assert.Equal("4", Value("33"));
			Assert.True(first == null);
			Assert.True(Game.GeneratedOptions.All(o => o != null));
			// Once the last piece is placed, three new pieces, each with at least one cell, are
			// saved.
			Assert.Equal(3, Progress.OptionsForClassic.Count(o => o.ColorIndexesAtPosition.Any(c => c >= 0)));

			// The middle piece, then the right one: the others move up, each stands on its own slot.
			foreach (var (slot, rc) in new[] { (1, "22"), (2, "44") })
			{
				var placed = Game.GeneratedOptions[slot];
				DragPiece(slot, rc);
				Assert.True(placed == null);
				Assert.NotNull(Value(rc));
				// After each drop, the remaining pieces stand on the slot positions in order.
				Assert.Equal(DragAndMatchScript.Instance.ClassicOptionPositions, Game.GeneratedOptions.Select(o => o.transform.position));
			}
		}

		[Fact]
		public void TappingAPieceOfSeveralCellsTurnsItClockwise()
		{
			Save(Board(("11", 3)), new[] { Ring(1, -1, 2, -1, -1, -1), Single(0), Single(1) });
			StartBlockLock();
			var piece = Game.GeneratedOptions[0].GetComponent<OptionScript>();
			var left = piece.ObjectsAtPositions[0];

			WorldInput.Tap(piece.gameObject);
			Engine.Run(0.5f);
			// One tap moves the left cell object into slot 1, one step clockwise, and gives it the
			// name of its new slot.
			Assert.Same(left, piece.ObjectsAtPositions[1]);
			Assert.Equal("UpperLeft", left.name);
		}

		[Fact]
		public void ThreeEqualTilesMergeIntoTheDroppedOneAndScoreItsValueThenTheCascadeGoesOn()
		{
			Save(Board(("22", 0), ("23", 0), ("14", 2), ("34", 2)), new[] { Single(0), Single(3), Single(3) });
			StartBlockLock();

			DragPiece(0, "24");
			Engine.Run(3f);
			Assert.Null(Value("22"));
			Assert.Null(Value("23"));
			// 1 + 1 + 1 make 4 on the dropped cell (4 points), which meets the two 4s: 16 (16 points).
			Assert.Equal(20, Game.CurrentScore);
			// The dropped 1 merges with the two 1s into a 4, and that 4 merges with the 4s at 14
			// and 34, so only the 16 is left.
			Assert.Equal(1, Game.GeneratedCells.Sum(r => r.Count(c => c.LinkedObject != null)));
			Assert.Contains(Game.GeneratedCells.SelectMany(r => r), c => c.LinkedObject != null && Value(c.RowNumber + "" + c.ColumnNumber) == "16");
		}

		[Fact]
		public void ATileOf256IsABonusThatScoresAndLeavesTheBoard()
		{
			Save(Board(("22", 6), ("23", 6), ("00", 0)), new[] { Single(6), Single(3), Single(3) });
			StartBlockLock();

			DragPiece(0, "24");
			Engine.Run(4f);
			Assert.Equal(256 + 744, Game.CurrentScore);
			Assert.Null(Value("24"));
			// The best score follows the score of 1000 reached in this game.
			Assert.Equal(1000, Progress.BestScoreClassic);
		}

		/// <summary>A full board where no three equal tiles touch: rows of 1 2 4 8 16 32 shifted by two per row.</summary>
		static List<List<int>> FullBoard()
		{
			// Each row is the row above shifted by two colour indexes: row 0 is 0 to 5, and row 1
			// is 2 3 4 5 0 1.
			var board = Enumerable.Range(0, 6).Select(i => Enumerable.Range(0, 6).Select(j => (j + 2 * i) % 6).ToList()).ToList();
			board[5][0] = -1;
			board[0][5] = -1;
			return board;
		}

		[Fact]
		public void WhenNoPieceFitsTheGameIsOverAndTheGameOverWindowShowsTheScore()
		{
			Save(FullBoard(), new[] { Single(7), Single(7), Single(7) }, score: 600);
			StartBlockLock();
			// The board-full offer may come first: the player ends the game there.
			Engine.RunUntil(() => UIInput.FindActive("EndGame") != null || Core.UI.GetWindow(AppModule.GameOverWindowName).IsVisible, 10);
			if (UIInput.FindActive("EndGame") != null) Press("EndGame");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow(AppModule.GameOverWindowName).IsVisible, 10));
			Assert.Equal(2, Game.EarnedCoins);
			// Once the game is over, the saved board is empty, so the next start deals a new one.
			Assert.Empty(Progress.SavedBoardClassic);
		}

		static int Tiles { get { return Game.GeneratedCells.Sum(r => r.Count(c => c.LinkedObject != null)); } }

		/// <summary>Presses a power-up of the game HUD and pays for it in coins.</summary>
		static void PowerUp(string name)
		{
			Press("StandardGameHUD/" + name);
			Engine.Run(0.5f);
			Press("ForCoins");
			Engine.Run(2f);
		}

		[Fact]
		public void ThePowerUpsArePaidInCoinsAtDoublingPrices()
		{
			Save(Board(("11", 3), ("20", 0), ("21", 1), ("40", 2), ("42", 0), ("44", 1), ("03", 5)), new[] { Single(2), Single(0), Single(1) });
			StartBlockLock(1000);

			PowerUp("RemoveTiles");
			// Of seven tiles, RemoveTiles leaves 2. It costs 50 (1000 to 950), and its next price
			// doubles to 100.
			Assert.Equal(2, Tiles);
			Assert.Equal(950, Core.Store.GetCurrencyCount());
			Assert.Equal(100, Game.CurrentFiveTileCost);

			DragPiece(0, "33");
			Assert.Equal(3, Tiles);
			// Undo takes back the tile just placed at 33 for another 50 (950 to 900).
			PowerUp("Undo");
			Assert.Equal(2, Tiles);
			Assert.Null(Value("33"));
			Assert.Equal(900, Core.Store.GetCurrencyCount());

			PowerUp("BlockLockPowerUps/SwitchTiles");
			// A tap on a piece, off the board, moves nothing, before a tile is picked and after.
			WorldInput.Tap(Game.GeneratedOptions[1]);
			// Taps on pieces are ignored, so only the tiles at 11 and 32 are swapped. The tile
			// moves from 11 to 32, and 11 ends empty.
			WorldInput.Tap(WorldInput.FindActive("Cell_11"));
			WorldInput.Tap(Game.GeneratedOptions[1]);
			WorldInput.Tap(WorldInput.FindActive("Cell_32"));
			Engine.Run(1f);
			Assert.Null(Value("11"));
			Assert.Equal("8", Value("32"));
			Assert.Equal(650, Core.Store.GetCurrencyCount());
			Assert.Empty(Engine.Exceptions);

			// Closes the popup left open by pressing its background.
			Press("PopupWindow/background/Background");
			Engine.Run(1f);
			var before = Game.GeneratedOptions.ToArray();
			PowerUp("BlockLockPowerUps/RerollOptions");
			Assert.True(Game.GeneratedOptions.All(o => o != null && !before.Contains(o)));
			Assert.Equal(600, Core.Store.GetCurrencyCount());
			// The reroll cost 50 (650 to 600), and its next price doubles to 100.
			Assert.Equal(100, Game.CurrentNewSetsCost);
		}

		[Fact]
		public void WithoutCoinsAPowerUpIsRefused()
		{
			Save(Board(("11", 3), ("20", 0), ("21", 1), ("40", 2), ("42", 0), ("44", 1)), new[] { Single(2), Single(0), Single(1) });
			StartBlockLock();
			Press("StandardGameHUD/RemoveTiles");
			Engine.Run(1f);
			// With no coins, the power-up opens the NotEnoughCoins popup instead of acting.
			Assert.Equal("NotEnoughCoins", UIInput.FindActive("PopupWindow/popupContent/Title").GetComponent<Valtanix.UI.Label>().LocaleKey);
			// The popup's one button leads to the shop, shown over the game with its currency bar; back returns to the board.
			Press("Buttons/Button(Clone)");
			Engine.Run(1f);
			Assert.True(Core.UI.GetWindow("SoftShop").IsVisible);
			Assert.True(Core.UI.GetWindow<ExtendedCurrencyHUD>().IsVisible);
			Press("BackHUD/Back");
			Engine.Run(2f);
			Assert.False(Core.UI.GetWindow("SoftShop").IsVisible);
			// Nothing was bought, so the board keeps its 6 tiles and the price stays 50.
			Assert.Equal(6, Tiles);
			Assert.Equal(50, Game.CurrentFiveTileCost);
		}

		[Fact]
		public void ThePowerUpHelpShowsOnceWhenTheBoardIsNearlyFull()
		{
			var board = FullBoard();
			// Empties seven cells of a full board, so the board is nearly full but not full.
			foreach (var rc in new[] { "22", "23", "33", "14", "41", "02", "30" }) board[rc[0] - '0'][rc[1] - '0'] = -1;
			Save(board, new[] { Single(7), Single(7), Single(7) }, help: true);
			StartBlockLock();
			Assert.Equal("tryPowers", UIInput.FindActive("PopupWindow/popupContent/Title").GetComponent<Valtanix.UI.Label>().LocaleKey);
			Assert.True(Core.UI.GetWindow(AppModule.OverModalsHUDName).IsVisible);
			Press("Buttons/Button(Clone)");
			Engine.Run(1f);
			Assert.False(Core.UI.GetWindow(AppModule.OverModalsHUDName).IsVisible);

			// After a new start, the saved board comes back with 22 still empty, and no help popup
			// appears: the help shows only once.
			Engine.Quit();
			StartBlockLock();
			Assert.Null(Value("22"));
			Assert.False(Core.UI.GetWindow(AppModule.PopupWindowName).IsVisible);
		}

		[Fact]
		public void RestartingAfterTheQuestionStartsANewBoardAndScore()
		{
			Save(Board(("11", 3)), new[] { Single(2), Single(0), Single(1) }, score: 90);
			StartBlockLock();
			Press("StandardGameHUD/Restart");
			Engine.Run(0.5f);
			// Button1 confirms the restart question.
			Press("MessageDialog/Button1");
			Engine.Run(2f);
			Assert.Equal(0, Game.CurrentScore);
			Assert.InRange(Tiles, 1, 10);
			Assert.True(Game.GeneratedOptions.All(o => o != null));
		}

		[Fact]
		public void TheMenuPointsAtTheCardStoreOnceAPlayerOfLevelFiveHasAChest()
		{
			Save();
			Engine.Boot("Init");
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("BlockLock/Play") != null, 20));
			Assert.False(Core.UI.GetWindow<TutorialUIWindow>().IsVisible);
			// Experience, an unlocked Challenge mode in the cloud save, and one chest meet the
			// conditions the test name gives.
			Core.Data.GetProperty<int>("PlayerExperience").Value = 1500;
			Core.Data.GetProperty<bool>("ModeUnlocked_Challenge", Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
			Core.Store.AddConsumableItems("chest_00", 1);

			// The hint comes when the main menu shows again.
			Press("BlockLock/Play");
			Engine.Run(1f);
			// Escape leaves Block Lock, and the main menu shows again.
			InputState.Key(KeyCode.Escape);
			Engine.Run(2f);
			Assert.True(Core.UI.GetWindow<TutorialUIWindow>().IsVisible);
			Assert.True(TutorialHUD.Instance.IsVisible);
			Assert.True(TutorialUIWindow.IsDoneTutorialUIStep(TutorialUIWindow.eSteps.OpenStoreCards));

			// The button in the hint opens the card store, where the hint points at the pack; opening it ends the hint.
			Press("TutorialUIWindow/Cards(Clone)");
			Engine.Run(2f);
			Assert.True(Core.UI.GetWindow<CardsStoreModal>().IsVisible);
			Assert.Equal("TutorialUIOpenPack", TutorialHUD.Instance.messageLabel.LocaleKey);
			Press("TutorialUIWindow/Buy(Clone)");
			Engine.Run(2f);
			Assert.True(Core.UI.GetWindow<OpenChestWindow>().IsVisible);
			Assert.False(Core.UI.GetWindow<TutorialUIWindow>().IsVisible);
		}

		[Fact]
		public void LeavingKeepsTheBoardAndPiecesForTheNextStartAlsoAfterARestart()
		{
			Save(Board(("11", 3)), new[] { Single(2), Single(0), Single(1) });
			StartBlockLock();
			DragPiece(0, "33");
			// Each piece is reduced to the sum of its cells' colour indexes, to compare the pieces
			// after a new start.
			var pieces = Game.GeneratedOptions.Select(o => o.GetComponentsInChildren<OptionCell>().Select(c => c.ColorIndex).Sum()).ToList();

			Press("Back");
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("BlockLock/Play") != null, 10));
			// The saved board holds colour indexes: 3 at 11 from the save, and 2 at 33 from the
			// dropped Single(2).
			Assert.Equal(3, Progress.SavedBoardClassic[1][1]);
			Assert.Equal(2, Progress.SavedBoardClassic[3][3]);

			Engine.Quit();
			StartBlockLock();
			Assert.Equal("8", Value("11"));
			Assert.Equal("4", Value("33"));
			Assert.Equal(pieces, Game.GeneratedOptions.Select(o => o.GetComponentsInChildren<OptionCell>().Select(c => c.ColorIndex).Sum()));
		}

		[Fact]
		public void TheHexTutorialRunsOnTheFirstGameToItsEnd()
		{
			Save(tutorial: true);
			StartBlockLock();
			// The tutorial deals its own pieces, named 1_Option and 2_Option, in place of random
			// ones.
			Assert.Equal(new[] { "1_Option", "2_Option" }, Game.GeneratedOptions.Take(2).Select(o => o.name));
			Assert.True(Core.UI.GetWindow(AppModule.PopupWindowName).IsVisible);
			// The first message closes itself within 11 seconds and moves the tutorial state on.
			Engine.Run(11f);
			Assert.Equal(TutorialStates.MessageSecondDone, Game.CurrentState);
			// The second message, left alone, closes itself too.
			Assert.True(Core.UI.GetWindow(AppModule.PopupWindowName).IsVisible);
			Engine.Run(11f);
			Assert.False(Core.UI.GetWindow(AppModule.PopupWindowName).IsVisible);

			// The single 1 joins the two 1s on the board: a 4.
			DragPiece(0, "23");
			Engine.Run(2f);
			Assert.Equal("4", Value("23"));
			Assert.Equal(TutorialStates.PlacedOne, Game.CurrentState);

			// A tap on the second piece turns it, which the tutorial waits for before the drop.
			WorldInput.Tap(GameObject.Find("2_Option"));
			Engine.Run(1f);
			Assert.Equal(TutorialStates.RotatedSecondOption, Game.CurrentState);
			DragPiece(1, "02");
			Assert.Equal(TutorialStates.TutorialFinished, Game.CurrentState);
			// The saved tutorial flag clears within 15 after the tutorial finishes.
			Assert.True(Engine.RunUntil(() => !Progress.IsTutorial, 15));
			Engine.Run(2f);
			Assert.True(Core.UI.GetWindow("StandardGameHUD").IsVisible);
		}
	}
}
