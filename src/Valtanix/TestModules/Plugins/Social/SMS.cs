/*
 * Test SMS plugin that answers from the config node deserialized in Initialize. IsAvailable and
 * ShowComposer return configured flags, and both return false without config. ShowComposer answers
 * synchronously and raises no events.
 */
using Valtanix.Data.Config;
using Valtanix.Plugins.Social;

namespace Valtanix.TestModules.Plugins.Social
{
    public class SMS : ISMS
    {
        PluginsConfigNode configNode;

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

        public bool IsAvailable()
        {
            if (configNode != null)
            {
                return configNode.social.sms.isAvailable;
            }
            return false;
        }

        public bool ShowComposer(string body)
        {
            // Forwards null recipients to the other overload.
            return ShowComposer(null, body);
        }

        public bool ShowComposer(string[] recipients, string body)
        {
            if (configNode != null)
            {
                // The result is showComposerResult, whatever recipients and body are passed.
                return configNode.social.sms.showComposerResult;
            }
            return false;
        }
    }
}
