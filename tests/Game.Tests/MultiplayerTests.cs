using Multiplayer;
using UnityEngine;
using UnityEngine.Hosting;
using Xunit;

namespace GameTests
{
	public class MultiplayerTests : TestGame
	{
		static void Press(string name)
		{
			var target = UIInput.FindActive(name);
			Assert.True(target != null, "nothing active named " + name);
			UIInput.Click(target);
			Engine.Run(0.5f);
		}

		static string Text(string path)
		{
			return UIInput.FindActive(path).GetComponent<Valtanix.UI.Label>().text;
		}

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

		[Fact]
		public void TutorialFromSettingsAgainstTheScriptedOpponent()
		{
			Engine.Boot("Init");
			Engine.Run(3f);
			// The settings offer the tutorial again once it was played.
			Core.Data.GetProperty("TutorialMultiplayer_Done", false, Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
			Press("TopHud/Settings");
			Engine.Run(1f);
			Press("TutorialMultiplayer");

			Assert.True(RunTutorialTo("YourOpponentIs", 20f));
			Assert.True(RunTutorialTo("WaitFor100", 30f));
			Engine.Run(2f);
			Assert.True(TutorialMultiplayer.IsTutorialMultiplayer);
			Assert.Equal("50", Text("Scores/Player/Score"));
			Assert.Equal("100", Text("Scores/Enemy/Score"));
		}

		[Fact]
		public void StakeMatchWithNoServerKeepsTheStake()
		{
			Engine.Boot("Init");
			Engine.Run(3f);
			int coins = Core.Store.GetCurrencyCount("coins");
			ZENVINIA.Betting.ShowStakeChooseWindow();
			Engine.Run(1f);
			Press("ChooseStakeWindow/Stake0");
			Engine.Run(15f);
			Assert.True(UIInput.FindActive("MessageDialog") != null);
			Assert.Equal(coins, Core.Store.GetCurrencyCount("coins"));
		}
	
		[Fact]
		public void BrawlOfTheWeekAndItsCountdownFromTheDate()
		{
			Engine.Boot("Init");
			Engine.Run(3f);
			Assert.Equal(GameModesHandler.GetBrawlNumber(ZENVINIA.MultiplayerState.weekMode), BrawlsDataHandler.mode);
			Assert.Matches(@"^(\d+d )?(\d+h )?(\d+m )?(\d+s)?$", Text("Brawls/UnlockedInfoBottomLabel/timeLeftText"));
			Assert.InRange(BrawlsDataHandler.TimeLeft, 1, 7 * 24 * 3600);
			Assert.True(BrawlsTimersHandler.timeToCloseServer == BrawlsTimersHandler.timeToNextBrawl - 300);
		}
	}
}
