using System;

namespace Valtanix.Plugins.PushNotifications {
	/// <summary>
	/// A received push notification.
	/// </summary>
	[Serializable]
	public class Push {
	}
}
