/*
 * Shows a message button in the top HUD while mail is waiting and plays a repeating wiggle
 * animation on it. It also handles the HUD's settings, achievements, card store and profile
 * buttons. Awake subscribes RefreshMessageButton to MailSystem.OnMailsUpdate, and OnDestroy
 * removes the subscription. On each refresh, the button images fade in or out and a coroutine
 * toggles the button. Turning the button on restarts the wiggle loop, whose enumerator is kept in
 * messageAnimation so it can be stopped before a new one starts.
 */
using UnityEngine;
using System.Collections;
using Valtanix.UI;
using UnityEngine.UI;

public class TopHud : HudWindow
{
	private IWindow settingsWindows = null;
	private IWindow cardsStoreModal = null;
	/// <summary>
	/// Holds the running wiggle enumerator so StopAnimation can stop exactly that coroutine; it is
	/// null when no wiggle is running.
	/// </summary>
	private IEnumerator messageAnimation = null;
	public GameObject messageButton;
	public Image messageButtonImg;
	public Image exlamationMarkImg;
	public Vector3 animationRotation;
	public float rotationDuration;
	public float delayBetweenRotations;
	public Ease animationEase;
	private Vector3 baseRotation = Vector3.zero;

	private void Awake()
	{
		MailSystem.OnMailsUpdate += RefreshMessageButton;
	}

	private void OnDestroy()
	{
		MailSystem.OnMailsUpdate -= RefreshMessageButton;
	}

	public void RefreshMessageButton()
	{
		// StartCoroutine on an inactive object would fail, so refreshes that arrive while the HUD
		// is hidden are ignored; OnWillShow and OnShown refresh again later.
		if (gameObject!= null && gameObject.activeSelf)
		{
			if (MailSystem.instance.CheckForMails())
			{
				if(gameObject.activeSelf)
					StartCoroutine(MessageButtonStateCoro(true,0f));

				messageButtonImg.CrossFadeAlpha(1f, 0.5f, true);
				exlamationMarkImg.CrossFadeAlpha(1f, 0.5f, true);
			}
			else
			{
				// The images fade over 0.5 seconds (unscaled time) and the button is switched off
				// only after the same 0.5 second delay, so the fade-out is visible before it
				// disappears.
				messageButtonImg.CrossFadeAlpha(0f, 0.5f, true);
				exlamationMarkImg.CrossFadeAlpha(0f, 0.5f, true);
				if (gameObject.activeSelf)
					StartCoroutine(MessageButtonStateCoro(false,0.5f));
			}
		}
	}

	private IEnumerator MessageButtonStateCoro(bool state, float delay)
	{
		yield return new WaitForSeconds(delay);
		if (state)
		{
			messageButton.gameObject.SetActive(true);
			StartAnimation();
		}
		else
		{
			messageButton.gameObject.SetActive(false);
		}
	}

	private void StopAnimation()
	{
		if (messageAnimation != null)
		{
			StopCoroutine(messageAnimation);
			messageAnimation = null;
		}
	}

	/// <summary>
	/// Stops any previous loop first, so repeated mail updates never leave two wiggle coroutines
	/// running.
	/// </summary>
	private void StartAnimation()
	{
		StopAnimation();
		messageAnimation = AnimationCoroutine();
		StartCoroutine(messageAnimation);
	}

	/// <summary>
	/// One cycle runs four tweens (right, left, right, left). Each tween gets an eighth of
	/// rotationDuration and is followed by a quarter wait, so a cycle takes rotationDuration, then
	/// pauses delayBetweenRotations. For example, rotationDuration 2 gives 0.25 s tweens and 0.5 s
	/// waits.
	/// </summary>
	private IEnumerator AnimationCoroutine()
	{
		while (gameObject.activeSelf)
		{
			float quarterOfRotationDuration = rotationDuration / 4;
			float oneEightOfRotationDuration = quarterOfRotationDuration / 2;
			for (int i = 0; i < 2; ++i)//two times rotation to right and two to left
			{
				//to right
				bTween.instance.Rotate(
					messageButton.transform,
                    baseRotation,
                    animationRotation,
					oneEightOfRotationDuration,//duration in seconds
					true,//is use time scale
					bTween.eLoopType.SinglePingPong,
					animationEase,
					true);
				yield return new WaitForSeconds(quarterOfRotationDuration);
				//to left
				bTween.instance.Rotate(
					messageButton.transform,
					baseRotation,
					-animationRotation,
					oneEightOfRotationDuration,//duration in seconds
					true,//is use time scale
					bTween.eLoopType.SinglePingPong,
					animationEase,
					true);
				yield return new WaitForSeconds(quarterOfRotationDuration);
			}
			yield return new WaitForSeconds(delayBetweenRotations);
		}
	}

	protected override void OnWillShow()
	{
		// Hides the button before the window appears, so it only comes back when the refresh finds
		// mail.
		messageButton.SetActive(false);
		base.OnWillShow();
		RefreshMessageButton();
	}

	protected override void OnShown()
	{
		RefreshMessageButton();
	}

	public void SettingsButton()
	{
		if (settingsWindows == null)
		{
			// The window is looked up once and cached. If the lookup returns null, nothing opens
			// but the click sound still plays.
			settingsWindows = Core.UI.GetWindow<SettingsWindow>();
		}

		if (settingsWindows != null)
		{
			settingsWindows.Show();
		}
		Core.Audio.Play("Button");
	}
	
	public void GameCenterButton()
	{
		if (ElriLio.GameEngine.IsPlayServicesAvailable())
		{
			PluginManager.ShowAchievements();
		}
		Core.Audio.Play("Button");
	}

	public void CardsStoreButton()
	{
		// Called before the store modal is looked up and shown.
		FiltersContainer.SelectModeAndRarityWithMostCards();
		if (cardsStoreModal == null)
		{
			cardsStoreModal = Core.UI.GetWindow<CardsStoreModal>();
		}
		if (cardsStoreModal != null)
		{
			cardsStoreModal.Show();
		}
		Core.Audio.Play("Button");
	}
	
	public void ShowPersonalizationWindow()
	{
		ZENVINIA.Betting.ShowPlayerProfileWindow();
	}

}
