/*
 * On enable, shows the tick only if languageID's object name equals the active language name.
 */
using UnityEngine;

public class ActiveLanguage : MonoBehaviour {

	public GameObject languageID;
	public GameObject tick;
	void OnEnable () {
		if (languageID.name == Core.Locale.ActiveLanguage.Name)
		{
			tick.SetActive (true);
		}
		else
		{
			tick.SetActive (false);
		}
	}
}
