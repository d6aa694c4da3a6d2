/*
 * Test push notification plugin. It returns the notifications and the push token from the test
 * config node read in Initialize, or an empty list and an empty string without that node. Its
 * events all have empty accessors and never fire. SetNotificationAlert only logs.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Valtanix.Data.Config;
using Valtanix.Plugins.PushNotifications;

namespace Valtanix.TestModules.Plugins.PushNotifications
{
    public class PushNotification : IPushNotification
    {
        PluginsConfigNode configNode;

        public List<Push> Notifications
        {
            get
            {
                if (configNode != null)
                {
                    // This returns the config's own list, so a caller that changes it changes the
                    // node.
                    return configNode.pushNotification.notifications;
                }
                // Without config, a new empty list is returned on each get, so changes to it are
                // lost.
                return new List<Push>();
            }
        }

        public string PushToken
        {
            get
            {
                if (configNode != null)
                {
                    return configNode.pushNotification.pushToken;
                }
                return string.Empty;
            }
        }

        public void Initialize()
        {
            var container = Core.Config.GetContainer(PluginsConfigNode.configKey);
            if (container != null)
            {
                configNode = container.Deserialize<PluginsConfigNode>();
            }
        }

        public void Deinitialize()
        {
        }

        public event Action<string, string, string> NotificationReceived { add { } remove { } }
        /// <summary>
        /// Only logs the requested state; nothing is stored.
        /// </summary>
        public void SetNotificationAlert(bool enable)
        {
            Log.InfoFormat("Push notification state enabled = {0}", enable);
        }

        public event Action<string> RegisterForPushNotifications { add { } remove { } }
        public event Action<string> UnregisterForPushNotifications { add { } remove { } }
        public event Action<IDictionary> LaunchAfterNotificationWithParams { add { } remove { } }
    }
}
