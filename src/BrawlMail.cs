/*
 * Mail card for the current brawl mode. Each time it is enabled it fills the title and board image
 * from BrawlsDataHandler.mode, and PlayGame closes the mailbox and starts that mode.
 */
using UnityEngine;
using Valtanix.UI;

public class BrawlMail : MonoBehaviour {
	public Label title;
	public UnityEngine.UI.Image image;

	void OnEnable () {

		title.SetText(GameModesHandler.GetBrawlTitleKey((GameModes)BrawlsDataHandler.mode));
		image.sprite = Resources.Load<Sprite>("Sprites/Boards/board_0_" + BrawlsDataHandler.mode);
	}

	public void PlayGame()
	{

		Core.UI.GetWindow(MailBoxWindow.windowKey).HideWithoutTransition();

		Singleton<GUtility>.Me.StartGame(BrawlsDataHandler.mode, false);
	}

}
