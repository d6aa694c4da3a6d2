/*
 * Exercises the main menu and its settings: sound, language, social login rewards, purchases,
 * privacy consent, the rate-me prompt, the back key, videos and an achievement. Each instance
 * subscribes to Engine.Logged in its constructor and unsubscribes in Dispose. That collects logged
 * lines so tests can assert on messages the stubs write. Persistence is checked with Engine.Quit
 * and a fresh boot. Remote settings are supplied by writing JSON files into DataDir before the
 * boot that reads them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.Hosting;
using Valtanix.Audio;
using Valtanix.Data.Preferences;
using Valtanix.UI;
using Xunit;

namespace GameTests
{
	public class MenuTests : TestGame
	{
		/// <summary>
		/// One list per test instance, filled in logging order. Tests take the last matching entry
		/// when a message can appear more than once.
		/// </summary>
		readonly List<string> log = new List<string>();

		public MenuTests()
		{
			Engine.Logged += Log;
		}

		public override void Dispose()
		{
			// Unsubscribes before the base disposal so this instance's handler stops receiving
			// messages.
			Engine.Logged -= Log;
			base.Dispose();
		}

		void Log(LogType type, string text)
		{
			log.Add(text);
		}

		/// <summary>Starts the game and waits for the menu and its HUDs.</summary>
		static void BootToMenu()
		{
			Engine.Boot("Init");
			// Waits up to 20 s for the top HUD to be visible and the Settings button to be found,
			// then gives the menu another second.
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow<TopHud>() != null && Core.UI.GetWindow<TopHud>().IsVisible && UIInput.FindActive("Settings") != null, 20f));
			Engine.Run(1f);
		}

		/// <summary>A player who has played the classic tutorial, starting the game again.</summary>
		static void BootAfterTutorial()
		{
			BootToMenu();
			// Marks the tutorial finished both in the cloud-backed property and in the saved
			// progress before rebooting, so the menu comes up as for a returning player.
			Core.Data.GetProperty<bool>("tutorial_is_finished", Persistence.Cloud).Value = true;
			Singleton<GUtility>.Me.PProgress.IsTutorial = false;
			Singleton<GUtility>.Me.SavePProgres(true, false);
			Engine.Quit();
			BootToMenu();
		}

		static void OpenSettings()
		{
			Press("Settings", 1f);
			Assert.True(Core.UI.GetWindow<SettingsWindow>().IsVisible);
		}

		static bool Visible<T>() where T : class, IWindow
		{
			var window = Core.UI.GetWindow<T>();
			return window != null && window.IsVisible;
		}

		/// <summary>The test plugins' settings as the phone would download them: the shipped ones with a parameter and the Facebook login's answer changed.</summary>
		void GivePluginSettings(string parameter, string value, string loginResult = "Success")
		{
			// Reads the shipped testPlugins.json from the output's Resources folder, overrides one
			// config parameter and the login answer, and writes the copy into DataDir. For
			// example, ("GAME_REWARD_FACEBOOK", "150") makes the settings show "+150".
			var settings = JsonNode.Parse(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "testPlugins.json")));
			settings["config"]["parameters"][parameter] = value;
			settings["social"]["facebook"]["loginResult"] = loginResult;
			Directory.CreateDirectory(DataDir);
			File.WriteAllText(Path.Combine(DataDir, "testPlugins.json"), settings.ToJsonString());
		}

		[Fact]
		public void SoundTurnedOffAndOnInTheSettingsIsKeptAfterARestart()
		{
			BootToMenu();
			OpenSettings();
			Press("Sound");
			Assert.True(Core.Audio.IsMuted(AudioType.Sfx));

			Engine.Quit();
			BootToMenu();
			OpenSettings();
			var settings = Core.UI.GetWindow<SettingsWindow>();
			// After the reboot, the toggle icons must reflect the saved muted state.
			Assert.True(settings.soundOff.activeSelf);
			Assert.False(settings.soundOn.activeSelf);
			Press("Sound");
			Assert.False(Core.Audio.IsMuted(AudioType.Sfx));

			Engine.Quit();
			BootToMenu();
			// After turning sound back on and a third boot, neither effects nor music are muted.
			Assert.False(Core.Audio.IsMuted(AudioType.Sfx));
			Assert.False(Core.Audio.IsMuted(AudioType.Music));
		}

		[Fact]
		public void AChosenLanguageIsKeptAndItsLabelsAreTold()
		{
			BootToMenu();
			OpenSettings();
			Press("Language", 1f);
			Assert.True(Visible<LanguageSelectionWindow>());
			Assert.True(UIInput.FindActive("English/Tick") != null);
			var told = new List<string>();
			// Subscribes only after English is confirmed as ticked, so only the change to Spanish
			// is recorded.
			Core.Locale.LanguageChanged += told.Add;
			Press("Spanish");
			Assert.False(Visible<LanguageSelectionWindow>());
			Assert.Equal("Spanish", Core.Locale.ActiveLanguage.Name);
			Assert.Equal(new[] { "Spanish" }, told);

			Engine.Quit();
			BootToMenu();
			Assert.Equal("Spanish", Core.Locale.ActiveLanguage.Name);
			OpenSettings();
			Press("Language", 1f);
			Assert.NotNull(UIInput.FindActive("Spanish/Tick"));
			Assert.Null(UIInput.FindActive("English/Tick"));
		}

		[Fact]
		public void AFacebookLoginPaysTheRewardOnce()
		{
			GivePluginSettings("GAME_REWARD_FACEBOOK", "150");
			BootToMenu();
			OpenSettings();
			Assert.Equal("+150", Core.UI.GetWindow<SettingsWindow>().FBBribeText.text);
			int coins = Core.Store.GetCurrencyCount();

			Press("Facebook");
			Assert.Equal(coins + 150, Core.Store.GetCurrencyCount());
			// A successful login pays 150 coins and hides the reward badge; the later presses pay
			// nothing more.
			Assert.False(Core.UI.GetWindow<SettingsWindow>().FBBribe.activeSelf);
			Press("Facebook");
			Press("Facebook");
			Assert.Equal(coins + 150, Core.Store.GetCurrencyCount());
		}

		[Fact]
		public void AFailedFacebookLoginPaysNothing()
		{
			GivePluginSettings("GAME_REWARD_FACEBOOK", "150", "Fail");
			BootToMenu();
			OpenSettings();
			int coins = Core.Store.GetCurrencyCount();

			Press("Facebook");
			Assert.Equal(coins, Core.Store.GetCurrencyCount());
			// With a failed login no coins are paid and the reward badge stays.
			Assert.True(Core.UI.GetWindow<SettingsWindow>().FBBribe.activeSelf);
		}

		[Fact]
		public void TheNoAdsPurchaseStaysUnpaid()
		{
			BootToMenu();
			OpenSettings();
			Press("NoAds");
			Engine.Run(2f);
			// The no-ads purchase does not complete, and the settings keep the button undimmed.
			Assert.False(Core.Store.IsItemPurchased(AppModule.NoAdsName));
			Assert.False(Core.UI.GetWindow<SettingsWindow>().noAdsDimmer.activeSelf);
		}

		[Fact]
		public void ThePrivacyWindowsConsentDialogRecordsTheAnswer()
		{
			BootToMenu();
			OpenSettings();
			Press("About", 1f);
			Assert.True(Visible<PrivacyPolicyWindow>());

			Press("DataManagement");
			// Button0 withdraws consent and Button1 gives it; each answer is checked through the
			// logged line.
			Press("Button0");
			Assert.Contains("PM: advertising consent withdrawn", log);
			Press("DataManagement");
			Press("Button1");
			Assert.Equal("PM: advertising consent given", log.Last(l => l.StartsWith("PM: advertising consent")));
		}

		[Fact]
		public void TheRateMePromptShowsAfterTheConfiguredNumberOfNewBestScores()
		{
			Directory.CreateDirectory(DataDir);
			// Enables the prompt with a ratio of 2, so it should appear on the second new best
			// score.
			File.WriteAllText(Path.Combine(DataDir, "remote_parameters.json"), "{ \"GAME_RATE_ME_ENABLE\": \"true\", \"GAME_RATE_ME_HIGHSCORE_RATIO\": \"2\" }");
			// The daily bonus comes first among the menu's offers.
			GivePluginSettings("Game_DailyBonus_Enabled", "FALSE");
			BootAfterTutorial();
			// Two classic games, each ending on a new best score (the same score counts again).
			for (int game = 1; game <= 2; game++)
			{
				BoardTests.Open("Classic");
				BoardTests.MergeTwice();
				BoardTests.FillTheBoard();
				Press("GameOverPopUp/content/EndGame");
				Assert.True(Engine.RunUntil(() => Visible<GameOverWindow>(), 10f));
				Engine.Run(3f);
				Press("GameOverWindow/Menu");
				Assert.True(Engine.RunUntil(() => Visible<MainMenuWindow>(), 5f));
				Engine.Run(1f);
				// The prompt shows only after the second game.
				Assert.Equal(game == 2, Visible<RateMePopup>());
			}
			Press("No");
			Assert.False(Visible<RateMePopup>());
			Assert.Equal(-1, PlayerPrefs.GetInt("RateMeHighscoresCounter"));
		}

		[Fact]
		public void TheBackKeyClosesTheTopWindowThenAsksBeforeLeavingTheMenu()
		{
			BootToMenu();
			OpenSettings();
			Press("About", 1f);
			Press("DataManagement");
			// The first Escape closes the data-management dialog, leaving the privacy window open.
			InputState.Key(KeyCode.Escape);
			Engine.Run(1f);
			Assert.False(Visible<Valtanix.UI.DefinedWindows.MessageDialog>());
			Assert.True(Visible<PrivacyPolicyWindow>());
			InputState.Key(KeyCode.Escape);
			Engine.Run(1f);
			Assert.False(Visible<PrivacyPolicyWindow>());
			Assert.True(Visible<SettingsWindow>());
			InputState.Key(KeyCode.Escape);
			Engine.Run(1f);
			Assert.False(Visible<SettingsWindow>());
			Assert.True(Visible<MainMenuWindow>());

			// Past the first 5 s, one press in the menu only shows the exit toast; a second one would end the process.
			Engine.RunUntil(() => Time.realtimeSinceStartup > 6f, 10f);
			InputState.Key(KeyCode.Escape);
			Engine.Run(0.2f);
			Assert.Contains("TapAgaintoExitGame", log.Last(l => l.StartsWith("Toast: ")));
		}

		[Fact]
		public void LeaderboardsAndAchievementsOpenFromTheMenu()
		{
			BootToMenu();
			Press("AchievementsButton");
			Assert.Contains("PluginManager: the achievements would show", log);
			OpenSettings();
			Press("Leaderboards");
			Assert.Contains("PluginManager: the leaderboards (all) would show", log);
		}

		[Fact]
		public void TheSettingsListIsAsTallAsItsActiveRowsAndScrollsFrom1600()
		{
			BootToMenu();
			OpenSettings();
			var settings = Core.UI.GetWindow<SettingsWindow>();
			Assert.False(settings.reedemButton.activeSelf);
			int rows = Enumerable.Range(0, settings.container.childCount).Count(i => settings.container.GetChild(i).gameObject.activeSelf);
			// The height is 35 plus 155 per active row; for example 11 rows give 35 + 1705 = 1740.
			Assert.Equal(35f + 155f * rows, settings.content.sizeDelta.y);
			Assert.True(settings.scrollRect.enabled);

			foreach (var row in new[] { "Twitter", "Share", "RestorePurchases", "Tutorial", "About", "Flag", "RateUs" })
			{
				settings.container.Find(row).gameObject.SetActive(false);
			}
			settings.SetContentSize();
			// Hiding seven rows takes 7 × 155 = 1085 off the height.
			Assert.Equal(35f + 155f * (rows - 7), settings.content.sizeDelta.y);
			// After SetContentSize, scrolling is on exactly when the height reaches 1600.
			Assert.Equal(settings.content.sizeDelta.y >= 1600f, settings.scrollRect.enabled);
		}

		[Fact]
		public void TheMenuMusicPausesWhileAVideoPlays()
		{
			BootToMenu();
			var music = Core.Audio.GetAudioSource("MusicClassic");
			Assert.False(music.IsPaused);
			Press("Coins");
			Assert.True(UIInput.Click(UIInput.FindActive("WatchVideo")));
			// The menu music pauses as soon as the video starts and plays again within a second.
			Assert.True(music.IsPaused);
			Engine.Run(1f);
			Assert.False(music.IsPaused);
		}

		[Fact]
		public void TheFiftiethGameEarnsItsAchievement()
		{
			BootAfterTutorial();
			// With 49 games played, starting one more makes 50, which is logged as granting the
			// achievement and marks it achieved in the progress.
			Singleton<GUtility>.Me.PProgress.GamePlayed = 49;
			Press("Classic/Play", 1f);
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => Singleton<GUtility>.Me.PProgress.GamePlayed == 50, 20f));
			Engine.Run(1f);
			Assert.Contains("Achievement granted: Achi_Gameplay_Talent", log);
			Assert.True(Singleton<GUtility>.Me.PProgress.Achievements.Single(a => a.IOSID == "Achi_Gameplay_Talent").IsAchieved);
		}
	}
}
