using System;
using System.Collections.Generic;
using System.Linq;
using Valtanix.Plugins;

namespace Valtanix.Store {
	/// <summary>
	/// Core.Store: currency counts, item stock and owned items, kept in Core.Data. Items are sold
	/// for currency here, and for real money through the app store plugin (Core.Plugins.Store),
	/// which alone decides whether a purchase was paid; only a paid one is credited.
	/// </summary>
	public class StoreManager {
		public const string ConfigKey = "store";

		readonly StoreConfig config;
		readonly IStoreNative native;

		internal StoreManager (IStoreNative native) {
			config = global::Core.Config.GetDeserializedContainer<StoreConfig> (ConfigKey) ?? new StoreConfig ();
			this.native = native;
			native.ItemsInitialized += ItemsInitialized;
			native.ItemsInitializationFail += () => State = StoreState.NotInitialized;
			native.PurchaseSuccess += Paid;
			native.PurchaseFail += itemId => Raise (ItemPurchaseFail, itemId);
			native.ItemRestored += Restored;
			InitializeItems ();
		}

		public StoreState State { get; private set; }

		/// <summary>
		/// Raised with the currency's id and new count at every change of a count.
		/// </summary>
		public event Action<string, int> CurrencyCountChanged;

		/// <summary>
		/// Raised when a real-money purchase was paid and credited, or an owned item restored.
		/// </summary>
		public event Action<string> ItemPurchaseSuccess;
		public event Action<string> ItemPurchaseFail;
		public event Action StoreInitializationSuccess;

		/// <summary>
		/// Asks the app store for the real-money items, unless it answered or is answering.
		/// </summary>
		public void InitializeItems () {
			if (State != StoreState.NotInitialized) {
				return;
			}
			State = StoreState.Initializing;
			native.InitializeItems (config.items.Where (i => i.price != null).Select (i => i.id).ToList ());
		}

		public int GetCurrencyCount () {
			return GetCurrencyCount (config.defaultCurrency);
		}

		public int GetCurrencyCount (string currencyId) {
			return CurrencyProperty (currencyId).Value;
		}

		public void SetCurrencyCount (int count) {
			SetCurrencyCount (config.defaultCurrency, count);
		}

		public void SetCurrencyCount (string currencyId, int count) {
			CurrencyProperty (currencyId).Value = count;
			if (CurrencyCountChanged != null) {
				CurrencyCountChanged (currencyId, count);
			}
		}

		public void AddCurrency (int amount) {
			AddCurrency (config.defaultCurrency, amount);
		}

		public void AddCurrency (string currencyId, int amount) {
			SetCurrencyCount (currencyId, GetCurrencyCount (currencyId) + amount);
		}

		/// <summary>
		/// Takes the amount of the default currency if there is that much; otherwise changes nothing.
		/// </summary>
		public bool TryReduceCurrency (int amount) {
			if (GetCurrencyCount () < amount) {
				return false;
			}
			AddCurrency (-amount);
			return true;
		}

		public ICurrency GetCurrency (string currencyId) {
			return config.currencies.FirstOrDefault (c => c.id == currencyId);
		}

		/// <summary>
		/// The item, or null when the store has none of that id.
		/// </summary>
		public IStoreItem GetStoreItem (string itemId) {
			return FindItem (itemId);
		}

		public IDictionary<string, string> GetItemParameters (string itemId) {
			StoreItem item = FindItem (itemId);
			return item != null ? item.parameters : null;
		}

		/// <summary>
		/// The real-money price when no currency is named, else the cost in that currency.
		/// </summary>
		public string GetItemFormattedPrice (string itemId, string currencyId, PriceFormat format) {
			StoreItem item = FindItem (itemId);
			if (item == null) {
				return string.Empty;
			}
			return currencyId == null ? item.price : item.GetCurrencyCost (currencyId).ToString ();
		}

		public int GetItemCurrencyCost (string itemId, string currencyId) {
			StoreItem item = FindItem (itemId);
			return item != null ? item.GetCurrencyCost (currencyId) : 0;
		}

		/// <summary>
		/// Whether the non-consumable item is owned.
		/// </summary>
		public bool IsItemPurchased (string itemId) {
			return PurchasedProperty (itemId).Value;
		}

		/// <summary>
		/// The stock of a consumable item.
		/// </summary>
		public int GetItemCount (string itemId) {
			return StockProperty (itemId).Value;
		}

		public void AddConsumableItems (string itemId, int count) {
			StockProperty (itemId).Value += count;
		}

		/// <summary>
		/// Takes count items from the stock if there are that many; otherwise changes nothing.
		/// </summary>
		public bool ConsumeItem (string itemId, int count) {
			SmartProperty<int> stock = StockProperty (itemId);
			if (stock.Value < count) {
				return false;
			}
			stock.Value -= count;
			return true;
		}

		public bool CanPurchaseForCurrency (string itemId, string currencyId, int count) {
			StoreItem item = FindItem (itemId);
			return item != null && !item.nonConsumable && item.costs.ContainsKey (currencyId)
				&& GetCurrencyCount (currencyId) >= item.GetCurrencyCost (currencyId) * count;
		}

		/// <summary>
		/// Takes the cost of count items from the currency and adds them to the stock, if the
		/// currency suffices; otherwise changes nothing.
		/// </summary>
		public bool TryItemPurchaseForCurrency (string itemId, string currencyId, int count) {
			if (!CanPurchaseForCurrency (itemId, currencyId, count)) {
				return false;
			}
			AddCurrency (currencyId, -GetItemCurrencyCost (itemId, currencyId) * count);
			AddConsumableItems (itemId, count);
			return true;
		}

		/// <summary>
		/// Starts a payment through the app store; it ends in ItemPurchaseSuccess once paid and
		/// credited, or in ItemPurchaseFail.
		/// </summary>
		public void TryItemPurchaseForRealMoney (string itemId) {
			StoreItem item = FindItem (itemId);
			if (item == null || item.price == null || State != StoreState.Initialized || (item.nonConsumable && IsItemPurchased (itemId))) {
				Raise (ItemPurchaseFail, itemId);
				return;
			}
			native.Purchase (itemId);
		}

		/// <summary>
		/// Asks the app store which non-consumables the player owns.
		/// </summary>
		public void RestoreItems () {
			native.Restore ();
		}

		void ItemsInitialized () {
			State = StoreState.Initialized;
			if (StoreInitializationSuccess != null) {
				StoreInitializationSuccess ();
			}
		}

		void Paid (string itemId) {
			StoreItem item = FindItem (itemId);
			if (item == null) {
				return;
			}
			if (item.nonConsumable) {
				PurchasedProperty (itemId).Value = true;
			} else if (item.currency != null) {
				AddCurrency (item.currency, int.Parse (item.parameters["count"]));
			} else {
				AddConsumableItems (itemId, 1);
			}
			global::Core.Data.SaveAll ();
			Raise (ItemPurchaseSuccess, itemId);
		}

		void Restored (string itemId) {
			StoreItem item = FindItem (itemId);
			if (item != null && item.nonConsumable && !IsItemPurchased (itemId)) {
				PurchasedProperty (itemId).Value = true;
				Raise (ItemPurchaseSuccess, itemId);
			}
		}

		StoreItem FindItem (string itemId) {
			return config.items.FirstOrDefault (i => i.id == itemId);
		}

		static SmartProperty<int> CurrencyProperty (string currencyId) {
			return global::Core.Data.GetProperty<int> ("Store_Currency_" + currencyId);
		}

		static SmartProperty<int> StockProperty (string itemId) {
			return global::Core.Data.GetProperty<int> ("Store_Stock_" + itemId);
		}

		static SmartProperty<bool> PurchasedProperty (string itemId) {
			return global::Core.Data.GetProperty<bool> ("Store_Purchased_" + itemId);
		}

		static void Raise (Action<string> handlers, string itemId) {
			if (handlers != null) {
				handlers (itemId);
			}
		}
	}
}
