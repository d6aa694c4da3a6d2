using System;

namespace Valtanix.UI {
	/// <summary>
	/// A window kept in the hierarchy's history: it makes room when another one shows over it and
	/// comes back when that one hides.
	/// </summary>
	public interface IHistoryTrigger : IWindow {
		bool SupportsSimultaneousTransition { get; }
		bool HidesWhenNextWindowShows { get; }

		void ReactOnShowCall (IHistoryTrigger newTopWindow, Action continueTransitionCallback, Action failAction);
		void ReactOnHideCall (IHistoryTrigger prevTopWindow);
	}
}
