// Stand-in for the online service's player profile: the nickname, avatar and country kept on the phone.
using UnityEngine;

namespace ZENVINIA
{
	public static class PlayerProfile
	{
		/// <summary>The stored nickname; without one, the "You" text.</summary>
		public static string myNickname
		{
			get
			{
				string nickname = Core.Data.GetProperty<string>("PlayerNickname").Value;
				return string.IsNullOrEmpty(nickname) ? Core.Locale.GetString("You") : nickname;
			}
		}

		/// <summary>The first avatar of the config's avatar group.</summary>
		public static Sprite playerPicture
		{
			get
			{
				VanityItemsGroup avatars = BettingManager.bettingConfig.avatarsGroup;
				return avatars != null && avatars.items.Count > 0 ? avatars.items[0].itemSprite : null;
			}
		}

		/// <summary>The player's country code, empty while none is chosen.</summary>
		public static string country
		{
			get { return Core.Data.GetProperty("PlayerCountry", string.Empty).Value; }
		}
	}
}
