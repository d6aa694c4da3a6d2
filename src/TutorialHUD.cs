using System;
using System.Collections;
using UnityEngine;
using Valtanix.UI;

/// <summary>
/// The tutorials' message: a panel with a text at a chosen height of the screen, an optional
/// close button, an optional "next" button and an optional dimmed background with holes over
/// what the tutorial points at. A press on the panel closes it once every HideCondition allows.
/// </summary>
public class TutorialHUD : HudWindow
{
	public delegate bool dBoolReturn();

	public Label messageLabel;
	public RectTransform panel;
	public GameObject closeButton;
	public GameObject nextButton;
	public CheeseBackgroundScript background;

	public event dBoolReturn HideCondition;
	public event Action ButtonNextPressed;

	private Coroutine nextButtonCoroutine;

	public static TutorialHUD Instance
	{
		get { return Core.UI.GetWindow<TutorialHUD>(); }
	}

	/// <summary>
	/// heightFraction places the panel: 0 at the bottom of the screen, 1 at the top.
	/// </summary>
	public void Show(string messageKey, bool showCloseButton = false, bool showNextButton = false, float nextButtonDelay = 0f, bool showBackground = false, float heightFraction = 0.5f)
	{
		messageLabel.SetText(messageKey);
		panel.anchorMin = new Vector2(panel.anchorMin.x, heightFraction);
		panel.anchorMax = new Vector2(panel.anchorMax.x, heightFraction);
		panel.pivot = new Vector2(panel.pivot.x, heightFraction);
		panel.anchoredPosition = new Vector2(panel.anchoredPosition.x, 0f);
		closeButton.SetActive(showCloseButton);
		background.image.enabled = showBackground;
		if (showNextButton)
		{
			ShowNextButton(nextButtonDelay, true);
		}
		else
		{
			HideNextButton();
		}
		Show();
	}

	/// <summary>
	/// The panel's and the close button's press.
	/// </summary>
	public void OnPanelPressed()
	{
		if (HideCondition != null)
		{
			foreach (dBoolReturn condition in HideCondition.GetInvocationList())
			{
				if (!condition())
				{
					return;
				}
			}
		}
		Hide();
	}

	/// <summary>
	/// The next button's press.
	/// </summary>
	public void OnNextPressed()
	{
		Core.Audio.Play("Button");
		HideNextButton();
		if (ButtonNextPressed != null)
		{
			ButtonNextPressed();
		}
	}

	public void ShowNextButton(float delay, bool popIn)
	{
		HideNextButton();
		if (isActiveAndEnabled)
		{
			nextButtonCoroutine = StartCoroutine(ShowNextButtonCoroutine(delay, popIn));
		}
		else
		{
			nextButton.SetActive(true);
		}
	}

	public void HideNextButton()
	{
		if (nextButtonCoroutine != null)
		{
			StopCoroutine(nextButtonCoroutine);
			nextButtonCoroutine = null;
		}
		nextButton.SetActive(false);
	}

	/// <summary>
	/// Dims the screen and opens a hole, to the given part of the screen's height, over the
	/// target.
	/// </summary>
	public void SetHole(Transform target, float heightFraction, int holeID)
	{
		background.image.enabled = true;
		background.SetPosition(Core.UI.Camera, target.position, holeID);
		background.AnimateRadius(heightFraction, holeID);
		background.EnableMaterial();
	}

	/// <summary>
	/// Closes the holes slowly.
	/// </summary>
	public void HideHole()
	{
		for (int i = 0; i < CheeseBackgroundScript.maxNoHoles; i++)
		{
			background.AnimateRadius(0f, i);
		}
	}

	/// <summary>
	/// Closes the holes at once.
	/// </summary>
	public void RemoveHoles()
	{
		background.DisableMaterial();
	}

	public void ShowBackground()
	{
		background.image.enabled = true;
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		HideNextButton();
		background.DisableMaterial();
	}

	private IEnumerator ShowNextButtonCoroutine(float delay, bool popIn)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		nextButton.SetActive(true);
		if (popIn)
		{
			int id = bTween.instance.Scale(nextButton.transform, Vector3.zero, Vector3.one, 0.3f, bTween.eLoopType.None, Ease.EaseOutBack);
			bTween.instance.RegisterID(nextButton, id);
		}
		nextButtonCoroutine = null;
	}
}
