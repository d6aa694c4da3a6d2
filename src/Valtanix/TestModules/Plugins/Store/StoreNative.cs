using System;
using System.Collections.Generic;

using Valtanix.Plugins;

namespace Valtanix.TestModules.Plugins.Store
{
    /// <summary>
    /// Test app store. No money is taken here, so every purchase answers "not paid" (PurchaseFail)
    /// after a short delay, unless a test's own code has set paysForTests. It owns only what it was
    /// paid for in this run.
    /// </summary>
    public class StoreNative : IStoreNative
    {
        PluginsConfigNode configNode;
        readonly List<string> paidItems = new List<string>();

        /// <summary>
        /// Set only by tests (internal, never read from a setting): purchases then count as paid.
        /// </summary>
        internal bool paysForTests;

        public void Initialize()
        {
            configNode = Core.Config.GetDeserializedContainer<PluginsConfigNode>(PluginsConfigNode.configKey);
        }

        public void Deinitialize()
        {
        }

        /// <summary>
        /// Answers after a short delay as the settings say; without settings the request fails.
        /// </summary>
        public void InitializeItems(IEnumerable<string> itemIds)
        {
            var initializeEvent = new TestConfig.TestEvent()
            {
                SuccessAction = () => { if (ItemsInitialized != null) ItemsInitialized(); },
                FailAction = () => { if (ItemsInitializationFail != null) ItemsInitializationFail(); },
            };
            Utilities.Utils.InvokeAfterRealtimeRandom(() =>
            {
                initializeEvent.PerformAction(configNode != null ? configNode.store.initializationResult : TestConfig.ActionResult.Fail);
            }, 0.2f, 0.5f);
        }

        public void Purchase(string itemId)
        {
            Log.InfoFormat("Store purchase '{0}'", itemId);
            bool paid = paysForTests;
            Utilities.Utils.InvokeAfterRealtimeRandom(() =>
            {
                if (paid)
                {
                    paidItems.Add(itemId);
                    if (PurchaseSuccess != null) PurchaseSuccess(itemId);
                }
                else
                {
                    Log.InfoFormat("Store purchase '{0}' not paid", itemId);
                    if (PurchaseFail != null) PurchaseFail(itemId);
                }
            }, 0.2f, 0.5f);
        }

        public void Restore()
        {
            foreach (string itemId in paidItems.ToArray())
            {
                if (ItemRestored != null) ItemRestored(itemId);
            }
        }

        public event Action ItemsInitialized;
        public event Action ItemsInitializationFail;
        public event Action<string> PurchaseSuccess;
        public event Action<string> PurchaseFail;
        public event Action<string> ItemRestored;
    }
}
