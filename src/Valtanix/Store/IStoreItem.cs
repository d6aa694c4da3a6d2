namespace Valtanix.Store {
	/// <summary>
	/// An item of the store, as the game sees it.
	/// </summary>
	public interface IStoreItem {
		string ItemNameLocaleKey { get; }

		/// <summary>
		/// The price of one item in the currency, or 0 when it is not sold for that currency.
		/// </summary>
		int GetCurrencyCost (string currencyId);
	}
}
