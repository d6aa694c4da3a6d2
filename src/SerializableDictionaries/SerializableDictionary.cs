using System;
using System.Collections.Generic;

namespace SerializableDictionaries {
	/// <summary>
	/// A dictionary that Unity's inspector and the config containers can fill.
	/// </summary>
	[Serializable]
	public class SerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue> {
	}
}
