using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using WildCards;
using Xunit;

namespace GameTests
{
	public class EconomyTests : TestGame
	{
		static WildCardsHandler Cards { get { return WildCardsHandler.instance; } }

		static void Boot()
		{
			WildCardsHandler.instance = null;
			WildCardsHandler.OnAvailableCardsUpdate = null;
			Engine.Echo = true;
			Engine.Boot("Init");
			Assert.True(Engine.RunUntil(() => Cards != null && Core.States.Active != null && Core.States.Active.Key == "menu", 20f));
			Engine.Run(1f);
		}

		static void Press(string name)
		{
			var go = UIInput.FindActive(name);
			Assert.True(go != null, "nothing active named " + name);
			Assert.True(UIInput.Click(go), "nothing to press on " + name);
			Engine.Run(0.5f);
		}

		[Fact]
		public void TheCardCollectionIsSavedOnEachChangeAndLoadedAtTheNextStart()
		{
			Boot();
			Assert.True(Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 2)));
			Assert.False(Cards.AddWildCard(new UserWildCard(eCardType.FreeBomb, eCardMode.Classic, eRarity.Gold, 1)));
			Engine.Quit();

			Boot();
			var card = Assert.Single(Cards.userWildCards.wildCards);
			Assert.Equal(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 0), card);
			Assert.Equal(2, card.uses);
			Assert.NotNull(Cards.GetWildCardTexture(card));
		}
	
		[Fact]
		public void AChestBoughtWithCoinsAfterConfirmingOpensToItsCards()
		{
			Boot();
			Core.Store.AddCurrency("coins", 150);
			Core.UI.ShowWindow("cardsStore");
			Engine.Run(1f);
			Press("Chest0/Buy");
			Assert.True(Core.UI.GetWindow("MessageDialog").IsVisible);
			Press("Button1");
			Assert.Equal(50, Core.Store.GetCurrencyCount("coins"));
			Assert.Equal(1, Core.Store.GetItemCount("chest_00"));

			Press("Chest0/Buy");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("openChest").IsVisible, 3f));
			Engine.Run(3f);
			for (int i = 0; i < 6; i++)
			{
				Press("Open");
			}
			// The bronze chest holds five cards and an avatar.
			Assert.Equal(5, Cards.GetTotalUserCardsCount());
			Assert.Equal(0, Core.Store.GetItemCount("chest_00"));
		}

		[Fact]
		public void WithoutCoinsAChestOpensTheShopWhereAPaidPackStaysUnpaidAndAVideoCreditsItsCoins()
		{
			Boot();
			Press("CardsStore");
			Engine.Run(1f);
			Press("Chest0/Buy");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("SoftShop").IsVisible, 3f));
			Assert.Equal(0, Core.Store.GetItemCount("chest_00"));

			Press("coins_pack_01");
			Engine.Run(2f);
			Assert.Equal(0, Core.Store.GetCurrencyCount("coins"));

			Press("WatchVideo");
			Engine.Run(5f);
			Assert.Equal(200, Core.Store.GetCurrencyCount("coins"));
			Assert.Equal("200", UIInput.FindActive("ExtendedCurrencyHUD/Coins/Count").GetComponent<Valtanix.UI.Label>().text);
		}
	}
}
