using System;

namespace Valtanix.UI.Internal {
	/// <summary>
	/// Base of the call arguments: a call may be terminated on its way, and then does nothing more.
	/// </summary>
	public abstract class CallArgs {
		public IHistoryTrigger CallSourceWindow { get; set; }
		public bool IsTerminated { get; private set; }

		public void Terminate () {
			IsTerminated = true;
		}
	}
}
