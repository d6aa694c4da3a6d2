using System;
using System.Collections;
using UnityEngine;

namespace Multiplayer
{
	/// <summary>
	/// The opponent of a match against the AI: it scores merges of 4, 8 or 16 at a steady pace and
	/// uses a power-up every powerUpInterval seconds, through the same messages a remote opponent
	/// sends. It answers the player's sync request and stops when the player leaves.
	/// </summary>
	public class BotScript : MonoBehaviour
	{
		public float scorePerSecond = 2f;
		public float powerUpInterval = 20f;

		private int score;
		private Coroutine playCoroutine;

		private void OnEnable()
		{
			MessagesHandler.OnMessageSent += HandlePlayerMessage;
			if (CommunicationModule.PlayingVsAI)
			{
				playCoroutine = StartCoroutine(Play());
			}
		}

		private void OnDisable()
		{
			MessagesHandler.OnMessageSent -= HandlePlayerMessage;
			StopPlaying();
		}

		private IEnumerator Play()
		{
			score = 0;
			float points = 0f;
			float nextPowerUp = powerUpInterval;
			int powerUpsUsed = 0;
			for (float time = 1f; ; time += 1f)
			{
				yield return new WaitForSeconds(1f);
				// Points gather each second; a merge is scored once they cover its value.
				points += scorePerSecond;
				int merge = 4 << UnityEngine.Random.Range(0, 3);
				if (points >= merge)
				{
					points -= merge;
					score += merge;
					MessagesHandler.OnMessageReceived(MessagesHandler.ScoreCode, score, merge, null);
				}

				if (time >= nextPowerUp)
				{
					nextPowerUp += powerUpInterval;
					MessagesHandler.OnMessageReceived(MessagesHandler.PowerUpCode, powerUpsUsed++ % 3, null, null);
				}
			}
		}

		private void StopPlaying()
		{
			if (playCoroutine != null)
			{
				StopCoroutine(playCoroutine);
				playCoroutine = null;
			}
		}

		private void HandlePlayerMessage(byte eventCode, object p0, object p1)
		{
			if (playCoroutine == null)
			{
				return;
			}

			if (eventCode == MessagesHandler.RequestSyncCode)
			{
				MessagesHandler.OnMessageReceived(MessagesHandler.ScoreCode, score, 0, null);
			}
			else if (eventCode == MessagesHandler.StatusGameCode && (GameOverReason)Convert.ToInt32(p0) == GameOverReason.EnemyLeave)
			{
				StopPlaying();
			}
		}
	}
}
