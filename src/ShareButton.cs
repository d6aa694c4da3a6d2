/*
 * Plays the attached effect, then after 0.15 seconds shares "gameover" and plays the button sound.
 */
using Valtanix.Effects;
using Valtanix.UI;

public class ShareButton : Button
{
    public void ButtonPressed()
    {
		var effect = GetComponent<Effect>();
		effect.Play();

        Valtanix.Utils.InvokeAfter(() => {
            ShareManager.Instance.Share("gameover");
            Core.Audio.Play("Button");
        }, 0.15f);
    }
}
