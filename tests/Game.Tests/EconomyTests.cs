/*
 * Runs xUnit tests that drive the whole game through the engine harness. They cover the saved card
 * collection, chest buying and opening, the coin shop, card choice and effects in a classic game,
 * the daily bonus, free coins, reward popup credits, game-over sharing, level-up rewards and the
 * card store filters. Every test calls Boot near its start, and the daily bonus test calls Restart
 * to quit and boot again so saved data is read back. Each test acts through presses, drags and
 * world taps, advances simulated time with Run or RunUntil, then asserts on store counts, labels,
 * files and window visibility. Classic games start through the BoardTests helpers wrapped by
 * StartClassic.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using WildCards;
using Xunit;

namespace GameTests
{
	public class EconomyTests : TestGame
	{
		/// <summary>
		/// Read on every use rather than cached, so after a new boot it returns that boot's
		/// handler.
		/// </summary>
		static WildCardsHandler Cards { get { return WildCardsHandler.instance; } }

		static void Boot()
		{
			// Clearing the static instance makes the wait below succeed only once the new boot has
			// created its own handler, not on one left from an earlier boot.
			WildCardsHandler.instance = null;
			// Setting the callback to null drops every subscriber registered during an earlier
			// boot.
			WildCardsHandler.OnAvailableCardsUpdate = null;
			Engine.Boot("Init");
			// Waits up to 20 simulated seconds for the handler and the "menu" state. The assert
			// fails the test if they never arrive.
			Assert.True(Engine.RunUntil(() => Cards != null && Core.States.Active != null && Core.States.Active.Key == "menu", 20f));
			// Gives the menu one more simulated second before the test starts acting.
			Engine.Run(1f);
		}

		[Fact]
		public void TheCardCollectionIsSavedOnEachChangeAndLoadedAtTheNextStart()
		{
			Boot();
			// The second add, a different card type of the same mode and rarity, must be refused.
			Assert.True(Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 2)));
			Assert.False(Cards.AddWildCard(new UserWildCard(eCardType.FreeBomb, eCardMode.Classic, eRarity.Gold, 1)));
			Engine.Quit();

			Boot();
			var card = Assert.Single(Cards.userWildCards.wildCards);
			// This passes although the expected card has 0 uses and the loaded one has 2, so card
			// equality ignores uses. The next line checks uses on its own.
			Assert.Equal(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 0), card);
			Assert.Equal(2, card.uses);
			Assert.NotNull(Cards.GetWildCardTexture(card));
		}
	
		[Fact]
		public void AChestBoughtWithCoinsAfterConfirmingOpensToItsCards()
		{
			Boot();
			// 150 coins, and the HUD later shows 50, so the chest costs 100.
			Core.Store.AddCurrency("coins", 150);
			Press("CardsStore");
			Engine.Run(1f);
			// The first Buy only asks for confirmation. Nothing is charged until Button1 is
			// pressed.
			Press("Chest0/Buy");
			Assert.True(Core.UI.GetWindow("MessageDialog").IsVisible);
			Press("Button1");
			Assert.Equal("50", UIInput.FindActive("ExtendedCurrencyHUD/Coins/Count").GetComponent<Valtanix.UI.Label>().text);
			Assert.Equal(1, Core.Store.GetItemCount("chest_00"));

			// With one chest owned, Buy opens it instead of buying another.
			Press("Chest0/Buy");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("openChest").IsVisible, 3f));
			Engine.Run(3f);
			// Six presses: one for each of the five cards and one for the avatar.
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
			// With no coins, Buy leads to the SoftShop and no chest is added.
			Press("Chest0/Buy");
			Assert.True(Engine.RunUntil(() => Core.UI.GetWindow("SoftShop").IsVisible, 3f));
			Assert.Equal(0, Core.Store.GetItemCount("chest_00"));

			Press("coins_pack_01");
			Engine.Run(2f);
			// The paid pack gives nothing, so coins stay at 0.
			Assert.Equal(0, Core.Store.GetCurrencyCount("coins"));

			Press("WatchVideo");
			Engine.Run(5f);
			// Only the video credits coins, 200 in all, and the HUD label follows the store.
			Assert.Equal(200, Core.Store.GetCurrencyCount("coins"));
			Assert.Equal("200", UIInput.FindActive("ExtendedCurrencyHUD/Coins/Count").GetComponent<Valtanix.UI.Label>().text);
			// Back in the card store, with its back button.
			Press("CloseShop");
			Press("BackHUD/Back");
			Assert.True(Engine.RunUntil(() => Visible("MainMenuWindow"), 3f));
		}

		/// <summary>Classic after the tutorial was skipped once, started from its tile and the ranking window.</summary>
		static void StartClassic()
		{
			BoardTests.SkipTheTutorial();
			BoardTests.Open("Classic");
		}

		[Fact]
		public void ACardIsOfferedAtGameStartAndPickedFromTheChooseBoard()
		{
			Boot();
			Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 2));
			// A Brawl card is added so the check below can show that only Classic cards reach the
			// board.
			Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Brawl, eRarity.Gold, 1));
			StartClassic();
			Assert.True(Visible(AppModule.PickACardHUDName));
			Press("PickACard");
			Assert.True(Engine.RunUntil(() => Visible("WildCardChooseBoard"), 3f));
			// Only the mode's own cards: no filter leads to the brawl's.
			Assert.Null(UIInput.FindActive("FilterBrawl"));
			// Drags the offered card onto the drop area, which puts it in the slot.
			Assert.True(UIInput.Drag(UIInput.FindActive("DragSelectedCard(Clone)"), UIInput.FindActive("DropArea"), 10));
			Engine.Run(0.5f);
			var card = new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 0);
			// The card store opened over the board and closed leaves the card in the slot, unspent.
			Press("OpenCardsStore", 1f);
			Assert.True(Visible("cardsStore") && Visible("WildCardChooseBoard"));
			Press("cardsStore/Close", 1f);
			// Uses differ (0 against 2), but equality ignores uses, so this only checks type, mode
			// and rarity.
			Assert.Equal(card, WildCardChooseBoard.Ins.GetDroppedCard());
			// Uses still at 2 show that opening the store over the board spent nothing.
			Assert.Equal(2, Cards.userWildCards.wildCards.Single(c => c.mode == eCardMode.Classic).uses);
			Assert.True(Visible("BackHUD") && Visible(AppModule.CurrencyHUDName));
			// The back button closes the board as its start button does (no exit toast): the card applied, the game goes on.
			Press("BackHUD/Back");
			Assert.True(Engine.RunUntil(() => !Visible("WildCardChooseBoard"), 3f));
			Assert.Equal(card, GUtility.Me.CurPMode.usedWildCard);
			// Closing the board spends one use: 2 becomes 1.
			Assert.Equal(1, Cards.userWildCards.wildCards.Single(c => c.mode == eCardMode.Classic).uses);

			// A gold score card adds 15%: four 16s make 64, scored 64 + 10.
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			// Three 16s sit around (2,2). The fourth, at (4,5), is moved there by the two taps
			// below.
			BoardBehaviour.Me.SetTile(2, 3, 16);
			BoardBehaviour.Me.SetTile(3, 2, 16);
			BoardBehaviour.Me.SetTile(3, 1, 16);
			BoardBehaviour.Me.SetTile(4, 5, 16);
			// The first tap selects the tile at (4,5), the second sends it to (2,2).
			WorldInput.Tap(WorldInput.FindActive("Tile 4,5"));
			Engine.Run(0.5f);
			WorldInput.Tap(WorldInput.FindActive("Tile 2,2"));
			Assert.True(Engine.RunUntil(() => BoardBehaviour.Me.GetTileBehaviour(2, 2).CurrentValue == 64, 5f));
			Engine.Run(1f);
			Assert.Equal(74, GUtility.Me.ElriLioScore);
		}

		/// <summary>The bonus claimed from its window; when the server time came after the menu showed, the menu shows it on its next return.</summary>
		static void ClaimDailyBonus(int day, int coins)
		{
			if (!Engine.RunUntil(() => Visible(AppModule.DailyBonusWindowName), 2f))
			{
				// The round trip below only shows the window once server time has come in, so it
				// waits up to 10 seconds for it first.
				Assert.True(Engine.RunUntil(() => ServerTime.WasReceived, 10f));
				Press("CardsStore");
				Engine.Run(1f);
				Press("cardsStore/Close");
				Assert.True(Engine.RunUntil(() => Visible(AppModule.DailyBonusWindowName), 3f));
			}
			// The "Today" mark must sit on the given streak day.
			Assert.NotNull(UIInput.FindActive("Day" + day + "/Today"));
			Press("ClaimDailyBonus");
			Assert.True(Engine.RunUntil(() => Visible("RewardPopup"), 3f));
			Press("ClaimReward");
			Engine.Run(1f);
			Assert.Equal(coins, Core.Store.GetCurrencyCount("coins"));
		}

		static void Restart()
		{
			Engine.Quit();
			Boot();
		}

		[Fact]
		public void TheDailyBonusGivesTheDaysRewardAndStartsOverAfterAMissedDay()
		{
			Boot();
			BoardTests.SkipTheTutorial();
			ClaimDailyBonus(1, 200);
			Restart();
			// Booting again on the same day must not offer the bonus a second time.
			Assert.False(Visible(AppModule.DailyBonusWindowName));

			// The clock moved a day on: the second day's reward.
			DailyBonusManager.LastDailyBonus = DailyBonusManager.LastDailyBonus.AddDays(-1).AddMinutes(-1);
			Core.Data.SaveAll();
			Restart();
			// Coins add up: 200 from day 1 plus 750 from day 2 makes 950.
			ClaimDailyBonus(2, 200 + 750);

			// Two days on: the streak starts over.
			DailyBonusManager.LastDailyBonus = DailyBonusManager.LastDailyBonus.AddDays(-2);
			Core.Data.SaveAll();
			Restart();
			ClaimDailyBonus(1, 200 + 750 + 200);
		}

		[Fact]
		public void FreeCoinsAreClaimedWhenTheIntervalHasPassedWithACountdownBefore()
		{
			// The server time is asked for when the game comes to the front, at its start too.
			Boot();
			// The Claim button only appears once the free coins are ready, so the test waits up to
			// 3 seconds for it.
			Assert.True(Engine.RunUntil(() => UIInput.FindActive("FreeCoinsHUD/FreeCoins/Claim") != null, 3f));
			Press("FreeCoinsHUD/FreeCoins/Claim");
			Assert.True(Engine.RunUntil(() => Visible("RewardPopup"), 3f));
			Press("ClaimReward");
			Assert.Equal(250, Core.Store.GetCurrencyCount("coins"));
			var hud = Core.UI.GetWindow<FreeCoinsHUD>();
			Assert.False(hud.freeCoinsAvailable.activeSelf);
			Assert.True(hud.freeCoinsWaiting.activeSelf);
			// Just claimed, the next free coins are due in 3500 to 3600 seconds, and the label
			// shows 59 minutes.
			Assert.InRange(FreeCoinsManager.CheckStatus().secondsToNextFreeCoins, 3500, 3600);
			Assert.Matches(@"^59m \d+s$", hud.freeCoinsWaitingLabel.text);
		}

		[Fact]
		public void EachRewardTypeOfThePopupIsCredited()
		{
			Boot();
			var popup = Core.UI.GetWindow<RewardPopup>();
			// Shows the popup directly with a 30-coin reward rather than reaching it through play.
			popup.Show(RewardsConfig.RewardType.Coins, 30);
			Engine.Run(1f);
			Assert.True(popup.IsVisible);
			Assert.True(popup.coinsImage.activeSelf);
			Press("ClaimReward");
			Assert.Equal(30, Core.Store.GetCurrencyCount("coins"));
			// The coins image hides once the reward is claimed.
			Assert.False(popup.coinsImage.activeSelf);

			popup.ClaimReward(RewardsConfig.RewardType.Gems, 2, false);
			Assert.Equal(2, Core.Store.GetCurrencyCount("gems"));
			// A chest reward with value 2 is checked as one "chest_01" item.
			popup.ClaimReward(RewardsConfig.RewardType.Chest, 2, false);
			Assert.Equal(1, Core.Store.GetItemCount("chest_01"));
			// Card rewards take the rarity, cast to int, as their value.
			popup.ClaimReward(RewardsConfig.RewardType.Card, (int)eRarity.Silver, false);
			popup.ClaimReward(RewardsConfig.RewardType.MultiplayerCard, (int)eRarity.Gold, false);
			Assert.Contains(Cards.userWildCards.wildCards, c => c.rarity == eRarity.Silver);
			Assert.Contains(Cards.userWildCards.wildCards, c => c.rarity == eRarity.Gold && c.mode == eCardMode.Multiplayer);
			// The bronze avatar, as the daily bonus's fifth day gives it.
			popup.ClaimReward(RewardsConfig.RewardType.Avatar, (int)eRarity.Bronze, false);
			// The bronze avatar claimed above is avatar id 2. The popup shows that avatar's
			// texture.
			Assert.True(ZENVINIA.VanityItemsManager.IsVanityItemUnlocked("avatars", 2));
			Assert.Same(ZENVINIA.Betting.config.avatarsGroup.items.Find(a => a.id == 2).itemSprite.texture, popup.avatarImage.texture);
			// With no bronze avatar left to win, a bronze card is given instead.
			int cards = Cards.GetTotalUserCardsCount();
			// Bronze uses are summed before the second claim so the fallback card can be measured.
			int bronzeUses = Cards.userWildCards.wildCards.FindAll(c => c.rarity == eRarity.Bronze).Sum(c => c.uses);
			popup.ClaimReward(RewardsConfig.RewardType.Avatar, (int)eRarity.Bronze, false);
			Assert.Equal(cards + 1, Cards.GetTotalUserCardsCount());
			// The fallback adds exactly one card and one bronze use.
			Assert.Equal(bronzeUses + 1, Cards.userWildCards.wildCards.FindAll(c => c.rarity == eRarity.Bronze).Sum(c => c.uses));
		}

		[Fact]
		public void AfterAGameOverTheScreenshotIsWrittenAndSharedWithTheScore()
		{
			var shared = new System.Collections.Generic.List<string>();
			// Registered before Boot so that any share-panel log line from the whole run is
			// collected.
			Engine.Logged += (type, text) => { if (text.StartsWith("PluginManager: share panel")) shared.Add(text); };
			Boot();
			StartClassic();
			// Starts the game-over coroutine directly, with the board-fill reason, instead of
			// filling the board.
			BoardBehaviour.Me.StartCoroutine(BoardBehaviour.Me.GameOver(true, GameOverReason.BoardFill));
			Engine.Run(1f);
			Press("EndGame");
			// Both screenshots are written under DataDir, the game-over image within 5 seconds.
			Assert.True(Engine.RunUntil(() => System.IO.File.Exists(System.IO.Path.Combine(DataDir, "share_gameover_image.png")), 5f), "screenshot");
			Assert.True(System.IO.File.Exists(System.IO.Path.Combine(DataDir, "share_gameplay.png")));
			Assert.True(Engine.RunUntil(() => Visible(AppModule.GameOverWindowName), 30f), "game over window");
			Press("GameOverWindow/Share");
			Engine.Run(1f);
			// One press of Share must log exactly one share-panel line.
			Assert.Single(shared);
		}

		[Fact]
		public void TheGameThatCompletesALevelShowsTheLevelUpWindowAndPaysItsRewards()
		{
			Boot();
			StartClassic();
			// Level 1 was reached in an earlier game whose level-up was left uncollected.
			Core.Data.GetProperty<int>("PlayerExperience").Value = 295;
			ZENVINIA.LevelUpManager.AddCollectedLevelUp(0);
			BoardBehaviour.Me.StartCoroutine(BoardBehaviour.Me.GameOver(true, GameOverReason.BoardFill));
			Engine.Run(1f);
			Press("EndGame");
			Assert.True(Engine.RunUntil(() => Visible("LevelUpWindow"), 30f));
			// The visible level is 2, yet the first window shows level 1, the uncollected one.
			Assert.Equal(2, ZENVINIA.LevellingManager.visibleLevel);
			Assert.Equal("1", UIInput.FindActive("LevelUpWindow/lvlLabel").GetComponent<Valtanix.UI.Label>().text);
			int coins = Core.Store.GetCurrencyCount("coins");
			Press("LevelUpWindow/OK");
			// Each level-up window's OK pays 1000 coins.
			Assert.Equal(coins + 1000, Core.Store.GetCurrencyCount("coins"));
			// The next level's window follows the first one's close.
			Assert.True(Engine.RunUntil(() => Visible("LevelUpWindow"), 3f));
			Assert.Equal("2", UIInput.FindActive("LevelUpWindow/lvlLabel").GetComponent<Valtanix.UI.Label>().text);
			Press("LevelUpWindow/OK");
			Assert.False(Visible("LevelUpWindow"));
			// Two windows: 2000 coins in all, plus 2 gems, and no level-up is left pending.
			Assert.Equal(coins + 2000, Core.Store.GetCurrencyCount("coins"));
			Assert.Equal(2, Core.Store.GetCurrencyCount("gems"));
			Assert.Empty(ZENVINIA.LevelUpManager.collectedLevelUps);
		}

		[Fact]
		public void TheFiltersShowTheCardsOfOneModeAndRarityAndACardZooms()
		{
			Boot();
			Cards.AddWildCard(new UserWildCard(eCardType.ScoreGain, eCardMode.Classic, eRarity.Gold, 1));
			Cards.AddWildCard(new UserWildCard(eCardType.FreeUndos, eCardMode.Classic, eRarity.Bronze, 1));
			Cards.AddWildCard(new UserWildCard(eCardType.FreeBomb, eCardMode.Multiplayer, eRarity.Bronze, 1));
			Press("CardsStore");
			Assert.True(Engine.RunUntil(() => Visible("cardsStore"), 3f));
			// No Extreme filter is shown.
			Assert.Null(UIInput.FindActive("FilterExtreme"));
			Press("FilterMultiplayer");
			// Once the Multiplayer filter is on, no Gold filter is shown.
			Assert.Null(UIInput.FindActive("FilterGold"));
			Assert.Equal(new[] { eCardType.FreeBomb }, Scrolled());
			Press("FilterClassic");
			// Classic plus Gold leaves only the gold ScoreGain. The bronze FreeUndos card is
			// filtered out.
			Press("FilterGold");
			Assert.Equal(new[] { eCardType.ScoreGain }, Scrolled());
			// The gold rarity filter reads as on when it is asked for with mode None.
			Assert.True(FiltersContainer.GetFilterState(eCardMode.None, eRarity.Gold));

			Press("Card(Clone)");
			Assert.True(Visible("ZoomWildCardWindow"));
			Assert.NotNull(Core.UI.GetWindow<ZoomWildCardWindow>().zoomedWildCard.texture);
			// A touch anywhere on the screen closes it.
			InputState.Press(new Vector2(540f, 960f));
			Engine.Frame();
			InputState.Release();
			Assert.True(Engine.RunUntil(() => !Visible("ZoomWildCardWindow"), 3f));
		}

		static eCardType[] Scrolled()
		{
			// Takes the card types of active scroll elements that hold a card. The filter tests
			// only compare one-element arrays, so the order found does not matter.
			return Object.FindObjectsOfType<WildCardScrollElement>().Where(e => e.gameObject.activeInHierarchy && e.userWildCard != null).Select(e => e.userWildCard.type).ToArray();
		}

		[Fact]
		public void CardsInPlayGiveFreePowerUpsFewerNewTilesAndMoreCoins()
		{
			Boot();
			StartClassic();
			// The Undo button in the HUD, as opposed to any other Undo power-up button.
			var undo = Object.FindObjectsOfType<PowerUpButton>().First(b => b.powerupType == PowerUpButton.ePowerUpType.Undo && b.isHUDButton);
			// The card is applied directly, without going through the choose board.
			Cards.UseWildCard(new UserWildCard(eCardType.FreeUndos, eCardMode.Classic, eRarity.Gold, 1));
			Engine.Run(0.5f);
			// The label lies in the object that hides when the free uses are gone.
			Assert.Equal("x3", undo.transform.Find("freeUsesObject/freeUsesLabel").GetComponent<Valtanix.UI.Label>().text);

			// An epic card of fewer new tiles leaves one new tile a move: the next values shown after a move.
			Cards.UseWildCard(new UserWildCard(eCardType.LessNewTiles, eCardMode.Classic, eRarity.Epic, 1));
			BoardBehaviour.Me.RemoveAllTiles();
			Engine.Run(0.2f);
			BoardBehaviour.Me.SetTile(4, 5, 1);
			WorldInput.Tap(WorldInput.FindActive("Tile 4,5"));
			Engine.Run(0.5f);
			WorldInput.Tap(WorldInput.FindActive("Tile 0,0"));
			Engine.Run(3f);
			// After one move, the preview of next values holds a single image.
			Assert.Single(BoardBehaviour.Me.NextVals.GetComponentsInChildren<UnityEngine.UI.Image>());

			// A gold coins card adds 30% to the coins of the game.
			Cards.UseWildCard(new UserWildCard(eCardType.CoinsGain, eCardMode.Classic, eRarity.Gold, 1));
			// With 100 coins awarded, the 30% gold card makes the game's coins 130.
			GUtility.Me.CurPMode.CoinAwarded = 100;
			BoardBehaviour.Me.StartCoroutine(BoardBehaviour.Me.GameOver(true, GameOverReason.BoardFill));
			Engine.Run(1f);
			Press("EndGame");
			// Waits up to 10 seconds after EndGame for the earned coins to be set.
			Assert.True(Engine.RunUntil(() => GUtility.Me.CoinEarned > 0, 10f));
			Assert.Equal(130, GUtility.Me.CoinEarned);
		}
	}
}
