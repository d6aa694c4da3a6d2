namespace Valtanix.UI {
	/// <summary>
	/// Simple 'StandardWindow' that locks Hierarchy it is hosted in, when it is shown.
	/// It also unlocks hierarchy when it is hidden.
	/// While the hierarchy is locked, only the top modal window and hud windows over modal may be enabled.
	/// Hierarchy power of this window is equal to 4.
	/// </summary>
	public class ModalWindow : StandardWindow {
		public ModalWindow () { }

		protected override bool HidesWhenNextWindowShows { get { return false; } }
		public override int HierarchyPower { get { return 4; } }

		internal sealed override void ExecuteShow (Internal.ShowCallArgs args) {
			// Locks only on a real show; terminated or overridden calls leave the hierarchy lock
			// untouched.
			if (!args.IsTerminated && !args.CausedCallOverride) {
				ParentHierarchy.Lock ();
			}

			base.ExecuteShow (args);
		}

		internal override void Enable (Internal.EnableCallArgs args) {
			// Only the modal at history position 0 counts as top modal and may enable under the
			// lock.
			if (ParentHierarchy != null && ParentHierarchy.GetHistoryPosition (this) == 0) {
				args.IsTopModal = true;
			}

			base.Enable (args);
		}

		/// <summary>
		/// Unlocks after the base hide handling has unfocused the window and reported it to the
		/// hierarchy.
		/// </summary>
		protected override void OnHidden () {
			base.OnHidden ();
			ParentHierarchy.Unlock ();
		}

		public override int RenderLayer { get { return 4; } }
	}
}
