namespace Valtanix.Plugins {
	/// <summary>
	/// A part of the plugin layer: started and stopped by Core.Plugins.
	/// </summary>
	public interface IPluginModule {
		void Initialize ();
		void Deinitialize ();
	}
}
