// Stand-in for the online service's betting facade: the match data and events; rankings and profile edits need the server, which cannot be reached.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZENVINIA
{
	public static class Betting
	{
		public static Action<int> CoinsWon;
		public static Action<int> CoinsReturnedByBetSafetyBoost;

		public static event Action<SoundEffect> soundRequested;
		/// <summary>Raised with the completed levels when the game shows level-ups with its own window.</summary>
		public static event Action<List<int>> customLevelUpWindowRequested;
		public static event Action resultWindowShown;
		public static event Action bettingResultScreenClosed;
		public static event Action<string> levelSelected;
		public static event Action<string> tournamentLevelSelected;
		public static event Action drawingOpponentEffectsFinished;
		public static event Action bettingClosed;

		/// <summary>The opponent's avatar in the current match.</summary>
		public static Sprite opponentAvatar;

		public static BettingConfig config
		{
			get { return BettingManager.bettingConfig; }
		}

		public static StakeLevel currentLevel
		{
			get { return BettingManager.currentLevel; }
		}

		public static PlayerData opponentData
		{
			get { return BettingManager.opponentData; }
		}

		/// <summary>The player's settings for the next match, such as the wild card in use.</summary>
		public static string playerCustomSettings
		{
			get { return Matchmaking.Instance.playerSettings; }
			set { Matchmaking.Instance.playerSettings = value; }
		}

		public static void ShowStakeChooseWindow()
		{
			ShowWindow(ScreenControl.GetWindow<ChooseStakeWindowControlExtension>());
		}

		public static void ShowPlayerProfileWindow()
		{
			ShowWindow(ScreenControl.GetWindow<PlayerProfileWindowControl>());
		}

		public static void ShowBasicLeaderboardsWindow(string category, string nameKey, ChallengeRankingFilter filter)
		{
			ShowNoConnection("the " + filter + " ranking of " + category);
		}

		public static void ShowLeaderboardsWindow()
		{
			ShowNoConnection("the multiplayer rankings");
		}

		public static void OnCountryFlagChangeRequested()
		{
			ShowNoConnection("changing the country");
		}

		public static bool IsResultWindowShown()
		{
			return BettingManager.IsResultWindowShown();
		}

		public static void UnlockVanityItem(string groupId, int id)
		{
			VanityItemsManager.UnlockVanityItem(groupId, id);
		}

		/// <summary>Shows the level-ups not collected yet: in the game's own window, or else in the service's.</summary>
		public static void CheckLevelUp()
		{
			List<int> levelUps = LevelUpManager.collectedLevelUps;
			if (levelUps.Count == 0) return;
			if (config.isManualShowingLevelUpWindowEnabled)
			{
				if (customLevelUpWindowRequested != null) customLevelUpWindowRequested(new List<int>(levelUps));
			}
			else
			{
				var window = ScreenControl.GetWindow<LevelUpWindowControlExtension>();
				if (window != null) window.ShowLevelUp(levelUps[0]);
			}
		}

		/// <summary>Marks the level-up to this level as collected.</summary>
		public static void RemoveCollectedLevelUp(int level)
		{
			LevelUpManager.collectedLevelUps.Remove(level - 1);
		}

		public static void OnSoundRequested(SoundEffect sound)
		{
			if (soundRequested != null) soundRequested(sound);
		}

		public static void OnLevelSelected(string levelId)
		{
			if (levelSelected != null) levelSelected(levelId);
		}

		public static void OnTournamentLevelSelected(string levelId)
		{
			if (tournamentLevelSelected != null) tournamentLevelSelected(levelId);
		}

		public static void OnDrawingOpponentEffectsFinished()
		{
			if (drawingOpponentEffectsFinished != null) drawingOpponentEffectsFinished();
		}

		public static void OnBettingClosed()
		{
			if (bettingClosed != null) bettingClosed();
		}

		internal static void OnResultWindowShown()
		{
			if (resultWindowShown != null) resultWindowShown();
		}

		internal static void OnResultScreenClosed()
		{
			if (bettingResultScreenClosed != null) bettingResultScreenClosed();
		}

		static void ShowWindow(Valtanix.UI.IWindow window)
		{
			if (window != null) window.Show();
			else Debug.LogWarning("ZENVINIA: no such window in the loaded scenes");
		}

		/// <summary>What needs the server answers that there is no connection.</summary>
		static void ShowNoConnection(string what)
		{
			Debug.Log("ZENVINIA: " + what + " needs the server, which cannot be reached");
			Core.UI.DefinedWindows.MessageDialog.Show("oopsieMessage", "checkInternet", new[] { "okText" }, null);
		}
	}
}
