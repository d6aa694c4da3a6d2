// Stand-in for the country flag library: a blank sprite named after the country.
using UnityEngine;

namespace CountryFlag
{
	public static class CountryFlagManager
	{
		public static Sprite GetCountryFlag(string country)
		{
			var texture = new Texture2D(100, 100) { name = country ?? string.Empty };
			return Sprite.Create(texture, new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
		}
	}
}
