// Stand-in for the online service's match window: the search for an opponent fails as the server cannot be reached; a result is shown until closed.
using UnityEngine;
using Valtanix.UI;

namespace ZENVINIA
{
	public class DrawingOpponentWindowControl : ModalWindow, IDrawingOpponentWindow
	{
		public GameObject loadingIndicator;
		public Label resultLabel;

		public bool isResultState { get; private set; }

		public void Show(StakeLevel level, bool isInvitationAccepted)
		{
			isResultState = false;
			loadingIndicator.SetActive(true);
			Show();
			Matchmaking.Instance.FindOpponent(level, () => BettingManager.OnPhotonConnectionFailed(null));
		}

		public void Show(EloWinner winner, PlayerData opponent, RageQuit rageQuit, object gameResults = null)
		{
			isResultState = true;
			loadingIndicator.SetActive(false);
			resultLabel.SetText(winner.ToString());
			Show();
			Betting.OnResultWindowShown();
		}

		public void StopLoading()
		{
			loadingIndicator.SetActive(false);
		}

		public void CancelBattle()
		{
			isResultState = false;
			Hide();
		}

		public void SetCustomPlayerSettings(string playerSettings)
		{
			Matchmaking.Instance.playerSettings = playerSettings;
		}

		/// <summary>The result's close button.</summary>
		public void CloseResult()
		{
			isResultState = false;
			Hide();
			Betting.OnResultScreenClosed();
		}
	}
}
