/*
 * Fades a button's Image and the first Label among its children in or out with CrossFadeAlpha.
 * Both are looked up on every call if not already found, so Show and Hide work even before any
 * other setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;

public class ButtonAlphaEffect : MonoBehaviour
{
    private Image buttonImg;
    private Label textLabel;

    private void Initialize()
    {
        if (buttonImg == null)
            buttonImg = GetComponent<Image>();
        
        if (textLabel == null)
            textLabel = GetComponentInChildren<Label>();
    }

    public void Show(float time = 0f, bool firstHide = false)
    {
        Initialize();

        // Hide with zero duration runs first, so the fade-in that follows starts from transparent
        // rather than from the current alpha.
        if (firstHide)
            Hide();


        if (buttonImg != null)
            buttonImg.CrossFadeAlpha(1, time, true);

        if (textLabel != null)
            textLabel.CrossFadeAlpha(1, time, true);
    }

    public void Hide(float time = 0f)
    {
        Initialize();

        if (buttonImg != null)
            buttonImg.CrossFadeAlpha(0, time, true);

        if (textLabel != null)
            textLabel.CrossFadeAlpha(0, time, true);
    }
}
