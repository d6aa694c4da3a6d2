// Stand-in for the online service's pictures: the currency pictures and avatar sprites named in the Betting config.
using UnityEngine;

namespace ZENVINIA
{
	public static class ResourcesManager
	{
		public static Sprite currencyPicture;
		public static Sprite secondaryCurrencyPicture;

		public static void LoadResources()
		{
			BettingConfig config = BettingManager.bettingConfig;
			currencyPicture = Resources.Load<Sprite>(config.bettingCurrencyPicturePath);
			secondaryCurrencyPicture = Resources.Load<Sprite>(config.bettingSecondaryCurrencyPicturePath);
			if (config.avatarsGroup != null)
			{
				foreach (VanityItem item in config.avatarsGroup.items)
				{
					item.groupId = config.avatarsGroup.groupId;
					item.itemSprite = Resources.Load<Sprite>(config.avatarPicturesPath + item.id);
				}
			}
		}
	}
}
