namespace Valtanix.UI {
	/// <summary>
	/// A parameter of a label's text; it is looked up in the locale, so a text with no entry reads
	/// as itself.
	/// </summary>
	public class LabelText {
		public string text;

		public LabelText (string text) {
			this.text = text;
		}
	}
}
