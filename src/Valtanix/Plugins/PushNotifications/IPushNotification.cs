/*
 * Declares server push notifications: the received list and push token, an alert toggle, and
 * events for each received notification, for registering and unregistering with a string, and for
 * launches with parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Valtanix.Plugins.PushNotifications {
	/// <summary>
	/// Notifications sent to the phone from a server.
	/// </summary>
	public interface IPushNotification : IPluginModule {
		List<Push> Notifications { get; }
		string PushToken { get; }

		event Action<string, string, string> NotificationReceived;
		void SetNotificationAlert (bool enable);

		event Action<string> RegisterForPushNotifications;
		event Action<string> UnregisterForPushNotifications;
		event Action<IDictionary> LaunchAfterNotificationWithParams;
	}
}
