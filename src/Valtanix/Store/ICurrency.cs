namespace Valtanix.Store {
	/// <summary>
	/// A currency of the store, as the game sees it.
	/// </summary>
	public interface ICurrency {
		string CurrencyNameLocaleKey { get; }
	}
}
