using System;
using System.Collections.Generic;

namespace Multiplayer
{
	/// <summary>
	/// The messages of a match, by event code. The player's own are told to the local listeners and
	/// sent; the opponent's arrive through OnMessageReceived. This build has no realtime connection,
	/// so a sent message reaches only an opponent on this phone (BotScript), and the scripted
	/// opponents inject their moves through OnMessageReceived.
	/// </summary>
	public static class MessagesHandler
	{
		/// <summary>
		/// A score: p0 the score, p1 the gain.
		/// </summary>
		public const byte ScoreCode = 0;

		/// <summary>
		/// A power-up used: p0 its id (PowerUpType_Multiplayer).
		/// </summary>
		public const byte PowerUpCode = 1;

		/// <summary>
		/// The game's state: p0 a GameOverReason (BoardFill, EnemyLeave).
		/// </summary>
		public const byte StatusGameCode = 2;

		/// <summary>
		/// The sender's energy after a power-up: p0 the energy.
		/// </summary>
		public const byte StatusPowerUpCode = 3;

		/// <summary>
		/// A request to send the state again, after the sender was away.
		/// </summary>
		public const byte RequestSyncCode = 4;

		/// <summary>
		/// The opponent's score and gain.
		/// </summary>
		public static event Action<int, int> OnEnemyScoreReceived;

		/// <summary>
		/// The opponent's power-up id and its parameters (may be null).
		/// </summary>
		public static event Action<int, Dictionary<string, int>> OnEnemyPowerupUse;

		/// <summary>
		/// The player's power-up id, as it is sent.
		/// </summary>
		public static event Action<int, Dictionary<string, int>> OnPlayerPowerupUse;

		/// <summary>
		/// Every message the player sends: the event code and its two values.
		/// </summary>
		public static event Action<byte, object, object> OnMessageSent;

		public static void SendScoreMessage(int score, int scoreGain)
		{
			Send(ScoreCode, score, scoreGain);
		}

		public static void SendPowerUpMessage(int powerupID)
		{
			if (OnPlayerPowerupUse != null)
			{
				OnPlayerPowerupUse(powerupID, null);
			}

			Send(PowerUpCode, powerupID, null);
		}

		public static void SendStatusPowerUp(float energy)
		{
			Send(StatusPowerUpCode, energy, null);
		}

		public static void SendStatusGameMessage(GameOverReason reason)
		{
			Send(StatusGameCode, (int)reason, null);
		}

		public static void SendRequestSync()
		{
			Send(RequestSyncCode, null, null);
		}

		/// <summary>
		/// A message from the opponent.
		/// </summary>
		public static void OnMessageReceived(byte eventCode, object p0, object p1, object p2)
		{
			OnMessageReceivedParam(eventCode, p0, p1, p2, null);
		}

		/// <summary>
		/// A message from the opponent with parameters, such as a power-up's target rows.
		/// </summary>
		public static void OnMessageReceivedParam(byte eventCode, object p0, object p1, object p2, Dictionary<string, int> param)
		{
			switch (eventCode)
			{
				case ScoreCode:
					if (OnEnemyScoreReceived != null)
					{
						OnEnemyScoreReceived(Convert.ToInt32(p0), Convert.ToInt32(p1));
					}
					break;
				case PowerUpCode:
					if (OnEnemyPowerupUse != null)
					{
						OnEnemyPowerupUse(Convert.ToInt32(p0), param);
					}
					break;
				case StatusGameCode:
					GameOverReason reason = (GameOverReason)Convert.ToInt32(p0);
					if (reason == GameOverReason.BoardFill)
					{
						CommunicationModule.opponentEnd = true;
					}
					else if (reason == GameOverReason.EnemyLeave && BoardBehaviour.Me != null)
					{
						BoardBehaviour.Me.EndTheGame(GameOverReason.EnemyLeave);
					}
					break;
			}
		}

		private static void Send(byte eventCode, object p0, object p1)
		{
			if (OnMessageSent != null)
			{
				OnMessageSent(eventCode, p0, p1);
			}
		}
	}
}
