/*
 * Forwards a press to the CheeseWindow from the UI manager and plays the button sound.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;

public class CheeseButton : Valtanix.UI.Button
{
    public void ButtonPressed()
    {
        Core.UI.GetWindow<CheeseWindow>().OnButtonPressed();
        Core.Audio.Play("Button");
    }
}
