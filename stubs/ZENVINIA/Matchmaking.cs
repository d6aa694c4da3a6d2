// Stand-in for the online service's matchmaking: the server cannot be reached, so no player is ever found; with the config's matchmaking bot (or forceBot) the opponent is the bot.
using System;
using Valtanix;

namespace ZENVINIA
{
	public class Matchmaking
	{
		/// <summary>Real seconds that an attempt to reach the matchmaking server takes before it fails.</summary>
		const float connectionAttemptTime = 1f;

		public static Matchmaking Instance { get; } = new Matchmaking();

		/// <summary>The player's settings sent with the next search, such as the wild card in use.</summary>
		public string playerSettings;

		/// <summary>Whether the opponent found last is the bot.</summary>
		public bool isOpponentBot { get; private set; }

		/// <summary>Looks for an opponent at the level: found is called once the bot is drawn as Betting.opponentData, failed when the server does not answer and no bot may play.</summary>
		public void FindOpponent(StakeLevel level, Action found, Action failed)
		{
			UnityEngine.Debug.Log("ZENVINIA: looking for an opponent at level " + level.levelId + ": the server cannot be reached");
			isOpponentBot = BettingManager.bettingConfig.isMatchmakingBotWithNoInternetEnabled || BettingManager.forceBot;
			if (!isOpponentBot)
			{
				Utils.InvokeAfterRealtime(failed, connectionAttemptTime);
				return;
			}

			Utils.InvokeAfterRealtime(() =>
			{
				// The bot plays as a guest, with one of the config's avatars.
				var avatars = BettingManager.bettingConfig.avatarsGroup.items;
				BettingManager.opponentData = new PlayerData { name = "Guest" };
				Betting.opponentAvatar = avatars[UnityEngine.Random.Range(0, avatars.Count)].itemSprite;
				UnityEngine.Debug.Log("ZENVINIA: no player answers, the opponent is the bot");
				found();
			}, connectionAttemptTime);
		}
	}
}
