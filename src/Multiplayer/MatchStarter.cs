using UnityEngine;
using ZENVINIA;

namespace Multiplayer
{
	/// <summary>
	/// The game's side of a stake match: once the betting service has drawn the opponent, the
	/// multiplayer match starts with its clock (against BotScript when the opponent is the bot);
	/// once its result window is closed, the menu comes back.
	/// </summary>
	public class MatchStarter : MonoBehaviour
	{
		private void OnEnable()
		{
			Betting.drawingOpponentEffectsFinished += StartMatch;
			Betting.bettingResultScreenClosed += BackToMenu;
		}

		private void OnDisable()
		{
			Betting.drawingOpponentEffectsFinished -= StartMatch;
			Betting.bettingResultScreenClosed -= BackToMenu;
		}

		private void StartMatch()
		{
			CommunicationModule.PlayingVsAI = Matchmaking.Instance.isOpponentBot;
			GUtility.OnBoardCreate += StartTimer;
			Singleton<GUtility>.Me.StartGame(GameModes.Multiplayer);
		}

		/// <summary>
		/// The match's clock starts with the board, whose cells it is placed by.
		/// </summary>
		private void StartTimer()
		{
			GUtility.OnBoardCreate -= StartTimer;
			TutorialMultiplayer.ins.timer.SetState(true);
		}

		private void BackToMenu()
		{
			Core.States.SwitchState("menu");
		}
	}
}
