using System;
using System.Collections.Generic;

namespace Valtanix.Store {
	/// <summary>
	/// An item of the store settings; its id is also its name's locale key. An item with a price
	/// is sold for real money: a non-consumable is then owned once paid, a pack credits its
	/// "count" parameter of its currency, any other item adds one to its stock. Items with costs
	/// are sold for those currencies into their stock.
	/// </summary>
	[Serializable]
	public class StoreItem : IStoreItem {
		public string id;
		public bool nonConsumable;
		public string price;
		public string currency;
		public Dictionary<string, int> costs = new Dictionary<string, int> ();
		public Dictionary<string, string> parameters = new Dictionary<string, string> ();

		public string ItemNameLocaleKey { get { return id; } }

		public int GetCurrencyCost (string currencyId) {
			int cost;
			return currencyId != null && costs.TryGetValue (currencyId, out cost) ? cost : 0;
		}
	}
}
