/*
 * Serializable settings class for local notifications that holds no fields.
 */
using System;

namespace Valtanix.TestModules.Plugins.PushNotifications
{
    [Serializable]
    public class LocalNotificationsConfig
    {
    }
}
