using System.Collections.Generic;
using System.Linq;

namespace Valtanix.UI {
	/// <summary>
	/// What a label shows: a locale key and the parameters of its text.
	/// </summary>
	public class LabelContent {
		public string key;
		public List<LabelText> parameters;

		public LabelContent (string key) : this (key, new List<LabelText> ()) { }

		public LabelContent (string key, List<LabelText> parameters) {
			this.key = key;
			this.parameters = parameters ?? new List<LabelText> ();
		}

		public void ApplyTo (Label label) {
			label.SetText (key, parameters.Select (p => global::Core.Locale.GetString (p.text)).ToArray ());
		}
	}
}
