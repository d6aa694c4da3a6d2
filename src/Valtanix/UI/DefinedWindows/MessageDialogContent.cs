/*
 * Texts of one dialog; a null button array hides every button.
 */
namespace Valtanix.UI.DefinedWindows {
	public class MessageDialogContent {
		public LabelContent titleContent;
		public LabelContent textContent;
		public LabelContent[] buttonsContent;
	}
}
