/*
 * Reveals a label's text one character at a time in a coroutine, drawing the unrevealed tail in
 * hiddenColor through rich-text color tags so the full text is always present in the label.
 * Setting text restarts the reveal; if the object is inactive, the start is deferred until
 * OnEnable, and disabling stops the reveal and shows the whole text. OnWritingBegan and
 * OnWritingEnded bracket each run, and OnWritingEnded also fires when a run is stopped early.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using Valtanix;
using UnityEngine.UI;
using Valtanix.UI;

[RequireComponent (typeof(Label))]
public class DelayedLabelFiller : MonoBehaviour {

	private bool startCoroutineOnEnable;
	IEnumerator writingCoroutine;
	string currentText;
	Label label;
	StringBuilder sb;
    public System.Action OnWritingBegan;
    public System.Action OnWritingEnded;

	public float delayBetweenChars = 0.02f;
	public Color hiddenColor = Color.clear;

	void Awake() {
		Init();
	}
	void Init()
	{
		if (label == null) {
			label = GetComponent<Label>();
		}
	}

	void OnEnable() {
		if (startCoroutineOnEnable) {
			StartWriting();
			startCoroutineOnEnable = false;
		}
	}

	void OnDisable() {
		StopWriting();

		if (!Utils.IsNullOrEmpty(currentText)) {
			UpdateCurrentText(currentText.Length);
		}
	}

	void StopWriting() {
		if (writingCoroutine != null) {
			StopCoroutine(writingCoroutine);
			ClearAfterStopping();
		}
	}

	void ClearAfterStopping() {
		writingCoroutine = null;
        if (OnWritingEnded != null)
        {
            OnWritingEnded();
        }
	}

	void StartWriting() {
		StopWriting();
		UpdateCurrentText(0);

		if (isActiveAndEnabled) {
			writingCoroutine = WritingCoroutine ();
			StartCoroutine (writingCoroutine);
            if (OnWritingBegan != null)
            {
                OnWritingBegan();
            }
		} else {
			startCoroutineOnEnable = true;
		}
	}

	IEnumerator WritingCoroutine() {
		// sb stays null until the first run, so UpdateCurrentText writes plain text until then.
		sb = new StringBuilder(currentText.Length + 40);
		// When the active language name contains Arabic, the whole text is shown in one step
		// instead of char by char.
		if(!Core.Locale.ActiveLanguage.Name.Contains("Arabic"))
		{
			int currentChar = 1;
			while (currentChar <= currentText.Length) {
				UpdateCurrentText(currentChar);
				yield return new WaitForSeconds(delayBetweenChars);
				currentChar++;
			}
		}
		else
		{
			UpdateCurrentText(currentText.Length);
		}
		yield return new WaitForEndOfFrame();
		ClearAfterStopping();
	}

	void UpdateCurrentText(int currentChar = 0) {
		Init();
		if (sb == null) {
			label.SetTextDirectly(currentText);
			return;
		}

		// Example: for "Hello" at currentChar 2 the label gets He<color=#…>llo</color>; at 5 it is
		// plain Hello.
		if (currentChar == currentText.Length) {
			label.SetTextDirectly(currentText);
		} 
        else {
			sb.Append(currentText.Substring(0, currentChar));
			sb.Append("<color=#");
			sb.Append(Valtanix.Utils.ColorToHex(hiddenColor, true));
			sb.Append(">");
			sb.Append(currentText.Substring(currentChar, currentText.Length - currentChar));
			sb.Append("</color>");
			label.SetTextDirectly(sb.ToString());
			// Resetting the length lets the same builder be reused for the next step's string.
			sb.Length = 0;
		}
	}

	public void SetText(string localeKey, float delay) {
		StartCoroutine(SetTextCoroutine(localeKey, delay));
	}

	IEnumerator SetTextCoroutine(string localKey, float delay) {
		// The label stays blank for the whole delay before the reveal begins.
		label.SetTextDirectly(string.Empty);
		yield return new WaitForSeconds(delay);
		SetText(localKey);
	}

	public void SetText(string localeKey) {
		currentText = Core.Locale.GetString(localeKey);
		StartWriting();
	}

	public void SetTextDirectly(string text) {
		currentText = text;
		StartWriting();
	}

	public bool IsWriting() {
		return writingCoroutine != null;
	}

}
