using System;

namespace Valtanix.Plugins.Adverts {
	/// <summary>
	/// A rewarded video: ShowingStart, then one of ShowingSuccess (watched to the end),
	/// ShowingFail or ShowingCancel.
	/// </summary>
	public interface IVideo : IPluginModule {
		string ShownVariant { get; }
		bool IsShowing { get; }

		void Show (string variant = null);
		void Cache (string variant);
		bool IsAvailable (string variant);

		event Action<string> ShowingStart;
		event Action<string> ShowingSuccess;
		event Action<string> ShowingFail;
		event Action<string> ShowingCancel;
		event Action<string, bool> AvailabilityChange;
	}
}
