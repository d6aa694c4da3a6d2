using Valtanix.Data.Preferences;

namespace Valtanix {
	/// <summary>
	/// A stored value of Core.Data. Every request for the same key gets the same property.
	/// </summary>
	public class SmartProperty<T> : ISmartProperty {
		internal SmartProperty (string key, T value, Persistence persistence) {
			Key = key;
			Value = value;
			Persistence = persistence;
		}

		public string Key { get; private set; }
		public Persistence Persistence { get; private set; }
		public T Value { get; set; }

		object ISmartProperty.BoxedValue { get { return Value; } }

		public static implicit operator T (SmartProperty<T> property) {
			return property.Value;
		}
	}
}
