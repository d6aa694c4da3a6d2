namespace Valtanix.Plugins.Sys {
	/// <summary>
	/// The phone's system services.
	/// </summary>
	public interface ISystem : IPluginModule {
	}
}
