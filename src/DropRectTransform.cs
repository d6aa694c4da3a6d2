/*
 * Receives drops of DragRectTransform elements. When parenting is on and the element allows
 * dropping, the element becomes a child placed at onDropPosition. ElementDropped fires only when
 * the element arrives from a different drop area, and parentDrop is updated before it fires, so
 * dropping back onto the same area raises no event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class DropRectTransform : MonoBehaviour, IDropHandler
{
	protected RectTransform rectTransform;
	protected RectTransform	draggingPlane;
	public Vector2			onDropPosition = Vector2.zero;
	public Action<RectTransform> ElementDropped;
    public bool parentingDroppedObject = true;

    private void Awake()
    {
        rectTransform = this.GetComponent<RectTransform>();
    }

    public virtual void OnDrop(PointerEventData eventData)
	{
		// Drags of objects without a RectTransform are ignored.
		if(eventData.pointerDrag != null && eventData.pointerDrag.transform as RectTransform != null)
		{
			draggingPlane = eventData.pointerDrag.transform as RectTransform;
			
			DragRectTransform drag = eventData.pointerDrag.GetComponent<DragRectTransform>();
			if(drag != null)
			{
                if (parentingDroppedObject == true && drag.canBeDropped == true)
                {
                    draggingPlane.SetParent(rectTransform);
                    draggingPlane.anchoredPosition = onDropPosition;
                }
				if(drag.parentDrop != this && ElementDropped != null)
				{
					drag.parentDrop = this;
					ElementDropped(draggingPlane);
				}
			}
		}
	}
}
