using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The icon of a game mode, as the menu's mode tiles, the ranking window and the icon flying
/// between them show it.
/// </summary>
public class GameIcon : MonoBehaviour
{
	/// <summary>
	/// Hides every icon that was set to hide with the others.
	/// </summary>
	public static Action eventHideAllGameIcons;

	public Image image;
	public Color lockedColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private void OnDestroy()
	{
		eventHideAllGameIcons -= Hide;
	}

	/// <summary>
	/// Shows the mode's icon, greyed when locked. popIn grows it from nothing; hideWithOthers
	/// makes eventHideAllGameIcons hide it.
	/// </summary>
	public void SetImageForMode(GameModes mode, bool popIn = false, bool locked = false, bool hideWithOthers = true)
	{
		if (image == null)
		{
			image = GetComponent<Image>();
		}
		image.sprite = GUIConfig.instance.GetModeConfig(mode).icon;
		image.color = locked ? lockedColor : Color.white;

		eventHideAllGameIcons -= Hide;
		if (hideWithOthers)
		{
			eventHideAllGameIcons += Hide;
		}

		gameObject.SetActive(true);
		if (popIn)
		{
			bTween.instance.Stop(gameObject);
			int id = bTween.instance.Scale(transform, Vector3.zero, Vector3.one, 0.3f, bTween.eLoopType.None, Ease.EaseOutBack);
			bTween.instance.RegisterID(gameObject, id);
		}
	}

	/// <summary>
	/// Puts the icon into the rectangle, filling it.
	/// </summary>
	public void AnchorToRectTranform(RectTransform parent)
	{
		RectTransform rectTransform = transform as RectTransform;
		transform.SetParent(parent, false);
		if (rectTransform != null)
		{
			rectTransform.anchorMin = Vector2.zero;
			rectTransform.anchorMax = Vector2.one;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.offsetMax = Vector2.zero;
		}
		transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Flies to the world position and is destroyed when it gets there.
	/// </summary>
	public void MoveToAndDestroy(Vector3 position, float duration)
	{
		GameiconAnimationsController.ins.Add(this);
		bTween.instance.Stop(gameObject);
		int id = bTween.instance.MoveTo(transform, position, duration, false, bTween.eLoopType.None, Ease.EaseOutQuart);
		bTween.instance.RegisterID(gameObject, id, OnArrived);
	}

	public void Destroy()
	{
		GameiconAnimationsController.ins.Remove(this);
		eventHideAllGameIcons -= Hide;
		bTween.instance.Stop(gameObject);
		PrefabsFactory.Destroy(gameObject);
	}

	private void OnArrived(GameObject go)
	{
		Destroy();
	}

	private void Hide()
	{
		if (this != null)
		{
			gameObject.SetActive(false);
		}
	}
}
