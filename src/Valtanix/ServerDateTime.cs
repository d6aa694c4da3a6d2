using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace Valtanix {
	/// <summary>
	/// The time of the game's time server: asked for on request, then kept running on the local
	/// clock from the moment the answer arrived.
	/// </summary>
	public class ServerDateTime {
		const string Url = "http://servertime.example/date.php";

		DateTime received;
		DateTime receivedAt;
		bool requesting;

		public event Action ReceivedSuccessfully;
		public event Action FailedToReceive;

		public bool WasReceived { get; private set; }

		/// <summary>
		/// The server's time now; the local UTC time until an answer was received.
		/// </summary>
		public DateTime Current {
			get { return WasReceived ? received + (DateTime.UtcNow - receivedAt) : DateTime.UtcNow; }
		}

		/// <summary>
		/// Asks the server again, unless a request is still pending.
		/// </summary>
		public void ResendDateTimeSetRequest () {
			if (!requesting) {
				requesting = true;
				global::Core.MonoBehaviourHost.StartCoroutine (Request ());
			}
		}

		IEnumerator Request () {
			WWW www = new WWW (Url);
			yield return www;
			requesting = false;
			DateTime time;
			if (www.error == null && DateTime.TryParse (www.text, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out time)) {
				received = time;
				receivedAt = DateTime.UtcNow;
				WasReceived = true;
				if (ReceivedSuccessfully != null) {
					ReceivedSuccessfully ();
				}
			} else if (FailedToReceive != null) {
				FailedToReceive ();
			}
		}
	}
}
