/*
 * The hierarchy unfocuses the previous holder before focusing the new one.
 */
namespace Valtanix.UI {
	public interface IFocusable {
		void Focus ();
		void Unfocus ();
	}
}
