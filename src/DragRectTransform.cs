/*
 * Makes a UI element draggable. On drag start it records its anchored position and parent,
 * reparents under the activity window's canvas, and stops receiving raycasts so that drop targets
 * underneath get the pointer. It follows the pointer while dragging and turns raycasts back on
 * when the drag ends. Static events report begin, drag, end and click for any instance. RevertDrag
 * and RevertDragImmediately return it to the saved parent and position, with or without a tween,
 * and parentDrop tracks the drop area that holds it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(RectTransform), typeof(Graphic))]
public class DragRectTransform : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler {
	protected RectTransform			rectTransform;	
	protected RectTransform			draggingPlane;	
	protected Transform				lastParent;
	protected Vector2				basePosition;
	/// <summary>
	/// Holds -1 before any tween; OnBeginDrag stops the revert tween stored here so it does not
	/// fight the new drag.
	/// </summary>
	protected int					animationID = -1;		
	protected Graphic				graphic;
	[HideInInspector]
	public DropRectTransform		parentDrop;
    public bool canBeDragged = true;
    public bool canBeDropped = true;

    public static Action<Transform> BeginDragging;
	public static Action<Transform> EndDragging;
	public static Action<Transform> Dragging;
    public static Action<Transform> Clicked;

    public float cancelAnimDuration = 0.1f;

	protected void Awake () {
		rectTransform = GetComponent<RectTransform>();
		graphic = GetComponent<Graphic>();
		basePosition = rectTransform.anchoredPosition;
	}
	
	protected void OnEnable(){
		parentDrop = GetComponentInParent<DropRectTransform>();
	}
	
	protected void OnDisable(){
		// Disabling snaps the element back to the last saved position and forgets the drop area;
		// OnEnable looks the drop area up again among the parents.
		rectTransform.anchoredPosition = basePosition; 
		parentDrop = null;
	}
	
	public virtual void OnBeginDrag(PointerEventData eventData)
	{
		if(canBeDragged == false)
			return;
		
		bTween.instance.Stop(animationID);
		// Saved before reparenting, because RevertDrag restores this anchored position relative to
		// lastParent.
		basePosition = rectTransform.anchoredPosition;		
		lastParent = rectTransform.parent;
		rectTransform.SetParent(Core.UI.DefinedWindows.ActivityWindow.Canvas.transform);
		graphic.raycastTarget = false;
		
		if(BeginDragging != null)
			BeginDragging(transform);
	}
	
	public virtual void OnDrag(PointerEventData data)
	{	
		// The Dragging event fires even when canBeDragged is false, though the element then stays
		// in place.
		if(canBeDragged == true)
			SetDraggedPosition(data);
		
		if(Dragging != null)
			Dragging(transform);
	}
	
	public virtual void OnEndDrag(PointerEventData eventData)
	{		
		if(canBeDragged == false)
			return;
		
		graphic.raycastTarget = true;
		
		if(EndDragging != null)
			EndDragging(transform);
	}
	
	protected virtual void SetDraggedPosition(PointerEventData data) {
		Vector3 globalMousePos;
		// Converts the screen point into world space on the element's plane; without a press
		// camera the position is left unchanged.
		if (data.pressEventCamera != null && RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, data.position, data.pressEventCamera, out globalMousePos))
		{
			rectTransform.position = globalMousePos;
		}
	}

	public virtual void OnPointerClick(PointerEventData eventData)
	{
        if(Clicked != null)
            Clicked(rectTransform);
	}
    public void RevertDrag()
    {
        rectTransform.SetParent(lastParent);
        animationID = bTween.instance.MoveTo(transform, basePosition, cancelAnimDuration, true, easeType: Ease.Linear, useUnscaledTime: true);

    }

    public void RevertDragImmediately()
    {
        rectTransform.SetParent(lastParent);
        rectTransform.anchoredPosition = basePosition;
    }

	public RectTransform GetRectTransform()
	{
		return rectTransform;
	}
	
	public Transform GetLastParent()
	{
		return lastParent;
	}
    
    public UnityEngine.UI.Graphic GetGraphic()
    {
        return graphic;
    }
}
