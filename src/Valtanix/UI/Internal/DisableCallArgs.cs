/*
 * Arguments of a disable; Hierarchy.Lock sends UiLock ones to enabled non-modal windows.
 */
namespace Valtanix.UI.Internal {
	public class DisableCallArgs : CallArgs {
		public EnableCallType CallType { get; set; }
	}
}
