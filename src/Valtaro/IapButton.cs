using UnityEngine;
using UnityEngine.Events;
using Valtanix;
using Valtanix.UI;
using Valtanix.Store;
using Valtanix.Plugins;
using Valtanix.UI.DefinedWindows;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Valtaro {
	/// <summary>
	/// Initiates the purchase of a store item on press
	/// </summary>
	public class IapButton : Valtanix.UI.Button, ISubmitHandler, IPointerClickHandler {

		/// <summary>
		/// The store item that will be purchased
		/// </summary>
		[StoreItemSelector]
		public string itemKey;

		/// <summary>
		/// The Value will be set according to the count key of the store item
		/// </summary>
		
		public Label productValueLabel;
		/// <summary>
		/// The price of the item is displayed in this label
		/// </summary>
		public Label productPriceLabel;

		public Image currencyIcon;

		[Space(20)]
		[CurrencySelector]
		public string DefaultCurreny = "coins";

		protected override void Awake() {
			base.Awake();
		}

		public void OnSubmit(BaseEventData eventData) {
			TryMakePurchase();
		}

		public void OnPointerClick(PointerEventData eventData) {
			TryMakePurchase();
		}

		/// <summary>
		/// Both submit and pointer click go through here.
		/// </summary>
		void TryMakePurchase() {
			if (Utils.IsNullOrEmpty(itemKey)) {
				UnityEngine.Debug.LogError("The item key is null or empty. Purchase can't be started!");
				return;
			}

			// The purchase place is only recorded for the no-ads item while it is not yet owned.
			if (itemKey == AppModule.NoAdsName && !Core.Store.IsItemPurchased(AppModule.NoAdsName))
			{
				ElriLio.GamesPurchase.PurchasePlace = ElriLio.ePurchasePlace.RemoveAdsIapInterface;
			}

			// The toasts only inform. When the item key is set, the purchase request and button
			// sound follow either way.
			if(!AppModule.isInternetConnection())
			{
				AppModule.ShowToast("NoInternetConnectionLabel");
			}
			else if(!Core.Plugins.GameServices.IsLoggedIn())
			{
				AppModule.ShowToast("LoginToServices");
			}

			Core.Store.TryItemPurchaseForRealMoney(itemKey);
			Core.Audio.Play ("Button");
		}

		void Start() {
			if (Application.isPlaying) {
				SetLabels();
			}

			// Labels are refilled whenever the shop refreshes. OnDestroy unsubscribes, so a
			// destroyed button is not called.
			InAppShopWindow.RefreshInApps += SetLabels;
		}

		void OnDestroy() {
			InAppShopWindow.RefreshInApps -= SetLabels;
		}

		void SetLabels()
		{
			if (productValueLabel != null) {
				// The item's "count" parameter must be an integer string, or int.Parse throws.
				int itemCount = int.Parse(Core.Store.GetItemParameters(itemKey)["count"]);
				productValueLabel.SetTextDirectly("+" + itemCount);
			}
			
			if (productPriceLabel != null) {
				productPriceLabel.SetTextDirectly(Core.Store.GetItemFormattedPrice(itemKey, null, PriceFormat.Name));
			}
		}
	}
}
