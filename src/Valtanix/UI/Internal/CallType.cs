namespace Valtanix.UI.Internal {
	/// <summary>
	/// Who asked for a show or hide: the caller directly, or the history making room for another
	/// window.
	/// </summary>
	public enum CallType {
		Direct = 0,
		History
	}
}
