using System;

namespace Valtanix.Store {
	/// <summary>
	/// Editor only: offers the store's currency ids for the string field in the inspector.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class CurrencySelectorAttribute : Attribute {
	}
}
