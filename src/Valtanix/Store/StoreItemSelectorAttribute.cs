using System;

namespace Valtanix.Store {
	/// <summary>
	/// Editor only: offers the store's item ids for the string field in the inspector.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class StoreItemSelectorAttribute : Attribute {
	}
}
