/*
 * Test plugin hub. Its constructor builds one test implementation for each plugin interface and
 * exposes them as properties. Initialize and Deinitialize forward to the sub-plugins in a fixed
 * order, guarded by IsInitialized so that repeated calls do nothing. Initialize raises Initialized
 * only after the flag is set. Several sub-plugins read the shared test config inside their own
 * Initialize, so the config available at that moment decides how they behave.
 */
using System;

using Valtanix.Data.Config;
using Valtanix.Logging;
using Valtanix.Plugins;
using Valtanix.Plugins.Adverts;
using Valtanix.Plugins.Configuration;
using Valtanix.Plugins.GameServices;
using Valtanix.Plugins.LocalNotifications;
using Valtanix.Plugins.PushNotifications;
using Valtanix.Plugins.Social;
using Valtanix.Plugins.Sys;
using Valtanix.Plugins.Tracking;
using Valtanix.TestModules.Plugins.Adverts;
using Valtanix.TestModules.Plugins.Configuration;
using Valtanix.TestModules.Plugins.LocalNotifications;
using Valtanix.TestModules.Plugins.PushNotifications;
using Valtanix.TestModules.Plugins.Social;
using Valtanix.TestModules.Plugins.Store;
using Valtanix.TestModules.Plugins.Sys;
using Valtanix.TestModules.Plugins.Tracking;

using UnityEngine;

namespace Valtanix.TestModules.Plugins
{
    [RequiredModules(typeof(ILogInitializer))]
    public class Plugins : IPlugins
    {
        public event Action Initialized;
        /// <summary>
        /// The accessors are empty: handlers are discarded and the event never fires.
        /// </summary>
        public event Action ResetInapps { add { } remove { } }

        public IAds Ads { get; private set; }
        public IStoreNative Store { get; private set; }
        public ITracking Tracking { get; private set; }
        public ISystem System { get; private set; }
        public IPushNotification PushNotification { get; private set; }
        public ILocalNotification LocalNotification { get; private set; }
        public ISocial Social { get; private set; }
        public IConfig Config { get; private set; }
        public IGameServices GameServices { get; private set; }
        
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Every property is assigned here and has a private setter, so after construction none is
        /// null and none is replaced.
        /// </summary>
        public Plugins()
        {
            Ads = new Ads();
            Store = new StoreNative();
            Tracking = new Tracking.Tracking();
            System = new SystemNative();
            PushNotification = new PushNotification();
            LocalNotification = new LocalNotification();
            Config = new Config();
            Social = new SocialPlugins();
            GameServices = new Leaderboards.GameServicesPlugin();
        }

        public void Initialize()
        {
            // A second call returns at once, so sub-plugins are not initialized twice and
            // Initialized is not raised again.
            if (IsInitialized)
            {
                return;
            }

            // If any of these calls throws, IsInitialized stays false and Initialized is not
            // raised, so a later call starts the sequence over.
            Ads.Initialize();
            Store.Initialize();
            Tracking.Initialize();
            System.Initialize();
            PushNotification.Initialize();
            Config.Initialize();
            Social.Initialize();
            GameServices.Initialize();

            // Set before raising Initialized, so handlers see IsInitialized as true.
            IsInitialized = true;

            if (Initialized != null)
            {
                Initialized();
            }
        }

        public void Deinitialize()
        {
            // Does nothing unless Initialize has completed, so calling Deinitialize first, or
            // twice, is harmless.
            if (!IsInitialized)
            {
                return;
            }

            // Uses the same order as Initialize. The flag is cleared only after every call
            // returns.
            Ads.Deinitialize();
            Store.Deinitialize();
            Tracking.Deinitialize();
            System.Deinitialize();
            PushNotification.Deinitialize();
            Config.Deinitialize();
            Social.Deinitialize();
            GameServices.Deinitialize();

            IsInitialized = false;
        }

        /// <summary>
        /// Only logs the state; no sub-plugin is told about it.
        /// </summary>
        public void SetGameState(Valtanix.Plugins.GameState gameState)
        {
            Log.InfoFormat("Set game state to {0}", gameState);
        }
    }
}
