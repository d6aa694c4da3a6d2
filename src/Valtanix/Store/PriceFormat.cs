namespace Valtanix.Store {
	/// <summary>
	/// How Core.Store.GetItemFormattedPrice writes a price.
	/// </summary>
	public enum PriceFormat {
		Name
	}
}
