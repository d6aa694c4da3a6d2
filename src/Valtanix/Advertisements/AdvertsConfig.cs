using System;

namespace Valtanix.Advertisements {
	/// <summary>
	/// The advert settings (container "advertisements").
	/// </summary>
	[Serializable]
	public class AdvertsConfig {
		/// <summary>
		/// The store item whose purchase removes the adverts.
		/// </summary>
		public string noAdsStoreItem;
	}
}
