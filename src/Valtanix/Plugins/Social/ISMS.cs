namespace Valtanix.Plugins.Social {
	/// <summary>
	/// The phone's text message composer.
	/// </summary>
	public interface ISMS : IPluginModule {
		bool IsAvailable ();
		bool ShowComposer (string body);
		bool ShowComposer (string[] recipients, string body);
	}
}
