/*
 * A modal window that shows one card texture enlarged on render layer 5 and announces its showing
 * and hiding through static events. It closes when the left mouse button is released.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;
using System;

public class ZoomWildCardWindow : ModalWindow
{
	public static Action ShowedZoomWildCardWindow;
	public static Action HiddenZoomWildCardWindow;

	public RawImage zoomedWildCard;

	public override int RenderLayer {
		get {
			return 5;
		}
	}

	protected override void OnEnabled()
	{
		base.OnEnabled();
	}

	protected override void OnWillShow()
	{
		base.OnWillShow ();

		if (ShowedZoomWildCardWindow != null)
			ShowedZoomWildCardWindow ();

	}

	protected override void OnWillHide()
	{
		base.OnWillHide ();
		if (HiddenZoomWildCardWindow != null)
			HiddenZoomWildCardWindow ();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
	}

	/// <summary>
	/// The texture is assigned before Show, so the window already holds the new card when it
	/// appears.
	/// </summary>
	public void Show(Texture wildCardTex)
	{
		zoomedWildCard.texture = wildCardTex;
		Show ();
	}

	void Update()
	{
		// Checked every frame while the component is active; a release anywhere on screen hides
		// the window.
		if (Input.GetMouseButtonUp (0))
			Hide ();
	}
}
