using System;

namespace Valtanix {
	/// <summary>
	/// Editor only: highlights the field in the inspector while it is null or empty.
	/// </summary>
	[AttributeUsage (AttributeTargets.Field)]
	public class HighlightIfNullOrEmptyAttribute : Attribute {
	}
}
