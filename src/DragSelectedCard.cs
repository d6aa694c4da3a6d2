/*
 * Specialises the draggable for a selected wild card. Dragging and dropping are switched off while
 * the zoom window is shown and back on when it hides, through events subscribed in OnEnable and
 * removed in OnDisable and OnDestroy. Ending a drag over nothing that handles drops raises
 * DiscardSelectedCard. The remaining methods place the card: they fade its image, tween it back to
 * a scroll element, or parent it under a transform or drop area. Parenting resets the saved base
 * position to zero, so a later revert lands on the new parent's origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using WildCards;

public class DragSelectedCard : DragRectTransform
{
    public Action DiscardSelectedCard;
    public UserWildCard userWildCard;

    public RawImage cardImage;

    /// <summary>
    /// Falls back to the RawImage on this object when none was assigned, and caches it in the
    /// field.
    /// </summary>
    private RawImage CardImage
    {
        get {
            if (cardImage == null)
            {
                cardImage = GetComponent<RawImage>();
            }
            return cardImage; 
        }
    }

    void OnEnable()
    {
        // These methods are declared without override, so they hide the base ones; the
        // base.OnEnable call still finds the parent drop area.
        base.OnEnable();
        ZoomWildCardWindow.ShowedZoomWildCardWindow += HandleShowedZoomWildCardWindow;
        ZoomWildCardWindow.HiddenZoomWildCardWindow += HandleHiddenZoomWildCardWindow;
    }

    void OnDisable()
    {
        base.OnDisable();
        ZoomWildCardWindow.ShowedZoomWildCardWindow -= HandleShowedZoomWildCardWindow;
        ZoomWildCardWindow.HiddenZoomWildCardWindow -= HandleHiddenZoomWildCardWindow;
        // The flags are restored on disable, so a card hidden during zoom is draggable again the
        // next time it is shown.
        canBeDragged = true;
        canBeDropped = true;
    }

    void OnDestroy()
    {
        ZoomWildCardWindow.ShowedZoomWildCardWindow-= HandleShowedZoomWildCardWindow;
        ZoomWildCardWindow.HiddenZoomWildCardWindow -= HandleHiddenZoomWildCardWindow;
        canBeDragged = true;
        canBeDropped = true;
    }

    void HandleShowedZoomWildCardWindow ()
    {
        canBeDragged = false;
        canBeDropped = false;
    }

    void HandleHiddenZoomWildCardWindow ()
    {
        canBeDragged = true;
        canBeDropped = true;
    }

    public override void OnBeginDrag(PointerEventData eventData)
	{
		if (canBeDragged == false)
			return;
		
		bTween.instance.Stop(animationID);
		basePosition = rectTransform.anchoredPosition;		
		lastParent = rectTransform.parent;
		rectTransform.SetParent(Core.UI.DefinedWindows.ActivityWindow.Canvas.transform);
		graphic.raycastTarget = false;
		
		if(BeginDragging != null)
			BeginDragging(transform);
	}

	public override void OnEndDrag(PointerEventData eventData)
	{		
		if(canBeDragged == false)
			return;
		
		// A drop counts as missed when the pointer ended over nothing, over an object without a
		// RectTransform, or over an object with no IDropHandler component.
		if (eventData.pointerEnter == null || eventData.pointerEnter.transform as RectTransform == null || eventData.pointerEnter.GetComponent<IDropHandler>() == null) 
		{
			if (DiscardSelectedCard != null)
				DiscardSelectedCard();

		}
		graphic.raycastTarget = true;

		
		if(EndDragging != null)
			EndDragging(transform);
	}

	public void PrepareToDrag(Texture texture)
	{
        gameObject.SetActive(true);
        CardImage.texture = texture;
        // Starts fully transparent with no fade; a later AlphaTo call makes it visible.
        AlphaTo(0f, 0f);
        canBeDragged = true;
        canBeDropped = true;
	}

    public void AlphaTo(float a, float duration = 0.15f)
    {
        gameObject.SetActive(true);
        bTween.instance.AlphaTo(CardImage, a, duration: duration, easeType: Ease.Linear, useUnscaledTime: true);
    }

    public void BackToSlider(WildCardScrollElement target, float duration = 0.15f)
    {
        bTween.instance.AlphaTo(CardImage, 0f, duration: duration, easeType: Ease.Linear, useUnscaledTime: true);
        if(target != null)
            bTween.instance.MoveTo(transform, target.transform, 0.15f, easeType: Ease.Linear, useUnscaledTime: true);
    }

    public void AnchorTo(Transform parent, float scale = 1.0f, bool animate = false)
    {
        // Setting transform.parent keeps the world position, so the non-animated branch zeroes
        // localPosition and the animated branch tweens it to zero.
        gameObject.transform.parent = parent;
        if(!animate)
        {
            transform.localPosition = Vector3.zero;
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            transform.localScale = Vector3.one;
            bTween.instance.MoveTo(transform, Vector3.zero, 0.15f, true, easeType: Ease.Linear, useUnscaledTime: true);
            bTween.instance.ScaleTo(transform, new Vector3(scale, scale, scale), 0.15f, easeType: Ease.Linear, useUnscaledTime: true);
        }
        lastParent = parent;
        basePosition = Vector2.zero;
        parentDrop = null;
    }

    public void AnchorToDropArea(DropRectTransform dropTran, float scale = 1.0f, bool animate = false)
    {
        gameObject.SetActive(true);
        AnchorTo(dropTran.transform, scale, animate);
        // Set after AnchorTo, because AnchorTo clears parentDrop.
        parentDrop = dropTran;
        AlphaTo(1f);

    }
}
