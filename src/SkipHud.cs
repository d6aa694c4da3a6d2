/*
 * Plays a click, then calls the static Skip action if any handler is set.
 */
using UnityEngine;
using Valtanix;
using Valtanix.UI;

public class SkipHud : HudWindow
{
    public static readonly string windowKey = "SkipHUD";

    public static System.Action Skip;

    public void SkipButton()
    {
        Core.Audio.Play("Button");

        if( Skip != null ) Skip();
    }
}
