using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A paging scroll view: its pages stand side by side in the content of the ScrollRect (or in
/// this object), a drag moves them, and on release it snaps to the page nearest the centre.
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public float pageWidth = 900f;
	/// <summary>
	/// Share of the way to the page taken in a second while snapping.
	/// </summary>
	public float snapSpeed = 10f;

	/// <summary>
	/// Raised while the pages move, with the rectangle whose centre is the view's centre.
	/// </summary>
	public event Action<RectTransform> updateElement;
	/// <summary>
	/// Raised with the page the view has come to rest on.
	/// </summary>
	public event Action<RectTransform> snapedElement;

	private readonly List<RectTransform> pages = new List<RectTransform>();
	private ScrollRect scrollRect;
	private float offset;
	private int snapTarget = -1;
	private bool dragging;
	private bool locked;

	private RectTransform Content
	{
		get
		{
			if (scrollRect == null)
			{
				scrollRect = GetComponent<ScrollRect>();
			}
			return scrollRect != null && scrollRect.content != null ? scrollRect.content : (RectTransform)transform;
		}
	}

	private RectTransform View
	{
		get { return scrollRect != null && scrollRect.viewport != null ? scrollRect.viewport : (RectTransform)transform; }
	}

	/// <summary>
	/// Adds the page after the others; the first page added is the one the view rests on.
	/// </summary>
	public void AddPage(GameObject page)
	{
		RectTransform rect = page.GetComponent<RectTransform>();
		rect.SetParent(Content, false);
		pages.Add(rect);
		SetOffset(offset);
		if (pages.Count == 1)
		{
			SnapTo(0);
		}
	}

	/// <summary>
	/// Forgets the pages (their owner destroys them) and goes back to the start.
	/// </summary>
	public void ClearScroll()
	{
		pages.Clear();
		snapTarget = -1;
		dragging = false;
		SetOffset(0f);
	}

	public void LockScroller()
	{
		locked = true;
		dragging = false;
	}

	public void UnlockScroller()
	{
		locked = false;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (locked || pages.Count == 0)
		{
			return;
		}
		dragging = true;
		snapTarget = -1;
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!dragging)
		{
			return;
		}
		SetOffset(Mathf.Clamp(offset - eventData.delta.x, 0f, (pages.Count - 1) * pageWidth));
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!dragging)
		{
			return;
		}
		dragging = false;
		SnapTo(Mathf.Clamp(Mathf.RoundToInt(offset / pageWidth), 0, pages.Count - 1));
	}

	private void SnapTo(int page)
	{
		snapTarget = page;
	}

	private void Update()
	{
		if (snapTarget < 0 || snapTarget >= pages.Count)
		{
			return;
		}
		float target = snapTarget * pageWidth;
		float step = Mathf.Max(1f, Mathf.Abs(target - offset) * Mathf.Min(1f, snapSpeed * Time.deltaTime));
		SetOffset(Mathf.MoveTowards(offset, target, step));
		if (Mathf.Approximately(offset, target))
		{
			RectTransform page = pages[snapTarget];
			snapTarget = -1;
			if (snapedElement != null)
			{
				snapedElement(page);
			}
		}
	}

	/// <summary>
	/// Places the pages side by side, scrolled by the offset.
	/// </summary>
	private void SetOffset(float value)
	{
		offset = value;
		for (int i = 0; i < pages.Count; i++)
		{
			pages[i].anchoredPosition = new Vector2(i * pageWidth - offset, pages[i].anchoredPosition.y);
		}
		if (updateElement != null)
		{
			updateElement(View);
		}
	}
}
