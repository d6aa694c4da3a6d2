using System;

namespace Valtanix.UI.Internal {
	public class ShowCallArgs : CallArgs {
		public CallType callType;

		public bool SkipQueue { get; set; }
		public bool SkipTransition { get; set; }
		public bool ClearHistoryWhenShown { get; set; }
		public bool CallWillShow { get; set; } = true;

		/// <summary>
		/// True when this show interrupted a hide of the same window.
		/// </summary>
		public bool CausedCallOverride { get; internal set; }

		public Action SuccessCallback { get; set; }
		public Action FailCallback { get; set; }

		internal bool HoldsQueue { get; set; }
	}
}
