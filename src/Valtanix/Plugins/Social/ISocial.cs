namespace Valtanix.Plugins.Social {
	/// <summary>
	/// The social services: Facebook, mail, SMS and the store rating.
	/// </summary>
	public interface ISocial : IPluginModule {
		IFacebook Facebook { get; }
		IMail Mail { get; }
		ISMS SMS { get; }
		IRating Rating { get; }
	}
}
