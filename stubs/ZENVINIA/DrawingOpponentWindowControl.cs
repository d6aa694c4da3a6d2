// Stand-in for the online service's match window: the search for an opponent, the opponent drawn (the bot, as no server can be reached) or the failure, and a result shown until closed.
using UnityEngine;
using Valtanix;
using Valtanix.UI;

namespace ZENVINIA
{
	public class DrawingOpponentWindowControl : ModalWindow, IDrawingOpponentWindow
	{
		public GameObject loadingIndicator;
		public Label resultLabel;
		public Label opponentLabel;
		/// <summary>Real seconds that the drawn opponent shows before the match starts.</summary>
		public float drawingEffectsTime = 2f;

		public bool isResultState { get; private set; }

		public void Show(StakeLevel level, bool isInvitationAccepted)
		{
			isResultState = false;
			loadingIndicator.SetActive(true);
			Show();
			opponentLabel.SetTextDirectly(string.Empty);
			resultLabel.SetTextDirectly(string.Empty);
			Matchmaking.Instance.FindOpponent(level, ShowOpponent, () => BettingManager.OnPhotonConnectionFailed(null));
		}

		void ShowOpponent()
		{
			loadingIndicator.SetActive(false);
			opponentLabel.SetTextDirectly(Betting.opponentData.name);
			Utils.InvokeAfterRealtime(() =>
			{
				Hide();
				BettingManager.OnDrawingOpponentEffectsFinished();
			}, drawingEffectsTime);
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
