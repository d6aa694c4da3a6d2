using System;

namespace Valtanix.Events {
	/// <summary>
	/// Marks a method that events set up in the editor may call.
	/// </summary>
	[AttributeUsage (AttributeTargets.Method)]
	public class EventMethodAttribute : Attribute {
	}
}
