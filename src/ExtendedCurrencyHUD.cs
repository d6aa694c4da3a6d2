/*
 * Drives a HUD with coin, gem and card-store buttons. Each button handler first checks a shared
 * static input-block deadline, then hides the in-app shop if it has focus or switches its tab,
 * opens the target window, and finally calls LevelElement.BlockInputs. The deadline is static, so
 * BlockInputs calls from other windows, such as the in-app shop after a purchase, also silence
 * these buttons. Before showing, the HUD refreshes the total card count and hides the card button
 * during the gameplay, tutorial and game-over states. Once shown, it may start the card icon
 * animation when the store holds any of four chest items.
 */
using Valtanix;
using Valtanix.UI;
using UnityEngine.UI;
using UnityEngine;
using ZENVINIA;
using ElriLio;
using WildCards;

/// <summary>
/// Расширенный HUD (коины, гемы и кнопка карт).
/// </summary>
public class ExtendedCurrencyHUD : HudWindow
{
	#region Fields

	/// <summary>
	/// Блокировка входа. Используется для того, чтобы игрок не проскакивал через окна.
	/// </summary>
	private static float blockInputsTime = 0;

	/// <summary>
	/// Окно настроек.
	/// </summary>
	private IWindow settingsWindows;

	/// <summary>
	/// Окно кард стора.
	/// </summary>
	private IWindow cardsStoreModal;

	/// <summary>
	/// Лейбл, который отображает общее количество карт игрока.
	/// </summary>
	public Label cardsCountLabel;

    public IconAnimation cardsAnimation;
	public GameObject cardButtonObj;

	public Image gemsIcon;
	public Image coinsIcon;
	#endregion

	public static void BlockInputs(float blockTime)
	{
		// Stores an absolute deadline, not a duration. Called at 10.0 s since level load with 0.6,
		// it sets 10.6, and every handler below returns early while timeSinceLevelLoad is still
		// below that. A later call overwrites the deadline even if the new one is earlier.
		blockInputsTime = Time.timeSinceLevelLoad + blockTime;
	}

	protected override void OnWillShow()
	{
		base.OnWillShow();
		cardsCountLabel.SetTextDirectly(WildCards.WildCardsHandler.instance.GetTotalUserCardsCount().ToString());
		// The card button is hidden in the Gameplay, Tutorial and Gameover states and shown in any
		// other state; checking activeSelf first avoids calling SetActive when the object already
		// matches.
		if(Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay ||Singleton<GUtility>.Me.GameStatus == GamePlayState.Tutorial||Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameover)
		{
			if(cardButtonObj.activeSelf)
				cardButtonObj.SetActive(false);
		}
		else
		{
			if(!cardButtonObj.activeSelf)
				cardButtonObj.SetActive(true);
		}
	}

	protected override void OnShown()
	{
		base.OnShown();
		// The card animation starts only when all of these hold: the card store is not visible, at
		// least one chest item is owned, the tutorial window is neither showing nor visible, and
		// the game is not in Gameplay.
		if (!Core.UI.GetWindow<CardsStoreModal>().IsVisible
				&& GetBoostersCount() > 0
				&& !TutorialUIWindow.Ins.IsShowing
				&& !TutorialUIWindow.Ins.IsVisible
				&& Singleton<GUtility>.Me.GameStatus != GamePlayState.Gameplay)
			cardsAnimation.StartAnimation();
	}

	private int GetBoostersCount()
	{
		// Sums the store counts of the four chest items; a total of zero keeps OnShown from
		// starting the card animation.
		int resultCount = 0;
		resultCount += Core.Store.GetItemCount("chest_00");
		resultCount += Core.Store.GetItemCount("chest_01");
		resultCount += Core.Store.GetItemCount("chest_02");
		resultCount += Core.Store.GetItemCount("chest_03");
		return resultCount;
	}

	public void CardsStoreButton()
	{
		if (blockInputsTime > Time.timeSinceLevelLoad)
		{
			return;
		}
		var inAppShopWindow = Core.UI.GetWindow<InAppShopWindow>();
		if (Core.UI.GetCurrentFocusedWindow() == inAppShopWindow)
		{
			inAppShopWindow.Hide();
		}

		// Filter selection runs before Show, so the card store opens with the mode and rarity
		// already chosen.
		FiltersContainer.SelectModeAndRarityWithMostCards();
		
		// The modal is looked up once and cached in the field, and later taps reuse it.
		if (cardsStoreModal == null)
		{
			cardsStoreModal = Core.UI.GetWindow<CardsStoreModal>();
		}
		if (cardsStoreModal != null)
		{
			cardsStoreModal.Show();
		}
		Core.Audio.Play("Button");
		LevelElement.BlockInputs(0.5f);
	}
	
	public void ShowPersonalizationWindow()
	{
		if (blockInputsTime > Time.timeSinceLevelLoad)
		{
			return;
		}

		var inAppShopWindow = Core.UI.GetWindow<InAppShopWindow>();
		if (Core.UI.GetCurrentFocusedWindow() == inAppShopWindow)
		{
			inAppShopWindow.Hide();
		}

		if (ZENVINIA.ScreenControl.GetWindow<PlayerProfileWindowControl>() != null)
			ZENVINIA.Betting.ShowPlayerProfileWindow();

		LevelElement.BlockInputs(0.5f);
	}

	/// <summary>
	/// Показать окно покупки коинов.
	/// </summary>
	public void ShowCoinsShop()
	{
		if (blockInputsTime > Time.timeSinceLevelLoad)
		{
			return;
		}
		// GamesPurchase.PurchasePlace is set from whichever window has focus. With any other
		// focused window, the previous value stays.
		if (Core.UI.GetCurrentFocusedWindow() is MainMenuWindow)
		{
			ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.TapCoinButtonOnTheTopHomePage;
		}
		else if (Core.UI.GetCurrentFocusedWindow() is CardsStoreModal)
		{
			ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.TapCoinButtonOnTheTopPackInterface;
		}

		var inAppShopWindow = Core.UI.GetWindow<InAppShopWindow>();
		// The static state must be set before Show, because the shop's OnWillShow reads it to
		// choose the panel. If the shop already has focus, it is not reopened; only its tab
		// switches, and no button sound plays.
		if (Core.UI.GetCurrentFocusedWindow() != inAppShopWindow)
		{
			InAppShopWindow.state = InAppShopWindow.eInAppShopState.Coins;
			inAppShopWindow.Show();

			Core.Audio.Play("Button");
		}
		else
		{
			if(InAppShopWindow.state != InAppShopWindow.eInAppShopState.Coins)
				Core.UI.GetWindow<InAppShopWindow>().ChangeState(InAppShopWindow.eInAppShopState.Coins);
		}

		LevelElement.BlockInputs(0.5f);
	}

	/// <summary>
	/// Показать окно покупки гемов.
	/// </summary>
	public void ShowGemsShop()
	{
		if (blockInputsTime > Time.timeSinceLevelLoad)
		{
			return;
		}
		// Mirrors ShowCoinsShop, using the diamond purchase places and the Gems tab.
		if (Core.UI.GetCurrentFocusedWindow() is MainMenuWindow)
		{
			ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.TapDiamondButtonOnTheTopHomePage;
		}
		else if (Core.UI.GetCurrentFocusedWindow() is CardsStoreModal)
		{
			ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.TapDiamondButtonOnTheTopPackInterface;
		}

		var inAppShopWindow = Core.UI.GetWindow<InAppShopWindow>();
		if (Core.UI.GetCurrentFocusedWindow() != inAppShopWindow)
		{
			InAppShopWindow.state = InAppShopWindow.eInAppShopState.Gems;
			inAppShopWindow.Show();

			Core.Audio.Play("Button");
		}
		else
		{
			if (InAppShopWindow.state != InAppShopWindow.eInAppShopState.Gems)
				Core.UI.GetWindow<InAppShopWindow>().ChangeState(InAppShopWindow.eInAppShopState.Gems);
		}

		LevelElement.BlockInputs(0.5f);
	}
}
