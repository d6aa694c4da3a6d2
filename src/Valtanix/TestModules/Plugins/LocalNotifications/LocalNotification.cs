/*
 * Test local notifications plugin that only writes log messages. Permission requests, scheduling
 * and clearing keep no state, and no config is read. LaunchAfterLocalNotification discards its
 * handlers, so it never fires.
 */
using System;
using System.Collections.Generic;

using Valtanix.Plugins.LocalNotifications;

namespace Valtanix.TestModules.Plugins.LocalNotifications
{
    public class LocalNotification : ILocalNotification
    {
        public void Initialize()
        {
        }

        public void Deinitialize()
        {
        }

        public void RequestNotificationsPermission()
        {
            Log.Info("Requesting permission for local notifications");
        }

        /// <summary>
        /// The date is logged using its default string format, and no timer is set.
        /// </summary>
        public void ScheduleNotification(string message, DateTime notificationDate)
        {
            Log.InfoFormat("Schedule local notification '{0}' at date {1}", message, notificationDate);
        }

        public void ScheduleNotification(string message, DateTime notificationDate, Dictionary<string, string> parameters)
        {
            // A null parameters dictionary is logged as 0 parameters rather than throwing.
            Log.InfoFormat("Schedule local notification '{0}' at date {1} with {2} parameters", message, notificationDate, parameters == null ? 0 : parameters.Count);
        }

        public void ClearNotifications()
        {
            Log.Info("Clear local notifications");
        }

        /// <summary>
        /// The accessors are empty, so subscribing has no effect.
        /// </summary>
        public event Action<Dictionary<string, object>> LaunchAfterLocalNotification { add { } remove { } }
    }
}
