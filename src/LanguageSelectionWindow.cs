/*
 * Lets the player pick a language. ChangeLanguage maps the tapped button's GameObject name to a
 * SystemLanguage name, applies it through Core.Locale and closes the window. The static next and
 * previous methods step through a fixed list from a static current name, wrapping at both ends.
 * While this window is shown, the "BackHUD" window is shown with it, and it is hidden again when
 * this window starts hiding.
 */
using System.Collections.Generic;
using UnityEngine;
using Valtanix;
using Valtanix.UI;


public class LanguageSelectionWindow : StandardWindow
{
    #region fields
    IWindow backHud;
    #endregion
    #region properties
    #endregion
    #region methods
    
    protected override void OnWillHide()
    {
        base.OnWillHide();       
        
        // BackHUD is looked up once and cached; if the lookup fails, it is retried on the next
        // show or hide.
        if(backHud == null) backHud = Core.UI.GetWindow("BackHUD");
        if(backHud != null) backHud.Hide();
    }
    
    protected override void OnShown()
    {
        base.OnShown();
        
        if(backHud == null) backHud = Core.UI.GetWindow("BackHUD");
        if(backHud != null) backHud.Show();
        Core.Audio.Play("BoardMoving");
    }
    #endregion


    /// <summary>
    /// Shared by ChangeLanguage, NextLanguge and PrevLanguge. It starts empty, which matches no
    /// entry in the list.
    /// </summary>
    static string currentLangugage = string.Empty;

    /// <summary>
    /// The order here is the cycling order, and each entry matches a SystemLanguage enum name used
    /// in ToSystemLang.
    /// </summary>
    static string[] langugages = new string[]{"English", "Spanish", "Portuguese", "German", "French", "Italian", "Polish", "Dutch", "Russian", "Japanese", "Korean", "ChineseTraditional", "ChineseSimplified", "Arabic", "Indonesian", "Thai"};
    static Dictionary<string, int> fwm;

    public void ChangeLanguage(GameObject go)
    {
        string SysLang = SystemLanguage.English.ToString();
        // The button's GameObject name is stored as-is, but a name not in the switch below is
        // applied as English.
        currentLangugage = go.name;
        SysLang = ToSystemLang(currentLangugage);


        Core.Locale.SetActiveLanguage(SysLang);

        Core.UI.HideWindow(key);

        Core.Audio.Play("Button");
    }

    public static string ToSystemLang(string langName)
    {
        string SysLang = string.Empty;
        switch (langName)
        {
            case "English":
            // The default case shares the English case, so any unlisted name, including empty or
            // null, yields "English".
            default:
                SysLang = SystemLanguage.English.ToString();
                break;
            case "Spanish":
                SysLang = SystemLanguage.Spanish.ToString();
                break;
            case "Portuguese":
                SysLang = SystemLanguage.Portuguese.ToString();
                break;
            case "German":
                SysLang = SystemLanguage.German.ToString();
                break;
            case "French":
                SysLang = SystemLanguage.French.ToString();
                break;
            case "Italian":
                SysLang = SystemLanguage.Italian.ToString();
                break;
            case "Polish":
                SysLang = SystemLanguage.Polish.ToString();
                break;
            case "Dutch":
                SysLang = SystemLanguage.Dutch.ToString();
                break;
            case "Russian":
                SysLang = SystemLanguage.Russian.ToString();
                break;
            case "Japanese":
                SysLang = SystemLanguage.Japanese.ToString();
                break;
            case "Korean":
                SysLang = SystemLanguage.Korean.ToString();
                break;
            case "ChineseTraditional":
                SysLang = SystemLanguage.ChineseTraditional.ToString();
                break;
            case "ChineseSimplified":
                SysLang = SystemLanguage.ChineseSimplified.ToString();
                break;
            case "Arabic":
                SysLang = SystemLanguage.Arabic.ToString();
                break;
            case "Indonesian":
                SysLang = SystemLanguage.Indonesian.ToString();
                break;
            case "Thai":
                SysLang = SystemLanguage.Thai.ToString();
                break;
        }
        return SysLang;
    }

    public static void NextLanguge()
    {
        List<string> lst = new List<string>();
        lst.AddRange(langugages);
        // IndexOf returns -1 when the current name is not in the list, e.g. the empty start value,
        // so the next step lands on index 0, English. From Thai, 16 % 16 wraps back to 0.
        int index = lst.IndexOf(currentLangugage);
        index++;
        currentLangugage = langugages[index % lst.Count];
        Core.Locale.SetActiveLanguage(currentLangugage);
    }

    public static void PrevLanguge()
    {
        List<string> lst = new List<string>();
        lst.AddRange(langugages);
        int index = lst.IndexOf(currentLangugage);
        index--;

        // From English (0) or an unknown name (-1), the index goes negative and wraps to the last
        // entry, Thai.
        if (index < 0)
            index = langugages.Length - 1;

        currentLangugage = langugages[index % lst.Count];

        Core.Locale.SetActiveLanguage(currentLangugage);
    }
}
