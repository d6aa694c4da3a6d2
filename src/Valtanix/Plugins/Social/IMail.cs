namespace Valtanix.Plugins.Social {
	/// <summary>
	/// The phone's mail composer.
	/// </summary>
	public interface IMail : IPluginModule {
		void ShowComposer (string toAddress, string subject, string text, bool isHTML);
		void ShowComposer (string toAddress, string subject, string text, string imageUrl);
	}
}
