namespace Valtanix.Plugins.Social {
	/// <summary>
	/// The social services: Facebook, mail, SMS and the store rating.
	/// </summary>
	public interface ISocial : IPluginModule {
		IFacebook Facebook { get; }
	}
}
