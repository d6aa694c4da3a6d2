namespace Valtanix.UI.Internal {
	public class EnableCallArgs : CallArgs {
		public EnableCallType CallType { get; set; }

		/// <summary>
		/// Lets the window enable while a modal window locks the hierarchy.
		/// </summary>
		public bool OverrideHierarchyLock { get; set; }

		public bool IsTopModal { get; set; }
	}
}
