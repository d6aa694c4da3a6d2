/*
 * Builds the economy's interface in code, in three passes, one per scene. BuildInit fills the Init
 * scene's root with the objects meant to outlive scenes: the card handler and its samples, the
 * reward icons, one canvas holding the shared windows, and the share manager. BuildMenu and
 * BuildGame then add their scene's own windows. BuildGame looks up the choose board that BuildInit
 * creates, so the Init pass comes first. The methods marked ResourceBuilder build prefabs for the
 * resource paths below, and windows hold those paths as strings rather than the objects.
 */
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;
using Valtanix.UI;
using Button = UnityEngine.UI.Button;
using WildCards;

/// <summary>
/// The views of the economy: wild cards, chests, shop, rewards, daily bonus, free coins, level-up
/// and sharing.
/// </summary>
public static class EconomyViews
{
	/// <summary>
	/// Each path is used twice: it is stored in a window's field, and it keys the ResourceBuilder
	/// method that makes that prefab, so changing one place changes both.
	/// </summary>
	const string CardRewardPrefab = "Prefabs/ChestCardReward";
	const string AvatarRewardPrefab = "Prefabs/ChestAvatarReward";
	const string LevelUpElement = "Prefabs/LevelUpReward";
	const string DailyBonusMail = "Mails/DailyBonus";

	/// <summary>
	/// Builds the economy's objects that live across scenes, under the Init scene's root: the card
	/// handler with its samples and render camera, and the windows that the menu and the game
	/// both open (card store, choose board, shop, chest, rewards, level-up, zoom).
	/// </summary>
	public static void BuildInit(Transform root)
	{
		// Cards come first, so the handler's samples and render camera exist before any card
		// window is built.
		BuildCards(root);
		var rewardsConfig = View.Add<RewardsConfig>(root, "RewardsConfig");
		rewardsConfig.rewardsIcon = new RewardsConfig.RewardsIconsDictionary();
		// One icon entry per RewardType value, loaded from "Sprites/Rewards/" plus the value's
		// name. Resources.Load gives null for a missing sprite, and the entry is still added.
		foreach (RewardsConfig.RewardType type in System.Enum.GetValues(typeof(RewardsConfig.RewardType)))
		{
			rewardsConfig.rewardsIcon.Add(type, new RewardsConfig.RewardSprite { sprite = Resources.Load<Sprite>("Sprites/Rewards/" + type), prefAspect = 1f, prefScale = 1f });
		}
		View.Add<DailyBonusWrapper>(root, "DailyBonusMail").prefab = DailyBonusMail;
		// Every shared window below hangs under this single canvas on the Init root.
		var canvas = View.Add<Canvas>(root, "EconomyCanvas").transform;
		BuildCardsStore(canvas);
		BuildChooseBoard(canvas);
		BuildOpenChest(canvas);
		BuildShop(canvas);
		var popup = View.Window<RewardPopup>(canvas, "RewardPopup");
		popup.text = View.Label(popup.transform, "Text", "Reward");
		View.Fill(popup);
		// Claiming the reward only hides the popup.
		View.Button<Button>(popup.transform, "ClaimReward", popup, "Hide");
		View.Fill(View.Window<ZoomWildCardWindow>(canvas, "ZoomWildCardWindow"));
		BuildLevelUp(canvas);
		// The share manager takes the root, not the canvas, because its layout brings its own
		// camera and canvas.
		BuildShare(root);
	}

	/// <summary>
	/// Builds the economy's windows under the menu scene's canvas: the coins HUD that the shop
	/// hides under itself, and the daily bonus.
	/// </summary>
	public static void BuildMenu(Transform canvas)
	{
		View.Fill(View.Window<CurrencyHud>(canvas, AppModule.CurrencyHUDName));
		BuildDailyBonus(canvas);
	}

	/// <summary>
	/// Builds the economy's windows under the game scene's canvas, with the currency bar and the
	/// back button that the shop shows over itself.
	/// </summary>
	public static void BuildGame(Transform canvas)
	{
		SettingsViews.Currencies(canvas);
		SettingsViews.Back(canvas);
		var hud = View.Window<PickACardHud>(canvas, AppModule.PickACardHUDName);
		// The HUD's object is given a RectTransform in place of its plain Transform.
		hud.gameObject.AddComponent<RectTransform>();
		hud.visibleDuration = 20f;
		hud.topDownDecayMaterial = new Material((Shader)null);
		hud.timer = View.Label(hud.transform, "Timer");
		// Two sets of elements, for default games and for multiplayer ones; UIElements builds each
		// one hidden.
		hud.defaultUI = UIElements(hud.transform, "Default");
		hud.multiplayerUI = UIElements(hud.transform, "Multiplayer");
		// The game over window's share button.
		var gameOver = canvas.Find(AppModule.GameOverWindowName);
		// The share button is added only when the canvas already holds a game over window;
		// otherwise this step is skipped.
		if (gameOver != null)
		{
			var share = View.Add<Valtanix.Effects.Effect>(gameOver, "Share").gameObject.AddComponent<ShareButton>();
			share.onClick.AddPersistentListener(share, "ButtonPressed");
		}
		// The HUD is the button that opens the choose board.
		View.Button<Button>(hud.defaultUI.mainObject.transform, "PickACard", Core.UI.GetWindow<WildCardChooseBoard>(), "Show");
	}

	/// <summary>
	/// Builds one inactive holder with the given name, and the HUD's title, timer, card icons and
	/// rarity bar as its children.
	/// </summary>
	static PickACardHud.UIElements UIElements(Transform parent, string name)
	{
		var main = new GameObject(name);
		main.transform.SetParent(parent, false);
		main.SetActive(false);
		return new PickACardHud.UIElements {
			mainObject = main,
			title = View.Label(main.transform, "Title", "PickACard"),
			timer = View.Label(main.transform, "Timer"),
			selectedCardIcon = View.Add<RawImage>(main.transform, "SelectedCardIcon"),
			defaultCardIcon = View.Add<Image>(main.transform, "DefaultCardIcon").gameObject,
			rarityBar = View.Add<Image>(main.transform, "RarityBar")
		};
	}

	static void BuildCards(Transform root)
	{
		// The render camera and canvas are built inactive. The canvas scales against a 1080 by
		// 1920 portrait reference.
		var render = View.Add<RenderUiTexture>(root, "RenderUiTexture");
		render.renderCamera = View.Add<Camera>(render.transform, "RenderCamera");
		render.renderCamera.gameObject.SetActive(false);
		render.renderCanvas = View.Add<Canvas>(render.transform, "RenderCanvas");
		render.renderCanvasScaler = render.renderCanvas.gameObject.AddComponent<CanvasScaler>();
		render.renderCanvasScaler.referenceResolution = new Vector2(1080f, 1920f);
		render.renderCanvas.gameObject.SetActive(false);

		var handler = View.Add<WildCardsHandler>(root, "WildCardsHandler");
		// Three card samples: full size at 300 by 420, small at exactly half that, and a 100 by
		// 100 icon. Each sample's RectTransform comes back through the out parameter into the
		// handler's matching field.
		handler.cardSample = CardSample(handler.transform, "CardSample", new Vector2(300f, 420f), out handler.sampleRectTransform);
		handler.smallCardSample = CardSample(handler.transform, "SmallCardSample", new Vector2(150f, 210f), out handler.smallSampleRectTransform);
		handler.cardIconSample = CardSample(handler.transform, "CardIconSample", new Vector2(100f, 100f), out handler.iconSampleRectTransform);
	}

	static CardScript CardSample(Transform parent, string name, Vector2 size, out RectTransform rect)
	{
		rect = View.Add<RectTransform>(parent, name);
		rect.sizeDelta = size;
		var card = View.Fill(rect.gameObject.AddComponent<CardScript>());
		card.bars = new[] { View.Add<Image>(card.transform, "Bar") };
		// The sample is deactivated only after its parts are in place.
		rect.gameObject.SetActive(false);
		return card;
	}

	/// <summary>
	/// A card list with its filters: one per mode where the player may browse the modes, one per rarity.
	/// </summary>
	static WildCardScroller Scroller(Transform parent, bool modeFilters)
	{
		var scroller = View.Add<WildCardScroller>(parent, "WildCardScroller");
		scroller.scrollRectSnap = View.Add<ScrollRectSnap>(scroller.transform, "Scroll");
		scroller.scrollRectSnap.gameObject.AddComponent<RectTransform>();
		var sample = View.Add<WildCardScrollElement>(scroller.transform, "Card");
		sample.gameObject.AddComponent<RectTransform>();
		sample.wildCardImage = sample.gameObject.AddComponent<RawImage>();
		// The card takes the press, so that its click (zoom) is its own and not its window's.
		sample.gameObject.AddComponent<Button>();
		sample.gameObject.SetActive(false);
		scroller.elementSample = sample;

		scroller.filtersContainer = View.Add<FiltersContainer>(scroller.transform, "Filters");
		scroller.filtersContainer.listFilterButtons = new System.Collections.Generic.List<FilterButton>();
		// When modeFilters is false the loop's condition fails at once, so no mode filters are
		// made. Otherwise there is one filter for each mode from Classic up to, but not including,
		// JokerMode.
		for (var mode = eCardMode.Classic; modeFilters && mode < eCardMode.JokerMode; mode++)
		{
			Filter(scroller.filtersContainer, mode.ToString(), mode, eRarity.None);
		}
		// Rarities run from Bronze up to Diamond; Diamond itself gets no filter.
		for (var rarity = eRarity.Bronze; rarity < eRarity.Diamond; rarity++)
		{
			Filter(scroller.filtersContainer, rarity.ToString(), eCardMode.None, rarity);
		}
		return scroller;
	}

	static void Filter(FiltersContainer container, string name, eCardMode mode, eRarity rarity)
	{
		// The button sits in its own holder: EnableFilter switches the parent.
		var holder = new GameObject(name);
		holder.transform.SetParent(container.transform, false);
		// The lookup on the next line expects View.Button to have given the button a child named
		// "Label".
		var button = View.Button<FilterButton>(holder.transform, "Filter" + name);
		button.transform.Find("Label").GetComponent<Label>().SetText(name);
		button.onClick.AddPersistentListener(button, "ButtonPressed");
		button.filterType1 = mode;
		button.filterType2 = rarity;
		button.selectImage = View.Add<Image>(button.transform, "Selected");
		container.listFilterButtons.Add(button);
	}

	static void BuildCardsStore(Transform canvas)
	{
		var store = View.Window<CardsStoreModal>(canvas, "cardsStore");
		store.wildCardScroller = Scroller(store.transform, true);
		// Four chests, each with ID equal to its index and item key "chest_0" plus the index; for
		// example, index 2 gives "chest_02".
		store.chests = new ChestShopElement[4];
		for (int i = 0; i < store.chests.Length; i++)
		{
			var chest = View.Add<ChestShopElement>(store.transform, "Chest" + i);
			chest.ItemType = "chest_0" + i;
			chest.ID = i;
			chest.DefaultCurreny = "coins";
			chest.AvailableContent = new GameObject("AvailableContent");
			chest.AvailableContent.transform.SetParent(chest.transform, false);
			chest.AvailableAmount = View.Label(chest.AvailableContent.transform, "AvailableAmount");
			chest.Price = View.Label(chest.transform, "Price");
			// BlockLockView.BuildMenu finds this button by the name "Buy" on chests[0] for its
			// tutorial step, so renaming it breaks that lookup.
			View.Button<Valtanix.UI.Button>(chest.transform, "Buy", chest, "Click");
			store.chests[i] = chest;
		}
		View.Button<Button>(store.transform, "Close", store, "Close");
	}

	static void BuildChooseBoard(Transform canvas)
	{
		var board = View.Window<WildCardChooseBoard>(canvas, "WildCardChooseBoard");
		// The board offers the cards of the mode about to start only.
		board.wildCardScroller = Scroller(board.transform, false);
		board.dropArea = View.Add<DropRectTransform>(board.transform, "DropArea");
		board.dropArea.gameObject.AddComponent<RectTransform>();
		// The dragged card is an inactive child of the board, which the board copies or shows
		// while a card is dragged.
		board.prefDragSelectedCard = DragSelectedCardPrefab(board.transform);
		board.cardsNumber = View.Label(board.transform, "CardsNumber");
		board.gameModeNameLabel = View.Label(board.transform, "GameModeName");
		View.Button<Button>(board.transform, "StartGame", board, "StartGameButton");
		View.Button<Button>(board.transform, "OpenCardsStore", board, "OpenCardsStoreButton");
	}

	static GameObject DragSelectedCardPrefab(Transform parent)
	{
		var image = View.Add<RawImage>(parent, "DragSelectedCard");
		image.gameObject.AddComponent<RectTransform>();
		image.gameObject.AddComponent<DragSelectedCard>().cardImage = image;
		image.gameObject.SetActive(false);
		return image.gameObject;
	}

	static void BuildOpenChest(Transform canvas)
	{
		var chest = View.Window<OpenChestWindow>(canvas, "openChest");
		chest.cardRewardPrefab = CardRewardPrefab;
		chest.avatarRewardPrefab = AvatarRewardPrefab;
		View.Fill(chest);
		// Five booster sprites, named booster_1 to booster_5; index i loads the sprite numbered i
		// + 1.
		chest.BoosterSprites = new Sprite[5];
		for (int i = 0; i < chest.BoosterSprites.Length; i++)
		{
			chest.BoosterSprites[i] = Resources.Load<Sprite>("Sprites/Items/booster_" + (i + 1));
		}
		// The chest's flash starts hidden.
		chest.flash.gameObject.SetActive(false);
	}

	[ResourceBuilder(CardRewardPrefab)]
	static GameObject CardReward()
	{
		return ChestRewardPrefab("CardReward");
	}

	[ResourceBuilder(AvatarRewardPrefab)]
	static GameObject AvatarReward()
	{
		return ChestRewardPrefab("AvatarReward");
	}

	static GameObject ChestRewardPrefab(string name)
	{
		var go = new GameObject(name);
		// The object stays inactive while it is built. Unity delays Awake on an inactive object,
		// so ChestReward's fields are all set before it wakes when the object is activated at the
		// end.
		go.SetActive(false);
		var reward = go.AddComponent<ChestReward>();
		View.Fill(reward);
		// This relies on View.Fill having filled in rotableContent; the renderer and the Open
		// button both hang under it.
		reward.renderer = reward.rotableContent.AddComponent<MeshRenderer>();
		reward.renderer.material = new Material((Shader)null);
		reward.button = View.Button<Valtanix.UI.Button>(reward.rotableContent.transform, "Open", reward, "Open");
		go.SetActive(true);
		return go;
	}

	static void BuildShop(Transform canvas)
	{
		var shop = View.Window<InAppShopWindow>(canvas, "SoftShop");
		shop.WatchVideoValue = View.Label(shop.transform, "WatchVideoValue");
		shop.videoButton = View.Button<Button>(shop.transform, "WatchVideo", shop, "VideoButton").gameObject;
		// Coins and gems each get a panel of their own, with their own item prefix and default
		// currency.
		shop.coinsPanel = CurrencyPanel(shop, "Coins", "coins_pack_0", "coins");
		shop.gemsPanel = CurrencyPanel(shop, "Gems", "gems_pack_0", "gems");
		View.Button<Button>(shop.transform, "CoinsTab", shop, "ShowCoinsPanel");
		View.Button<Button>(shop.transform, "GemsTab", shop, "ShowGemsPanel");
		View.Button<Button>(shop.transform, "CloseShop", shop, "Hide");
		View.Fill(shop);
	}

	static InAppShopWindow.CurrencyPanel CurrencyPanel(InAppShopWindow shop, string name, string itemPrefix, string currency)
	{
		var main = new GameObject(name + "Panel");
		main.transform.SetParent(shop.transform, false);
		var selection = new GameObject(name + "Selection");
		selection.transform.SetParent(shop.transform, false);
		// Five purchase buttons per panel, keyed by the prefix plus i + 1; for example, the first
		// coins button is "coins_pack_01" and the last gems button is "gems_pack_05".
		var buttons = new GameObject[5];
		for (int i = 0; i < buttons.Length; i++)
		{
			var iap = View.Add<Valtaro.IapButton>(main.transform, itemPrefix + (i + 1));
			iap.itemKey = itemPrefix + (i + 1);
			iap.DefaultCurreny = currency;
			iap.productValueLabel = View.Label(iap.transform, "Value");
			iap.productPriceLabel = View.Label(iap.transform, "Price");
			iap.currencyIcon = View.Add<Image>(iap.transform, "Icon");
			buttons[i] = iap.gameObject;
		}
		// The dimmer list is an empty array rather than null.
		return new InAppShopWindow.CurrencyPanel { mainObject = main, selection = selection, priceButtons = buttons, inappsDimmer = new GameObject[0] };
	}

	static void BuildLevelUp(Transform canvas)
	{
		// Active in its scene so that it wakes and takes level-ups while hidden.
		var window = View.Window<LevelUpWindow>(canvas, "LevelUpWindow", true);
		// The window is built active but flagged to hide itself at start.
		window.hiddenAtStart = true;
		window.predefinedRewards = new LevelUpWindow.LevelRewardsDictionary();
		window.levelUpElement = LevelUpElement;
		window.dimmerEffect = View.Add<Valtanix.Effects.Effect>(window.transform, "Dimmer");
		View.Fill(window);
		View.Button<Button>(window.transform, "OK", window, "OKButton");
		View.Button<Button>(window.transform, "CollectAndShare", window, "CollectAndShareButton");
	}

	[ResourceBuilder(LevelUpElement)]
	static GameObject LevelUpReward()
	{
		// With a null parent the reward is a root object of its own, as a prefab needs to be.
		var reward = View.Add<RectTransform>(null, "LevelUpReward").gameObject.AddComponent<LevelUpReward>();
		reward.label = View.Label(reward.transform, "Label");
		reward.icon = View.Add<Image>(reward.transform, "Icon");
		return reward.gameObject;
	}

	/// <summary>
	/// The week of daily rewards with the claim button: the window that the menu shows when the
	/// bonus is due, and the same content as a mail.
	/// </summary>
	static void BuildDailyBonus(Transform canvas)
	{
		// The daily bonus window and the mail prefab get the same content from DailyBonus.
		DailyBonus(View.Window<HudWindow>(canvas, AppModule.DailyBonusWindowName).transform);
	}

	[ResourceBuilder(DailyBonusMail)]
	static GameObject DailyBonusMailPrefab()
	{
		var mail = View.Add<RectTransform>(null, "DailyBonus");
		DailyBonus(mail);
		return mail.gameObject;
	}

	static void DailyBonus(Transform parent)
	{
		var holder = new GameObject("Days");
		// The holder stays inactive until the manager's arrays and claim button are set, and is
		// activated at the end, so the manager wakes with everything in place.
		holder.SetActive(false);
		holder.transform.SetParent(parent, false);
		var manager = holder.AddComponent<DailyBonusManager>();
		// Seven days; each array is indexed by the day's number minus one.
		manager.mask = new GameObject[7];
		manager.frame = new GameObject[7];
		manager.check = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			var day = View.Label(holder.transform, "Day" + (i + 1));
			// Each day's label shows its number, 1 to 7.
			day.SetTextDirectly((i + 1).ToString());
			manager.mask[i] = View.Add<Image>(day.transform, "Mask").gameObject;
			manager.frame[i] = View.Label(day.transform, "Today", "Today").gameObject;
			manager.check[i] = View.Label(day.transform, "Claimed", "Claimed").gameObject;
		}
		manager.claimButton = View.Button<Valtanix.UI.Button>(holder.transform, "ClaimDailyBonus", manager, "ClaimButton");
		holder.SetActive(true);
	}

	/// <summary>
	/// The share manager with the game over layout (version 2: the board's screenshot and the
	/// score), drawn by its own camera.
	/// </summary>
	static void BuildShare(Transform root)
	{
		var share = View.Add<ShareManager>(root, "ShareManager");
		var layout = View.Add<ShareGameplayLayout>(share.transform, "GameOverLayout");
		// The layout keeps version 2, the board's screenshot with the score, as its docs above
		// say.
		layout.layoutVersion = 2;
		layout.scoreLabel = View.Label(layout.transform, "Score");
		layout.camera = View.Add<Camera>(layout.transform, "Camera");
		layout.canvas = View.Add<Canvas>(layout.transform, "Canvas");
		layout.background = View.Add<Image>(layout.canvas.transform, "Background");
		layout.gameplayScreenshotImage = View.Add<Image>(layout.canvas.transform, "Gameplay");
		// The layout is built inactive and is the only entry in the manager's share layouts.
		layout.gameObject.SetActive(false);
		share.shareLayouts = new System.Collections.Generic.List<ShareLayout> { layout };
	}
}
