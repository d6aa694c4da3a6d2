/*
 * Ties a window's show and hide to its parent hierarchy's history. Showing one history window
 * makes an earlier one hide or become disabled, and hiding it makes that one show or enable again.
 * A show runs OnWillShow, then registers with the hierarchy. The hierarchy later runs either a
 * continue callback, which proceeds with the base show, or a fail callback, which drops the window
 * from history and reports failure. ReactOnShowCall and ReactOnHideCall are the interface hooks
 * through which another window's transition reaches this one. They choose between a full Hide/Show
 * and a Disable/Enable by comparing HierarchyPower and the simultaneous-transition flags.
 */
using System;
using UnityEngine;
using Valtanix.UI.Internal;

namespace Valtanix.UI {
	/// <summary>
	/// Standard window is the base of windows that can be displaied in more than one at the time,
	/// but results in each other springing out.
	/// By default a window hides before the next one shows; setting
	/// *supportsSimultaneousTransition* to *true* on both windows lets them transition simultaneously.
	/// </summary>
	public class StandardWindow : FocusableWindow, IHistoryTrigger {
		/// <summary>
		/// When false, an incoming window of the same power only disables this one instead of
		/// hiding it; ModalWindow returns false.
		/// </summary>
		protected virtual bool HidesWhenNextWindowShows { get { return true; } }

		//this option force window to open and close simultaneously with other windows. But watch out!
		//	windows in same hierarchy will still open one at the time.
		[HideInInspector]
		public bool supportsSimultaneousTransition;

		public StandardWindow () { }
		/// <summary>
		/// ReactOnShowCall hides this window only for an incoming window of equal power, and
		/// disables it for one of higher power.
		/// </summary>
		public override int HierarchyPower { get { return 3; } }

		bool IHistoryTrigger.SupportsSimultaneousTransition { get { return supportsSimultaneousTransition; } }

		bool IHistoryTrigger.HidesWhenNextWindowShows {
			get { return HidesWhenNextWindowShows; }
		}



		internal sealed override void RunExecuteShow (ShowCallArgs args) {
			// OnWillShow is called here, ahead of the history decision, and CallWillShow is
			// cleared on the args that later reach the base show.
			args.CallWillShow = false;
			OnWillShow ();
			ParentHierarchy.RegisterHistoryTriggerShow (this,
				() => {
					var position = ParentHierarchy.GetHistoryPosition (this);
					// A position of -1 means the window left history while waiting; the args are
					// terminated, but the base show still receives them.
					if (position == -1) {
						args.Terminate ();
					}

					base.RunExecuteShow (args);
				},
				() => {
					// On failure the window is taken out of history before ShowFailed reports it.
					ParentHierarchy.RemoveWindowFromHistory (this);
					ShowFailed (args);
				}
			);
		}

		internal sealed override void ExecuteHide (HideCallArgs args) {
			// Start-of-hide unfocusing is turned off here because OnHidden unfocuses once the hide
			// has finished.
			args.unfocusAtStart = false;
			base.ExecuteHide (args);
			// History is updated here for a normal hide; with a skipped transition HideSuccessfull
			// does it instead, and a terminated hide skips it.
			if (!args.IsTerminated && !args.SkipTransition) {
				ParentHierarchy.HistoryTriggerHide (this, args);
			}
		}

		protected override void OnHidden () {
			ParentHierarchy.Unfocus (this);
			base.OnHidden ();
		}

		internal override void HideSuccessfull (HideCallArgs args) {
			if (args.SkipTransition) {
				ParentHierarchy.HistoryTriggerHide (this, args);
			}

			// DropInternal clears TriggerHierarchyEvents, so a dropped window reports no finished
			// history transition.
			if (args.TriggerHierarchyEvents) {
				ParentHierarchy.HistoryTransitionFinished (this);
			}
			base.HideSuccessfull (args);
		}

		internal override void ShowSuccessfull (ShowCallArgs args) {
			ParentHierarchy.HistoryTransitionFinished (this);
			if (args.ClearHistoryWhenShown) {
				ParentHierarchy.RebuildWindowHistory (this);
			}
			base.ShowSuccessfull (args);
		}

		/// <summary>
		/// Example: both windows support simultaneous transition, this one has power 3 and the new
		/// one is a ModalWindow (power 4). The powers differ, so this window is disabled rather
		/// than hidden, and the new window continues at once.
		/// </summary>
		void IHistoryTrigger.ReactOnShowCall (IHistoryTrigger newTopWindow, Action continueTransitionCallback, Action failAction) {
			var hargs = new HideCallArgs ();
			hargs.callType = CallType.History;
			// This reactive hide bypasses the queue, and a failed hide is handed to failAction.
			hargs.SkipQueue = true;
			hargs.CallSourceWindow = newTopWindow;
			hargs.FailCallback += failAction;

			var eargs = new DisableCallArgs ();
			eargs.CallType = EnableCallType.History;
			eargs.CallSourceWindow = newTopWindow;

			if (supportsSimultaneousTransition && newTopWindow.SupportsSimultaneousTransition) {
				LogElementEvent (string.Format ("will hide simultaneously with the show of window {0}.", newTopWindow.Key));
				if (HidesWhenNextWindowShows && HierarchyPower == newTopWindow.HierarchyPower) {
					Hide (hargs);
				} else {
					Disable (eargs);
				}

				if (continueTransitionCallback != null) {
					continueTransitionCallback ();
				}
			} else {
				LogElementEvent (string.Format ("will hide trriggering show of window  {0}.", newTopWindow.Key));
				// In the sequential path the new window continues only after this hide succeeds.
				hargs.SuccessCallback += continueTransitionCallback;
				if (HidesWhenNextWindowShows && HierarchyPower == newTopWindow.HierarchyPower) {
					// An already hidden window will raise no hide success, so the transition is
					// continued directly.
					if (IsHidden) {
						if (continueTransitionCallback != null) {
							continueTransitionCallback ();
						}
					} else {
						Hide (hargs);
					}
				} else {
					// A weaker incoming window (for example a FreeWindow, power 2) leaves this one
					// enabled; either way the new window continues immediately.
					if (newTopWindow.HierarchyPower >= HierarchyPower) {
						Disable (eargs);
					}

					if (continueTransitionCallback != null) {
						continueTransitionCallback ();
					}
				}
			}
		}

		void IHistoryTrigger.ReactOnHideCall (IHistoryTrigger prevTopWindow) {
			var sargs = new ShowCallArgs ();
			sargs.CallSourceWindow = prevTopWindow;
			sargs.callType = CallType.History;

			var eargs = new EnableCallArgs ();
			eargs.CallSourceWindow = prevTopWindow;
			eargs.CallType = EnableCallType.History;

			if (supportsSimultaneousTransition && prevTopWindow.SupportsSimultaneousTransition) {
				LogElementEvent (string.Format ("will show simultaneously during {0} window hide.", prevTopWindow.Key));
				// A window that was only disabled is still visible and just gets enabled again;
				// otherwise it is shown, skipping the queue so both transitions overlap.
				if (IsVisible) {
					Enable (eargs);
				} else {
					sargs.SkipQueue = true;
					Show (sargs);
				}
			} else {
				LogElementEvent (string.Format ("will show after {0} window hide.", prevTopWindow.Key));
				if (IsVisible) {
					if (prevTopWindow.IsHidden) {
						Enable ();
					} else {
						Action tmp = null;
						// The handler detaches itself on the first Hidden, so it runs once, and it
						// rechecks IsVisible in case this window hid meanwhile.
						tmp = () => {
							prevTopWindow.Hidden -= tmp;
							if (IsVisible) {
								Enable (eargs);
							}
						};

						prevTopWindow.Hidden += tmp;
					}
				} else {
					Show (sargs);
				}
			}
		}
	}
}
