using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Valtanix.Localization {
	/// <summary>
	/// Core.Locale: texts by key for the active language, from the text asset Locale/&lt;Language&gt; in Resources.
	/// A key with no text reads as the key itself.
	/// </summary>
	public class LocaleManager {
		const string LanguagePropertyKey = "Locale_ActiveLanguage";

		Dictionary<string, string> texts = new Dictionary<string, string> ();

		internal LocaleManager () {
			string saved = global::Core.Data.GetProperty<string> (LanguagePropertyKey).Value;
			Activate (string.IsNullOrEmpty (saved) ? Application.systemLanguage.ToString () : saved);
		}

		public Language ActiveLanguage { get; private set; }

		/// <summary>
		/// Raised with the new language's name after SetActiveLanguage.
		/// </summary>
		public event Action<string> LanguageChanged;

		public string GetString (string key) {
			string text;
			return key != null && texts.TryGetValue (key, out text) ? text : key;
		}

		public string GetStringFormat (string key, params object[] args) {
			return string.Format (GetString (key), args);
		}

		/// <summary>
		/// Makes the language active and keeps the choice for the next start.
		/// </summary>
		public void SetActiveLanguage (string languageName) {
			Activate (languageName);
			global::Core.Data.GetProperty<string> (LanguagePropertyKey).Value = languageName;
			if (LanguageChanged != null) {
				LanguageChanged (languageName);
			}
		}

		void Activate (string languageName) {
			ActiveLanguage = new Language (languageName);
			texts = new Dictionary<string, string> ();
			var table = Resources.Load<TextAsset> ("Locale/" + languageName);
			if (table != null) {
				texts = JsonConvert.DeserializeObject<Dictionary<string, string>> (table.text) ?? texts;
			}
		}
	}
}
