using System;
using System.Collections.Generic;

namespace Valtanix.Store {
	/// <summary>
	/// The store settings (container "store"): its currencies and items.
	/// </summary>
	[Serializable]
	public class StoreConfig {
		/// <summary>
		/// The currency of the calls that name none.
		/// </summary>
		public string defaultCurrency;
		public List<Currency> currencies = new List<Currency> ();
		public List<StoreItem> items = new List<StoreItem> ();
	}
}
