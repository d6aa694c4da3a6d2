// Stand-in for the online service's match window: finding the opponent before a match and the result after it.
namespace ZENVINIA
{
	public interface IDrawingOpponentWindow
	{
		bool IsEnabled { get; }

		/// <summary>Whether the window shows a result rather than the search.</summary>
		bool isResultState { get; }

		/// <summary>Shows the search for an opponent at the level.</summary>
		void Show(StakeLevel level, bool isInvitationAccepted);

		/// <summary>Shows the result of the match against the opponent (the current one when null).</summary>
		void Show(EloWinner winner, PlayerData opponent, RageQuit rageQuit, object gameResults = null);

		void StopLoading();

		/// <summary>Closes the window without a result.</summary>
		void CancelBattle();

		void SetCustomPlayerSettings(string playerSettings);
	}
}
