using System;

namespace SerializableDictionaries {
	/// <summary>
	/// A dictionary keyed by an enum, kept by the enum's int value, so that it can also be read
	/// and written with int keys.
	/// </summary>
	[Serializable]
	public class EnumDictionary<TEnum, TValue> : SerializableDictionary<int, TValue> where TEnum : struct, IConvertible {
		public TValue this[TEnum key] {
			get { return this[ToInt (key)]; }
			set { this[ToInt (key)] = value; }
		}

		public void Add (TEnum key, TValue value) {
			Add (ToInt (key), value);
		}

		public bool ContainsKey (TEnum key) {
			return ContainsKey (ToInt (key));
		}

		public bool TryGetValue (TEnum key, out TValue value) {
			return TryGetValue (ToInt (key), out value);
		}

		static int ToInt (TEnum key) {
			return key.ToInt32 (null);
		}
	}
}
