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

		static bool Visible(string key)
		{
			var window = Core.UI.GetWindow(key);
			return window != null && window.IsVisible;
		}

		/// <summary>Classic after the tutorial was skipped once, started from its tile and the ranking window.</summary>
		static void StartClassic()
		{
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("SkipHUD"), 3f));
			Press("Skip");
			Press("StandardGameHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
			Press("Classic/Play");
			Assert.True(Engine.RunUntil(() => Visible("RankingWindow"), 3f));
			Press("RankingWindow/Play");
			Assert.True(Engine.RunUntil(() => Visible("StandardGameHUD") && !BoardBehaviour.Me.IsAction(), 5f));
		}

		[Fact]
		public void ACardIsOfferedAtGameStartAndPickedFromTheChooseBoard()
		{
			Boot();
			Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 2));
			StartClassic();
			Assert.True(Visible(AppModule.PickACardHUDName));
			Press("PickACard");
			Assert.True(Engine.RunUntil(() => Visible("WildCardChooseBoard"), 3f));
			Assert.True(UIInput.Drag(UIInput.FindActive("DragSelectedCard(Clone)"), UIInput.FindActive("DropArea"), 10));
			Engine.Run(0.5f);
			Press("StartGame");
			Assert.True(Engine.RunUntil(() => !Visible("WildCardChooseBoard"), 3f));
			var card = new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 0);
			Assert.Equal(card, GUtility.Me.CurPMode.usedWildCard);
			Assert.Equal(1, Cards.userWildCards.wildCards.Single().uses);

			// A gold score card adds 15%: four 16s make 64, scored 64 + 10.
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			BoardBehaviour.Me.SetTile(2, 3, 16);
			BoardBehaviour.Me.SetTile(3, 2, 16);
			BoardBehaviour.Me.SetTile(3, 1, 16);
			BoardBehaviour.Me.SetTile(4, 5, 16);
			WorldInput.Tap(WorldInput.FindActive("Tile 4,5"));
			Engine.Run(0.5f);
			WorldInput.Tap(WorldInput.FindActive("Tile 2,2"));
			Assert.True(Engine.RunUntil(() => BoardBehaviour.Me.GetTileBehaviour(2, 2).CurrentValue == 64, 5f));
			Engine.Run(1f);
			Assert.Equal(74, GUtility.Me.ElriLioScore);
		}
	}
}
