using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Valtanix.UI.DefinedWindows {
	/// <summary>
	/// The framework's dialog: a title, a text and up to as many buttons as the view holds. A press
	/// hides it and reports the 0-based index of the button. A dialog asked for while another one
	/// is up waits until that one is answered.
	/// </summary>
	public class MessageDialog : ModalWindow {
		public Label titleLabel;
		public Label textLabel;
		public Button[] buttons;

		static MessageDialog instance;
		readonly Queue<KeyValuePair<MessageDialogContent, Action<int>>> pending = new Queue<KeyValuePair<MessageDialogContent, Action<int>>> ();
		Action<int> answer;
		MessageDialogContent shown;

		public static event Action<int> ButtonPressed;

		public static void Show (MessageDialogContent content, Action<int> onButton = null) {
			instance.Ask (content, onButton);
		}

		public static void Show (string titleKey, string textKey, string[] buttonKeys, Action<int> onButton = null) {
			Show (new MessageDialogContent {
				titleContent = new LabelContent (titleKey),
				textContent = new LabelContent (textKey),
				buttonsContent = buttonKeys.Select (k => new LabelContent (k)).ToArray ()
			}, onButton);
		}

		public static void Show (string titleKey, string textKey, string buttonKey) {
			Show (titleKey, textKey, new[] { buttonKey });
		}

		protected internal override void Initialize () {
			base.Initialize ();
			instance = this;
			for (int i = 0; i < buttons.Length; i++) {
				int index = i;
				buttons[i].Click += b => Pressed (index);
			}
		}

		void Ask (MessageDialogContent content, Action<int> onButton) {
			pending.Enqueue (new KeyValuePair<MessageDialogContent, Action<int>> (content, onButton));
			if (IsHidden && pending.Count == 1) {
				ShowNext ();
			}
		}

		void ShowNext () {
			var next = pending.Peek ();
			var content = next.Key;
			answer = next.Value;
			shown = content;
			content.titleContent.ApplyTo (titleLabel);
			content.textContent.ApplyTo (textLabel);
			for (int i = 0; i < buttons.Length; i++) {
				bool used = content.buttonsContent != null && i < content.buttonsContent.Length;
				buttons[i].gameObject.SetActive (used);
				if (used) {
					content.buttonsContent[i].ApplyTo (buttons[i].GetComponentInChildren<Label> (true));
				}
			}
			Show ();
		}

		void Pressed (int index) {
			if (!IsVisible || IsHiding || pending.Count == 0) {
				return;
			}

			pending.Dequeue ();
			var callback = answer;
			answer = null;
			shown = null;
			Hide ();
			if (callback != null) {
				callback (index);
			}
			if (ButtonPressed != null) {
				ButtonPressed (index);
			}
		}

		protected override void OnHidden () {
			base.OnHidden ();
			// Hidden with no button pressed, as by the back key: the dialog goes unanswered.
			if (shown != null) {
				pending.Dequeue ();
				answer = null;
				shown = null;
			}
			if (pending.Count > 0) {
				ShowNext ();
			}
		}
	}
}
