using Valtanix.UI;

/// <summary>
/// The back button shown over the menus; it takes the same step back as the phone's back key.
/// </summary>
public class BackHud : HudWindow
{
	public static readonly string windowKey = "BackHUD";

	public void BackButton()
	{
		Core.Audio.Play("Button");
		Core.RequestBack();
	}
}
