/*
 * Holds the game-over flow until the player chooses in a popup window. WaitingForButton is a
 * coroutine that waits for the game state to be active, shows the window, and finishes once a
 * button or a power-up use sets the pressed flag, leaving the choice in endTheGame.
 */
using UnityEngine;
using System.Collections;
using Valtanix.UI;
using Valtanix.Effects;

public class GameOverPopup : MonoBehaviour {

	private bool buttonWasPressed;

	public GameObject content;
	private PowerUpButton[] powerUpButtons;

	[HideInInspector]
	public bool endTheGame;

	private static GameOverPopup instance;
	/// <summary>
	/// Looked up by window name on first access; the result is cached only once a window carrying
	/// this component is found, and until then the getter returns null.
	/// </summary>
	public static GameOverPopup Instance
	{
		get
		{
			if (instance == null)
			{
				Window window = Core.UI.GetWindow("GameOverPopUp") as Window;
				if (window != null && window.GetComponent<GameOverPopup>() != null)
				{
					instance = window.gameObject.GetComponent<GameOverPopup>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		powerUpButtons = GetComponentsInChildren<PowerUpButton>(true);
	}

	void OnEnable()
	{
		buttonWasPressed = false;
		endTheGame = false;

		for (int i = 0; i < powerUpButtons.Length; i++)
		{
			powerUpButtons[i].gameObject.SetActive(true);
		}
		// Using any power-up counts as a button press, so the wait ends without changing
		// endTheGame.
		PowerUpButton.OnPowerUpUse += OtherPopupButton;
	}

	void OtherPopupButton(PowerUpButton.ePowerUpType powerUpType)
	{
		buttonWasPressed = true;
	}

	public void ButtonPressed(bool endTheGame)
	{
		this.endTheGame = endTheGame;
		buttonWasPressed = true;
		Core.Audio.Play("Button");
	}

	public IEnumerator WaitingForButton()
	{
		content.SetActive(true); // for turning on and off buttons
		while (!(Core.States.Active is GameState))
		{
			yield return new WaitForEndOfFrame();
		}

		Core.UI.ShowWindow(AppModule.GameOverPopUpName);
		while (!buttonWasPressed)
		{
			yield return new WaitForEndOfFrame();
		}

		buttonWasPressed = false;
		Core.UI.HideWindow(AppModule.GameOverPopUpName);
		content.SetActive(false);
	}
}
