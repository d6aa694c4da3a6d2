namespace Valtanix.Plugins.Tracking {
	/// <summary>
	/// Install and event tracking.
	/// </summary>
	public interface ITracking : IPluginModule {
	}
}
