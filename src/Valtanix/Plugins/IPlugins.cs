using System;
using Valtanix.Plugins.Adverts;
using Valtanix.Plugins.Configuration;
using Valtanix.Plugins.GameServices;
using Valtanix.Plugins.LocalNotifications;
using Valtanix.Plugins.PushNotifications;
using Valtanix.Plugins.Social;
using Valtanix.Plugins.Sys;
using Valtanix.Plugins.Tracking;

namespace Valtanix.Plugins {
	/// <summary>
	/// Core.Plugins: the native services of the phone (adverts, store, social, game services,
	/// notifications, remote config), each behind its own interface.
	/// </summary>
	public interface IPlugins : IPluginModule {
		event Action Initialized;
		event Action ResetInapps;

		IAds Ads { get; }
		IStoreNative Store { get; }
		ITracking Tracking { get; }
		ISystem System { get; }
		IPushNotification PushNotification { get; }
		ILocalNotification LocalNotification { get; }
		ISocial Social { get; }
		IConfig Config { get; }
		IGameServices GameServices { get; }

		bool IsInitialized { get; }

		/// <summary>
		/// Tells the plugins which part of the game the player is in.
		/// </summary>
		void SetGameState (GameState gameState);
	}
}
