using System;
using UnityEngine;

namespace SerializableDictionaries {
	/// <summary>
	/// Sprites by number.
	/// </summary>
	[Serializable]
	public class IntSpriteDictionary : SerializableDictionary<int, Sprite> {
	}
}
