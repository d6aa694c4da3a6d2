/*
 * Window that lists the available mails as swipeable pages. When it is about to show, it asks
 * MailSystem for newly instantiated mail objects and wraps each one in a scroller page. Once
 * hidden, it hands the mails back and destroys the pages. It also follows UI transitions, showing
 * the back and currency HUDs when it becomes the front window and hiding them just before another
 * window covers it.
 */
using UnityEngine;
using Valtanix.UI;
using System.Collections.Generic;

public class MailBoxWindow : StandardWindow {
	public const string windowKey = "MailBoxWindow";
	
	List<GameObject> mails;

	public Transform content;
	public ScrollRectSnap scroller;
	public GameObject prefScrollGO;
	List<GameObject> scrollElements = new List<GameObject>();

	private void Awake() {
		// Both handlers are removed in OnDestroy, so the UI core keeps no reference to a destroyed
		// window.
		Core.UI.TransitionWillStart += TransitionWillStart;
		Core.UI.TransitionEnded += TransitionEnded;
	}
	
	private void OnDestroy() {
		Core.UI.TransitionWillStart -= TransitionWillStart;
		Core.UI.TransitionEnded -= TransitionEnded;
	}
	
	void TransitionWillStart(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow) {
		//window was restored - nothing to do
		if (baseWindow != null && baseWindow == targetWindow) {
			return;
		}
		
		if (this == targetWindow) {
			WillBeOnForeground();
		} else if (this == baseWindow) {
			WillBeOnBackground();
		}
	}
	void TransitionEnded(IHistoryTrigger baseWindow, IHistoryTrigger targetWindow) {
		//window was restored - nothing to do
		if (baseWindow != null && baseWindow == targetWindow) {
			return;
		}
		
		if (this == targetWindow) {
			BecameForeground();
		}else if (this == baseWindow) {
			BecameBackground();
		}
	}
	
	void WillBeOnForeground() {
	}
	
	void WillBeOnBackground() {
		Core.UI.HideWindow(BackHud.windowKey);
		Core.UI.HideWindow(AppModule.CurrencyHUDName);
	}
	
	void BecameForeground() {
		Core.UI.ShowWindow(BackHud.windowKey);
		Core.UI.ShowWindow(AppModule.CurrencyHUDName);
	}
	
	void BecameBackground() {
	}

	#region show / hide
	protected override void OnWillShow() {
		base.OnWillShow();

		mails = MailSystem.instance.GetMails();
		scroller.ClearScroll();
		scrollElements = AddGOsToScroller(mails, scroller);
	}

	protected override void OnWillHide() {
		base.OnWillHide();
	}

	protected override void OnHidden() {
		base.OnHidden();

		// Mails go back to MailSystem before their pages are destroyed, because each mail is
		// parented under a page.
		MailSystem.instance.ReturnMails(mails);
		foreach (GameObject scrollElement in scrollElements) {
			PrefabsFactory.Destroy(scrollElement);
		}
		scroller.ClearScroll();
	}
	#endregion

	#region GO arrangements
	/// <summary>
	/// Builds one page per mail, named ScrollGO_0, ScrollGO_1 and so on. Each page is sized 900 by
	/// 1300 with a layout width of 900, and the pages are returned in mail order.
	/// </summary>
	List<GameObject> AddGOsToScroller(List<GameObject> listGOs, ScrollRectSnap scroller) {
		int index = 0;
		List<GameObject> pages = new List<GameObject>();

		foreach (GameObject mail in listGOs) {
			GameObject page = PrefabsFactory.Instantiate(prefScrollGO, 1);
			page.name = "ScrollGO_" + index;
			index++;

			RectTransform pageRect = page.GetComponent<RectTransform>();
			pageRect.sizeDelta = new Vector2(900f, 1300f);

			UnityEngine.UI.LayoutElement layoutElement = page.AddComponent<UnityEngine.UI.LayoutElement>();
			layoutElement.minWidth = 900f;
			layoutElement.preferredWidth = 900f;

			// Passing false keeps the mail's local layout inside the page rather than its world
			// position.
			mail.transform.SetParent(pageRect.transform, false);
			pageRect.localPosition = Vector3.zero;
			pageRect.localScale = Vector3.one;

			scroller.AddPage(page);
			pages.Add(page);
		}

		return pages;
	}
	#endregion
}
