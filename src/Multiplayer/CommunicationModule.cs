using WildCards;
using ZENVINIA;

namespace Multiplayer
{
	/// <summary>
	/// The match session: the stake level in play, whether the opponent is the bot, the end of both
	/// boards, and the result handed to the betting service.
	/// </summary>
	public static class CommunicationModule
	{
		public static bool PlayingVsAI;

		/// <summary>
		/// Set when the player's board is full.
		/// </summary>
		public static bool playerEnd;

		/// <summary>
		/// Set when the opponent's board is full.
		/// </summary>
		public static bool opponentEnd;

		/// <summary>
		/// The opponent's wild card in this match and its rarity's values, which strengthen its
		/// power-ups; null when it plays none.
		/// </summary>
		public static UserWildCard enemyCard;
		public static RarityData enemyRarityData;

		/// <summary>
		/// The index of the current stake level in the Betting config (0 when none is chosen).
		/// </summary>
		public static int CurrentLevel
		{
			get
			{
				return BettingManager.currentLevel == null ? 0 : BettingManager.bettingConfig.stakeLevels.IndexOf(BettingManager.currentLevel);
			}
		}

		/// <summary>
		/// Ends the session and settles the result: experience, coins, statistics and the result window.
		/// </summary>
		public static void ReportResult(EloWinner winner)
		{
			EndSession();
			BettingManager.ReportEloResult(winner, RageQuit.None, null);
		}

		/// <summary>
		/// Leaves a match whose board does not exist yet, closing the betting windows.
		/// </summary>
		public static void LeaveTheGame()
		{
			EndSession();
			BettingManager.LeaveBetting();
		}

		private static void EndSession()
		{
			playerEnd = false;
			opponentEnd = false;
			PlayingVsAI = false;
			enemyCard = null;
			enemyRarityData = null;
		}
	}
}
