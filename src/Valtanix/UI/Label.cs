/*
 * Turns the stored key and parameters into the displayed text through Render, which runs on every
 * SetText, SetParameter, enable and language change. It follows the locale's language only while
 * enabled, subscribing in OnEnable and unsubscribing in OnDisable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Valtanix.UI {
	/// <summary>
	/// A text that the locale fills: the text of its key with its parameters put in, rendered again
	/// when the language changes. SetTextDirectly shows a text as it is, with no key.
	/// </summary>
	public class Label : Text {
		[SerializeField]
		string localeKey;

		[SerializeField]
		List<string> parameters = new List<string> ();

		public string LocaleKey { get { return localeKey; } }

		public ICollection Parameters { get { return parameters; } }

		public void SetText (string key, params string[] newParameters) {
			localeKey = key;
			// A null array becomes an empty list, so Render shows the looked-up string
			// unformatted.
			parameters = new List<string> (newParameters ?? new string[0]);
			Render ();
		}

		public void SetTextDirectly (string value) {
			// Clearing the key makes Render a no-op, so a later enable or language change keeps
			// this text.
			localeKey = null;
			text = value;
		}

		public void SetParameter (int index, string value) {
			// Pads with empty strings: index 2 on an empty list adds three entries, then sets the
			// third.
			while (parameters.Count <= index) {
				parameters.Add (string.Empty);
			}
			parameters[index] = value;
			Render ();
		}

		protected override void OnEnable () {
			base.OnEnable ();
			if (global::Core.Locale != null) {
				// Removing first keeps a single subscription if OnEnable runs again.
				global::Core.Locale.LanguageChanged -= LanguageChanged;
				global::Core.Locale.LanguageChanged += LanguageChanged;
			}
			Render ();
		}

		protected override void OnDisable () {
			if (global::Core.Locale != null) {
				global::Core.Locale.LanguageChanged -= LanguageChanged;
			}
			base.OnDisable ();
		}

		void LanguageChanged (string language) {
			Render ();
		}

		void Render () {
			if (string.IsNullOrEmpty (localeKey)) {
				return;
			}

			// Without a locale the key itself serves as the format.
			var format = global::Core.Locale != null ? global::Core.Locale.GetString (localeKey) : localeKey;
			// With no parameters string.Format is skipped, so braces in the text show as they are.
			if (parameters.Count == 0) {
				text = format;
				return;
			}

			try {
				text = string.Format (format, parameters.ToArray ());
			} catch (FormatException) {
				text = format;
			}
		}
	}
}
