/*
 * Config asset that holds every test plugin's settings under one key. The test plugins pass that
 * key to Core.Config to fetch and deserialize this node. Each section is created where it is
 * declared, so a fresh asset starts with default values rather than nulls. CreateAssetMenu adds an
 * editor menu entry that creates the asset with the default file name.
 */
using Valtanix.TestModules.Plugins.Adverts;
using Valtanix.TestModules.Plugins.Configuration;
using Valtanix.TestModules.Plugins.PushNotifications;
using Valtanix.TestModules.Plugins.Social;
using Valtanix.TestModules.Plugins.Store;
using Valtanix.TestModules.Plugins.Sys;

using Valtanix.Data.Config;
using Valtanix.TestModules.Plugins.LocalNotifications;

using UnityEngine;
using Valtanix.TestModules.Plugins.Leaderboards;

namespace Valtanix.TestModules.Plugins
{
    [CreateAssetMenu(fileName = defaultNodeFileName, menuName = "Core/Test Plugins/Create Config")]
    public class PluginsConfigNode : ConfigNode
    {
        /// <summary>
        /// Key returns this constant, and the test plugins look up their container with it, so
        /// renaming it changes both together.
        /// </summary>
        public const string configKey = "testPlugins";
        public const string defaultNodeFileName = "Test Plugins Config";

        /// <summary>
        /// Each field is one section, read by the matching test plugin through this node.
        /// </summary>
        public AdsConfig ads = new AdsConfig();
        public ConfigurationConfig config = new ConfigurationConfig();
        public SystemConfig system = new SystemConfig();
        public StoreNativeConfig store = new StoreNativeConfig();
        public SocialConfig social = new SocialConfig();
        public PushNotificationsConfig pushNotification = new PushNotificationsConfig();
        public GameServicesConfig gameServices = new GameServicesConfig();

        public override string Key { get { return configKey; } }

        /// <summary>
        /// Returns false, so this node reports no Google Sheets support.
        /// </summary>
        public override bool SupportsGoogleSheets { get { return false; } }
    }
}
