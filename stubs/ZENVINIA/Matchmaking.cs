// Stand-in for the online service's matchmaking: the server cannot be reached, so no opponent is ever found.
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

		/// <summary>Looks for an opponent at the level; failed is called when the server does not answer.</summary>
		public void FindOpponent(StakeLevel level, Action failed)
		{
			UnityEngine.Debug.Log("ZENVINIA: looking for an opponent at level " + level.levelId + ": the server cannot be reached");
			Utils.InvokeAfterRealtime(failed, connectionAttemptTime);
		}
	}
}
