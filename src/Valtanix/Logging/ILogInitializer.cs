namespace Valtanix.Logging {
	/// <summary>
	/// The module that sets up logging; others name it as required before them.
	/// </summary>
	public interface ILogInitializer {
	}
}
