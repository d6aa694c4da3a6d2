/*
 * Test configuration plugin. Initialize reads the test plugins container once, keeping its
 * config/parameters sub-container for string lookups and the deserialized node for the review
 * flag. Before Initialize, or when no container exists, IsInReview returns false and GetParameter
 * returns the caller's default.
 */
using System;

using Valtanix.Data;
using Valtanix.Data.Config;

using UnityEngine;

namespace Valtanix.TestModules.Plugins.Configuration
{
    public class Config : Valtanix.Plugins.Configuration.IConfig
    {
        PluginsConfigNode configNode;
        Container parametersContainer;

        public void Initialize()
        {
            var container = Core.Config.GetContainer(PluginsConfigNode.configKey);
            if (container != null)
            {
                // Parameter lookups use this raw sub-container, not the deserialized node.
                parametersContainer = container.GetContainer("config/parameters");
                configNode = container.Deserialize<PluginsConfigNode>();
            }
        }

        public void Deinitialize()
        {
        }

        public bool IsInReview()
        {
            if (configNode != null)
            {
                return configNode.config.isInReview;
            }
            return false;
        }

        public string GetParameter(string key, string defaultValue = "")
        {
            if (parametersContainer != null)
            {
                // A missing key, or a missing sub-container, returns defaultValue, which is an
                // empty string unless the caller gives one.
                if (parametersContainer.ContainsPropertyKey(key))
                {
                    // This is a direct cast, so a stored value that is not a string throws
                    // InvalidCastException.
                    return (string)parametersContainer.GetProperty(key);
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// The accessors are empty, so no download is ever reported.
        /// </summary>
        public event Action NewConfigDownloaded { add { } remove { } }
    }
}
