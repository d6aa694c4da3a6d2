// Stand-in for the online service's client: no server can be reached, so requests fail and log, logins and rewards never arrive.
using System;
using System.Collections.Generic;

namespace ZENVINIA
{
	public class Client
	{
		/// <summary>A request that the server cannot be reached for: it fails at once.</summary>
		class UnreachableRequest : Request<string>
		{
			readonly string name;

			public UnreachableRequest(string name)
				: base(null, null)
			{
				this.name = name;
			}

			protected override void Send(RequestHandler<string> callback)
			{
				callback(false, null, ErrorType.HTTP, "the server cannot be reached");
			}

			public override string ToString()
			{
				return name;
			}
		}

		public static Client Instance { get; } = new Client();

		/// <summary>Raised when the player logged in to the service with Facebook; that takes the server.</summary>
		public static event Action FBLoggedIn;

		/// <summary>Raised with the player's id when the server sent the player's data.</summary>
		public event Action<string> PlayerDataSet;

		/// <summary>Raised when the server sent weekly rewards.</summary>
		public event Action<List<Reward>> RewardReceived;

		public void AddLeaguePointsRequest(int points, string opponentId)
		{
			new UnreachableRequest("add " + points + " league points against " + opponentId).Send();
		}

		public void ReportEloResultRequest(string opponent, string result)
		{
			new UnreachableRequest("report result '" + result + "' against " + opponent).Send();
		}

		public void ReportScoreRequest(string category, int score, string data)
		{
			new UnreachableRequest("report score " + score + " in " + (category ?? "the main ranking") + (data != null ? " (" + data + ")" : string.Empty)).Send();
		}
	}
}
