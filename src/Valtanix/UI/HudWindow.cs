using UnityEngine;
using Valtanix.UI.Internal;

namespace Valtanix.UI {
	/// <summary>
	/// Hud windows are the simplest type of windows.
	/// Unless *useQueue* is set they skip the queue, and they open without closing other windows.
	/// They are also the only window type that computes renderLayer that is not constant.
	/// With *HudLayer.OverModal* you can even open them during modal windows.
	/// </summary>
	public class HudWindow : Window {
		public enum HudLayer {
			Default = 0,
			OverStandard = 1,
			OverModal = 2
		}

		[HideInInspector]
		public HudLayer hudLayer;
		[HideInInspector]
		public int renderOffset;
		[HideInInspector]
		public bool useQueue;

		public HudWindow () { }
		/// <summary>
		/// Power stays at Window's value of 1, and subclasses cannot change it.
		/// </summary>
		public sealed override int HierarchyPower { get { return base.HierarchyPower; } }
		public override int RenderOffset { get { return renderOffset; } }
		/// <summary>
		/// Default gives 1, OverStandard 3, OverModal 5, fitting between the even layers of
		/// focusable (2) and modal (4) windows.
		/// </summary>
		public override int RenderLayer { get { return (int)hudLayer * 2 + 1; } }

		protected override void Show (ShowCallArgs args) {
			// Queue skipping always follows useQueue, overriding whatever the caller set.
			args.SkipQueue = !useQueue;
			base.Show (args);
		}

		protected override void Hide (HideCallArgs args) {
			args.SkipQueue = !useQueue;
			base.Hide (args);
		}

		internal sealed override void ExecuteShow (ShowCallArgs args) {
			base.ExecuteShow (args);
		}

		internal sealed override void ExecuteHide (HideCallArgs args) {
			base.ExecuteHide (args);
		}

		internal override void Enable (EnableCallArgs args) {
			// An OverModal hud may enable while a modal locks the hierarchy; |= keeps an override
			// already set.
			args.OverrideHierarchyLock |= ParentHierarchy != null && ParentHierarchy.IsLockedByModal && hudLayer == HudLayer.OverModal;
			base.Enable (args);
		}

		internal override void Disable (DisableCallArgs args) {
			// Disables caused by a UI lock are dropped for OverModal huds, so they stay
			// interactive over modals.
			if (args.CallType == EnableCallType.UiLock && hudLayer == HudLayer.OverModal) {
				args.Terminate ();
				return;
			}

			base.Disable (args);
		}
	}
}
