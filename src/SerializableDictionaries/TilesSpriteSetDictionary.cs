using System;

namespace SerializableDictionaries {
	/// <summary>
	/// Tile sprite sets by tile value.
	/// </summary>
	[Serializable]
	public class TilesSpriteSetDictionary : SerializableDictionary<int, TileSpriteSet> {
	}
}
