using System;

namespace Valtanix.UI.Internal {
	public class HideCallArgs : CallArgs {
		public CallType callType;

		/// <summary>
		/// Whether focus is released when the hide starts rather than when it ends.
		/// </summary>
		public bool unfocusAtStart = true;

		public bool SkipQueue { get; set; }
		public bool SkipTransition { get; set; }
		public bool TriggerHierarchyEvents { get; set; } = true;

		/// <summary>
		/// True when this hide interrupted a show of the same window.
		/// </summary>
		public bool CausedCallOverride { get; internal set; }

		public Action SuccessCallback { get; set; }
		public Action FailCallback { get; set; }

		internal bool HoldsQueue { get; set; }
	}
}
