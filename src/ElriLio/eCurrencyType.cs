/*
 * The currencies a spending record names; GamesCurrencyConsume stores the name as text.
 */
namespace ElriLio {
	public enum eCurrencyType {
		Coin,
		Diamond
	}
}
