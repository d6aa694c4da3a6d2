/*
 * Purchase actions; the only one defined is Display.
 */
namespace ElriLio {
	public enum ePurchaseAction {
		Display
	}
}
