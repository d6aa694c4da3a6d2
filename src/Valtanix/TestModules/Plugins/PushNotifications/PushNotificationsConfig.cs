/*
 * Serializable test settings for push notifications: the notifications the plugin reports and the
 * push token, which is empty by default.
 */
using System;
using System.Collections.Generic;

using Valtanix.Plugins.PushNotifications;

namespace Valtanix.TestModules.Plugins.PushNotifications
{
    [Serializable]
    public class PushNotificationsConfig
    {
        public List<Push> notifications = new List<Push>();
        public string pushToken = string.Empty;
    }
}
