namespace Valtanix.UI.Internal {
	/// <summary>
	/// Who asked for an enable or disable: the caller, the history, or the lock of a modal window.
	/// </summary>
	public enum EnableCallType {
		Direct = 0,
		History,
		UiLock
	}
}
