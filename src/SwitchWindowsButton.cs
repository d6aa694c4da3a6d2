/*
 * Shows WindowToShow, then hides WindowToHide, with both windows named in the inspector.
 */
using Valtanix.Audio;
using UnityEngine;

[AddComponentMenu("Valtanix/GUI/SwitchWindowButton")]
public class SwitchWindowsButton : MonoBehaviour
{
    public string WindowToHide;
    public string WindowToShow;

    public void SwitchWindow()
    {
        Core.UI.ShowWindow(WindowToShow);
        Core.UI.HideWindow(WindowToHide);
    }
}
