using System;

namespace Valtanix.Store {
	/// <summary>
	/// A currency of the store settings; its id is also its name's locale key.
	/// </summary>
	[Serializable]
	public class Currency : ICurrency {
		public string id;

		public string CurrencyNameLocaleKey { get { return id; } }
	}
}
