/*
 * A popup button that forwards presses to the PopupWindow instance and plays the button sound. Its
 * type marks which action it stands for, and SetText records the locale key alongside the
 * localized label.
 */
using UnityEngine;
using UnityEngine.UI;

using Valtanix.UI;
using WildCards;

public class PopupButton : Valtanix.UI.Button
{
    public enum eButtonType
    {
        Cancel,
        ForCoins,
        ForVideo,
        Custom,
        Play
    }

    public eButtonType buttonType;
    [SerializeField]
    private Label label;

    [HideInInspector]
    public string localeKey;

    public void ButtonPressed()
    {
        PopupWindow.Instance.OnButtonPressed(this);
        Core.Audio.Play("Button");
    }

    public void SetText(string localeKey, string[] parameters)
    {
        this.localeKey = localeKey;
        label.SetText(localeKey, parameters);
    }

    public void SetText(string localeKey)
    {
        this.localeKey = localeKey;
        label.SetText(localeKey);
    }
}
