using System;
using System.Collections.Generic;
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
		T value;

		public T Value {
			get { return value; }
			set {
				bool changed = !EqualityComparer<T>.Default.Equals (this.value, value);
				this.value = value;
				if (changed && ValueChanged != null) {
					ValueChanged (value);
				}
			}
		}

		/// <summary>
		/// Raised when Value is set to a different value.
		/// </summary>
		public event Action<T> ValueChanged;

		object ISmartProperty.BoxedValue { get { return Value; } }

		public static implicit operator T (SmartProperty<T> property) {
			return property.Value;
		}
	}
}
