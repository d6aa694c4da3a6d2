/*
 * Declares on-device notifications: a permission request, scheduling a message at a date with
 * optional string parameters, clearing them, and an event carrying parameters when one launches
 * the app.
 */
using System;
using System.Collections.Generic;

namespace Valtanix.Plugins.LocalNotifications {
	/// <summary>
	/// Notifications the game schedules on the phone itself.
	/// </summary>
	public interface ILocalNotification : IPluginModule {
		void RequestNotificationsPermission ();
		void ScheduleNotification (string message, DateTime notificationDate);
		void ScheduleNotification (string message, DateTime notificationDate, Dictionary<string, string> parameters);
		void ClearNotifications ();

		event Action<Dictionary<string, object>> LaunchAfterLocalNotification;
	}
}
