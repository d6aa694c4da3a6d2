using System;
using System.Collections.Generic;

namespace Valtanix.Plugins {
	/// <summary>
	/// The phone's app store: knows the products, takes real-money payments and reports what the
	/// player owns. Core.Store credits a purchase only on PurchaseSuccess.
	/// </summary>
	public interface IStoreNative : IPluginModule {
		/// <summary>
		/// Asks the store for these products; ends with ItemsInitialized or ItemsInitializationFail.
		/// </summary>
		void InitializeItems (IEnumerable<string> itemIds);

		/// <summary>
		/// Starts a payment; ends with PurchaseSuccess (paid) or PurchaseFail.
		/// </summary>
		void Purchase (string itemId);

		/// <summary>
		/// Raises ItemRestored for each product the store says the player owns.
		/// </summary>
		void Restore ();

		event Action ItemsInitialized;
		event Action ItemsInitializationFail;
		event Action<string> PurchaseSuccess;
		event Action<string> PurchaseFail;
		event Action<string> ItemRestored;
	}
}
