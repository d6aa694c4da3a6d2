/*
 * Checks that a real-money purchase fires the fail event and credits no coins until the store
 * plugin's paysForTests flag is set. After that, the same item fires the success event and credits
 * coins. Both handlers log into one list, so the second result sits at index 1.
 */
using System.Collections.Generic;
using UnityEngine.Hosting;
using Valtanix.Store;
using Valtanix.TestModules.Plugins.Store;
using Xunit;

namespace GameTests
{
	public class StoreAudioAdvertsTests : TestGame
	{
		[Fact]
		public void RealMoneyPackIsCreditedOnlyWhenTheStorePluginSaysPaid()
		{
			Engine.Boot("Init");
			// Handlers are attached only after the store reports Initialized, which is waited for
			// up to two seconds of engine time.
			Assert.True(Engine.RunUntil(() => Core.Store.State == StoreState.Initialized, 2f));
			var results = new List<string>();
			Core.Store.ItemPurchaseSuccess += item => results.Add("paid " + item);
			Core.Store.ItemPurchaseFail += item => results.Add("failed " + item);

			Core.Store.TryItemPurchaseForRealMoney("coins_pack_01");
			Engine.Run(1f);
			Assert.Equal(new[] { "failed coins_pack_01" }, results);
			Assert.Equal(0, Core.Store.GetCurrencyCount("coins"));

			((StoreNative)Core.Plugins.Store).paysForTests = true;
			Core.Store.TryItemPurchaseForRealMoney("coins_pack_01");
			Engine.Run(1f);
			Assert.Equal("paid coins_pack_01", results[1]);
			Assert.Equal(500, Core.Store.GetCurrencyCount("coins"));
		}
	}
}
