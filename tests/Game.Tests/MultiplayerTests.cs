using Multiplayer;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace GameTests
{
	/// <summary>Multiplayer, brawls, mail and rankings with no server: the tutorial match, a stake match, the week's brawl, the Battery brawl, the mailbox and the rankings.</summary>
	public class MultiplayerTests : TestGame
	{
		/// <summary>Presses the tutorial's next button whenever it shows, until the step's message reads the key.</summary>
		static bool RunTutorialTo(string step, float seconds)
		{
			return Engine.RunUntil(() =>
			{
				var next = UIInput.FindActive("Panel/Next");
				if (next != null) UIInput.Click(next);
				return TutorialHUD.Instance.messageLabel.text == "TutorialMultiplayer" + step;
			}, seconds);
		}

		static void Tap(int x, int y)
		{
			WorldInput.Tap(WorldInput.FindActive("Tile " + x + "," + y));
			Engine.Run(0.5f);
		}

		/// <summary>Starts the game (with the player's experience given), skips the classic tutorial and comes back to the menu, where the other modes open.</summary>
		static void BootPastTheClassicTutorial(int experience = 0)
		{
			Engine.Boot("Init");
			Core.Data.GetProperty<int>("PlayerExperience").Value = experience;
			Engine.Run(3f);
			BoardTests.SkipTheTutorial();
		}

		/// <summary>Four 16s meet when the tile at (4,5) moves to (2,2): 64 points.</summary>
		static void MergeFour()
		{
			Merge(2, 3, 3, 2, 3, 1, 4, 5);
		}

		/// <summary>Six 16s meet when the tile at (4,5) moves to (2,2): a merge big enough for the match's speed lines.</summary>
		static void MergeSix()
		{
			Merge(2, 3, 3, 2, 3, 1, 1, 2, 2, 1, 4, 5);
		}

		static void Merge(params int[] cells)
		{
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			for (int i = 0; i < cells.Length; i += 2)
				BoardBehaviour.Me.SetTile(cells[i], cells[i + 1], 16);
			Tap(4, 5);
			Tap(2, 2);
			Engine.Run(2f);
		}

		/// <summary>The Multiplayer tile, open from level 3, and play in its ranking window.</summary>
		static void OpenMultiplayer()
		{
			Press("Multiplayer/Play");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow<RankingWindow>().IsVisible, 3f));
			Press("RankingWindow/Play");
		}

		/// <summary>Opens the tutorial (the first time from the Multiplayer tile, then from the settings) and plays it through; returns the power-ups each player threw.</summary>
		static int[] PlayTutorial(bool rewarded)
		{
			int[] thrown = new int[3];
			System.Action<RewardsConfig.RewardType, int> reward = (type, value) => thrown[2] += type == RewardsConfig.RewardType.MultiplayerCard ? 1 : 0;
			RewardPopup.OnRewardShow += reward;
			System.Action<int, System.Collections.Generic.Dictionary<string, int>> mine = (id, p) => thrown[0]++, theirs = (id, p) => thrown[1]++;
			MessagesHandler.OnPlayerPowerupUse += mine;
			MessagesHandler.OnEnemyPowerupUse += theirs;
			if (rewarded)
			{
				OpenMultiplayer();
			}
			else
			{
				Press("TopHud/Settings");
				Engine.Run(1f);
				Press("TutorialMultiplayer");
			}

			// The opponent's score comes in beside the player's; the player makes 100, then wins a timed round.
			Assert.True(RunTutorialTo("WaitFor100", 30f));
			Engine.Run(2f);
			Assert.Equal("50", Text("Scores/Player/Score"));
			Assert.Equal("100", Text("Scores/Enemy/Score"));
			MergeFour();
			Assert.True(RunTutorialTo("PlayerPlay", 20f));
			Assert.Equal("00:30", Text("Timer/TimeLeft"));
			MergeFour();
			Engine.Run(5f);
			Assert.NotEqual("00:30", Text("Timer/TimeLeft"));

			// The guided move joins seven cells.
			Assert.True(RunTutorialTo("ToGetPowersFaster", 40f));
			Engine.Run(6f);
			Tap(0, 4);
			Engine.Run(1f);
			Tap(3, 6);

			// The opponent's freeze, ones and bomb, then the last round: the player throws a freeze and wins.
			Assert.True(RunTutorialTo("WaitForWin60s", 80f));
			Press("Buttons/Freeze");
			for (int i = 0; i < 5; i++) MergeFour();
			Assert.True(RunTutorialTo("EndTutorial", 90f));
			if (rewarded)
			{
				for (int i = 0; i < 3; i++)
				{
					Assert.True(Engine.RunUntil(() => Core.UI.GetWindow<RewardPopup>().IsVisible, 5f));
					Press("RewardPopup/ClaimReward");
					Engine.Run(0.5f);
				}
			}
			Assert.True(Engine.RunUntil(() =>
			{
				var next = UIInput.FindActive("Panel/Next");
				if (next != null) UIInput.Click(next);
				return Core.States.Active.Key == "menu";
			}, 10f));
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("TopHud/Settings") != null, 5f));
			MessagesHandler.OnPlayerPowerupUse -= mine;
			MessagesHandler.OnEnemyPowerupUse -= theirs;
			RewardPopup.OnRewardShow -= reward;
			return thrown;
		}

		[Fact]
		public void TutorialFromTheTileThenFromSettingsAgainstTheScriptedOpponent()
		{
			BootPastTheClassicTutorial(600);
			int[] thrown = PlayTutorial(true);
			Assert.True(thrown[0] >= 1 && thrown[1] >= 3, thrown[0] + " " + thrown[1]);
			Assert.False(TutorialMultiplayer.IsTutorialMultiplayer);
			Assert.Equal(3, thrown[2]);
			Assert.NotEmpty(WildCards.WildCardsHandler.instance.GetModeWildCards(WildCards.eCardMode.Multiplayer));

			// Once played, the settings offer it again, and the cards are given once.
			Assert.Equal(0, PlayTutorial(false)[2]);
		}

		[Fact]
		public void StakeMatchAgainstTheBotWhenNoServerAnswers()
		{
			BootPastTheClassicTutorial(600);
			Core.Store.AddCurrency(600 - Core.Store.GetCurrencyCount("coins"));
			// Once the tutorial is done, the Multiplayer tile asks for a stake; a stake above the coins held opens the shop instead.
			TutorialMultiplayer.SetDoneTutorialMultiplayer(true);
			OpenMultiplayer();
			Engine.Run(1f);
			Assert.Equal("1000", Text("ChooseStakeWindow/Stake2/Label"));
			Press("ChooseStakeWindow/Stake2");
			Engine.Run(3f);
			Assert.False(Visible("DrawingOpponentWindow"));
			Assert.Equal("NotEnoughCoins", Text("MessageDialog/Title"));
			Press("MessageDialog/Button0");
			Assert.True(Engine.RunUntil(() => Visible("SoftShop"), 3f));
			Assert.Equal(600, Core.Store.GetCurrencyCount("coins"));
			Press("SoftShop/CloseShop");

			// The stake of 500 is taken; the bot is drawn and its score rises while the player wins.
			Assert.Equal("500", Text("ChooseStakeWindow/Stake1/Label"));
			Press("ChooseStakeWindow/Stake1");
			Assert.Equal(100, Core.Store.GetCurrencyCount("coins"));
			Assert.True(Engine.RunUntil(() => GameState.GameStateActive && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay, 10f));
			Engine.Run(20f);
			Assert.NotEqual("0", Text("Scores/Enemy/Score"));
			for (int i = 0; i < 4; i++) MergeFour();
			MergeSix();
			Assert.True(Engine.RunUntil(() => Visible("DrawingOpponentWindow"), 90f));
			Assert.Equal("Player", Text("DrawingOpponentWindow/resultLabel"));
			Assert.Equal(1100, Core.Store.GetCurrencyCount("coins"));

			// Closing the result goes back to the menu, where the tile counts the win.
			Press("DrawingOpponentWindow/Close");
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("Multiplayer/Open/Highscore") != null, 10f));
			Assert.Equal("1/0", Text("Multiplayer/Open/Highscore"));
			// The merges' speed lines and the game over's background are gone with their base.
			Assert.False(GameBackgroundsHandler.instance.canvas.activeSelf);
		}
	
		/// <summary>Six minutes before the week ends: the brawl closes after one, the week turns after six.</summary>
		const string WeekEnd = "2026-12-20T23:54:00Z";

		public override void Dispose()
		{
			System.Environment.SetEnvironmentVariable("ZENVINIA_DATE", null);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			base.Dispose();
		}

		[Fact]
		public void BrawlOfTheWeekFromItsTileTimesOut()
		{
			System.Environment.SetEnvironmentVariable("ZENVINIA_DATE", WeekEnd);
			BootPastTheClassicTutorial();
			var brawl = (GameModes)GameModesHandler.GetBrawlNumber(ZENVINIA.MultiplayerState.weekMode);
			Press("Brawls/Play");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("RankingWindow").IsVisible, 3f));
			Engine.Run(0.5f);
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => GameState.GameStateActive && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay, 10f));
			Assert.Equal(brawl, Singleton<GUtility>.Me.gameMode);

			// The countdown to the server's close, five minutes before the week's end.
			Engine.Run(3f);
			var countdown = GameObject.Find("BrawlTimer").GetComponent<BrawlsTimer>().timeLeftText;
			Assert.True(countdown.gameObject.activeInHierarchy);
			string shown = countdown.text;
			Assert.Matches(@"^\d+s$", shown);
			Engine.Run(10f);
			Assert.NotEqual(shown, countdown.text);
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow(AppModule.GameOverWindowName).IsVisible, 70f));
			Assert.Equal(brawl + "Name", Core.UI.GetWindow<GameOverWindow>().titleLabel.text);

			// With no server the rank panel says there is no connection.
			Engine.Run(2f);
			var window = Core.UI.GetWindow<GameOverWindow>();
			Assert.False(window.leaderboardsGO.activeSelf);
			Assert.True(window.noInternetConnectionGO.activeInHierarchy);
			Assert.Equal("checkInternet", window.noInternetConnectionGO.GetComponentInChildren<Valtanix.UI.Label>().text);
		}

		[Fact]
		public void MailboxListsTheBrawlMailAndStartsTheBrawl()
		{
			BootPastTheClassicTutorial();
			Assert.True(MailSystem.instance.CheckForMails());
			Press("TopHud/Mail");
			Engine.Run(1f);
			Assert.True(Core.UI.GetWindow(MailBoxWindow.windowKey).IsVisible);
			Assert.Single(Object.FindObjectsOfType<BrawlMail>());
			Assert.NotNull(UIInput.FindActive("DailyBonus(Clone)"));
			Assert.Empty(Object.FindObjectsOfType<MultiplayerReward>());
			// The mail system woke after the server time had started: no start logged an exception.
			Assert.Empty(Engine.Exceptions);
			Assert.Equal((GameModes)BrawlsDataHandler.mode + "Name", Text("BrawlMail(Clone)/Title"));
			Press("BrawlMail(Clone)/Play");
			Assert.True(Engine.RunUntil(() => GameState.GameStateActive, 5f));
			Assert.Equal((GameModes)BrawlsDataHandler.mode, Singleton<GUtility>.Me.gameMode);

			// A brawl played takes its mail away.
			Assert.False(BrawlsDataHandler.instance.IsMailAvailable());
		}

		/// <summary>An empty board but for a 1 at (4,5), moved to (0,0).</summary>
		static void MoveOne()
		{
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			BoardBehaviour.Me.SetTile(4, 5, 1);
			Tap(4, 5);
			Tap(0, 0);
			Engine.Run(2f);
		}

		[Fact]
		public void BatteryBrawlSpendsEnergyOnMovesGainsItOnMergesAndEndsEmpty()
		{
			// A week of the Battery brawl.
			System.Environment.SetEnvironmentVariable("ZENVINIA_DATE", "2027-01-05T12:00:00Z");
			BootPastTheClassicTutorial();
			Assert.Equal("Battery_issue", ZENVINIA.MultiplayerState.weekMode);
			Press("Brawls/Play");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("RankingWindow").IsVisible, 3f));
			Engine.Run(0.5f);
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => GameState.GameStateActive && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay, 10f));
			Engine.Run(3f);
			var battery = GameObject.Find("Battery").GetComponent<BatteryIssueScreen>().batteryValue;
			Assert.Equal("100%", battery.text);

			MoveOne();
			Assert.Equal("90%", battery.text);
			MergeFour();
			Assert.Equal("85%", battery.text);
			for (int i = 0; i < 9; i++) MoveOne();
			Assert.Equal("0%", battery.text);
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow(AppModule.GameOverWindowName).IsVisible, 10f));
		}

		[Fact]
		public void RankingWindowOfflineSaysThereIsNoConnection()
		{
			BootPastTheClassicTutorial(600);
			foreach (string tile in new[] { "Brawls", "Multiplayer" })
			{
				Press(tile + "/Play");
				Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("RankingWindow").IsVisible, 3f));
				Engine.Run(0.5f);
				Press("RankingWindow/Rankings");
				Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("MessageDialog").IsVisible, 3f));
				Assert.Equal("checkInternet", Text("MessageDialog/Text"));
				Press("MessageDialog/Button0");
				InputState.Key(KeyCode.Escape);
				Engine.Run(1f);
			}
		}

		[Fact]
		public void BrawlDataIsResetWhenTheWeekChanges()
		{
			// A player past the classic tutorial opens the game six minutes before the week of the last brawl (Brawl7) begins and stays in the menu.
			BootPastTheClassicTutorial();
			Engine.Quit();
			Engine.Shutdown();
			System.Environment.SetEnvironmentVariable("ZENVINIA_DATE", "2027-01-03T23:54:00Z");
			Engine.Boot("Init");
			Engine.Run(3f);
			int before = BrawlsDataHandler.mode;
			// The next week's brawl was played seven weeks ago.
			int next = GameModesHandler.GetBrawlNumber(new[] { "Mind_the_gap", "Without_one", "Board_presence", "Decorating_spree", "In_the_clouds", "Cells_go_boom", "Battery_issue" }[(ZENVINIA.MultiplayerState.week + 1) % 7]);
			Assert.Equal((int)GameModes.Brawl7, next);
			Singleton<GUtility>.Me.PProgress.Modes[next].BestScore = 500;
			Engine.Run(370f);
			Assert.Equal(next, BrawlsDataHandler.mode);
			Assert.NotEqual(before, next);
			Assert.Equal(0, Singleton<GUtility>.Me.PProgress.Modes[next].BestScore);
			Assert.InRange(BrawlsDataHandler.TimeLeft, 6 * 24 * 3600, 7 * 24 * 3600);
			// The brawl's tile, closed while the week turned, opens on the new brawl.
			Assert.Matches(@"^6d 23h", Text("Brawls/Open/InfoBar/Info/timeLeftText"));
		}

		[Fact]
		public void BrawlOfTheWeekAndItsCountdownFromTheDate()
		{
			BootPastTheClassicTutorial();
			Assert.Equal(GameModesHandler.GetBrawlNumber(ZENVINIA.MultiplayerState.weekMode), BrawlsDataHandler.mode);
			var tile = System.Array.Find(Object.FindObjectsOfType<LevelElement>(), l => l.name == "Brawls");
			Assert.Matches(@"^(\d+d )?(\d+h )?(\d+m )?(\d+s)?$", tile.GetComponentInChildren<BrawlsTimer>().timeLeftText.text);
			Assert.InRange(BrawlsDataHandler.TimeLeft, 1, 7 * 24 * 3600);
			Assert.True(BrawlsTimersHandler.timeToCloseServer == BrawlsTimersHandler.timeToNextBrawl - 300);

			// Back to the game with no connection, the brawl is closed; it opens again once the connection is back.
			int brawl = BrawlsDataHandler.mode;
			Application.internetReachability = NetworkReachability.NotReachable;
			Engine.Pause(true);
			Engine.Pause(false);
			Engine.Run(70f);
			Assert.Equal(-1, BrawlsDataHandler.mode);
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Engine.Run(6f);
			Assert.Equal(brawl, BrawlsDataHandler.mode);

			// The tile's info button tells the brawl's rules.
			Press("Brawls/Open/InfoButton");
			Assert.True(Engine.RunUntil(() => Visible(AppModule.PopupWindowName), 2f));
			Assert.Equal(GameModesHandler.GetBrawlTitleKey((GameModes)BrawlsDataHandler.mode), Text("PopupWindow/popupContent/Title"));
		}
	}
}
