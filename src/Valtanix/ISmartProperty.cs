using Valtanix.Data.Preferences;

namespace Valtanix {
	/// <summary>
	/// What Core.Data needs of a property to save it, whatever its value type.
	/// </summary>
	internal interface ISmartProperty {
		string Key { get; }
		Persistence Persistence { get; }
		object BoxedValue { get; }
	}
}
