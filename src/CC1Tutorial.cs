/*
 * Runs the tutorial's popups and hint overlay through one scene object, which is found in the
 * scene or created on first access to Ins. StartTutorial locks banner display and shows the skip
 * HUD, and TutorialFinished unlocks it and clears everything, destroying the object.
 * ShowTutorialPopUp waits until the popup window and game state are loaded, hides the hint hand,
 * shows the TutorialHUD message and hooks into its hide events. The static isPopupShowed flag
 * links the two flows: ShowHoleCoro waits on it, and TutorialPopupWillHide resets it.
 */
using System.Collections;
using UnityEngine;

public class CC1Tutorial : MonoBehaviour
{
	private static CC1Tutorial ins = null;

	/// <summary>
	/// Looks for an existing instance in the scene first and creates a new GameObject only when
	/// none exists, so the getter does not return null.
	/// </summary>
	public static CC1Tutorial Ins
	{
		get
		{
			if (ins == null)
			{
				ins = (CC1Tutorial)FindObjectOfType(typeof(CC1Tutorial));
			}
			if (ins == null)
			{
				GameObject go = new GameObject("CC1Tutorial");
				ins = go.AddComponent<CC1Tutorial>();
			}
			return ins;
		}
	}

	public static bool IsPopup
	{
		get
		{
			return isPopupShowed && BoardBehaviour.IsTutorial;
		}
	}

	private SpriteRenderer tutHand;
	/// <summary>
	/// Resolved lazily from the board's hand object, and retried on every access while
	/// BoardBehaviour.Me is still null.
	/// </summary>
	private SpriteRenderer TutHand
	{
		get
		{
			if (tutHand == null && BoardBehaviour.Me != null)
			{
				tutHand = BoardBehaviour.Me.TutHand.GetComponent<SpriteRenderer>();
			}
			return tutHand;
		}
	}

	void OnDestroy()
	{
		TutorialClear();
	}

	public void StartTutorial()
	{
        Core.Adverts.Banners.DisplayRestrictions.Raise();
        
		if (Core.UI.GetWindow<SkipHud>() != null && !GUtility.Me.IsTutorailFromOption)
		{
			Core.UI.GetWindow<SkipHud>().Show();
		}
	}
	

	/// <summary>
	/// Destroying the object here means the next Ins access finds or builds a fresh instance.
	/// </summary>
	void TutorialClear()
	{
		isPopupShowed = false;
		if (TutHand != null)
		{
			TutHand.enabled = true;
		}
		HideTutorialPopup();
        Core.UI.HideWindow(AppModule.CheeseWindowName);
		Destroy(gameObject);
	}

	public void TutorialFinished()
	{
        // Released only while locked, which pairs it with the Raise in StartTutorial.
        if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
        {
            Core.Adverts.Banners.DisplayRestrictions.Release();
        }
		TutorialClear();
		if (Core.UI.GetWindow<SkipHud>() != null)
		{
			Core.UI.GetWindow<SkipHud>().Hide();
		}
	}

	float popupShowTime;
	public void ShowTutorialPopUp(string msg, float popupPivot = 0.5f, float closeAfter = 10, float blockClosePopupTime = 0.5f)
	{
		// Earliest time at which the popup may be closed: a call at 12.0 s with the default 0.5
		// gives 12.5, and AllowHidePopup refuses until level time passes 12.5.
		popupShowTime = Time.timeSinceLevelLoad + blockClosePopupTime;
		StartCoroutine(ShowTutorialPopUpCoro(msg, popupPivot, closeAfter));
	}

	IEnumerator ShowTutorialPopUpCoro(string msg, float popupPivot = 0.5f, float closeAfter = 10)
	{
		TutHand.enabled = false;

		isPopupShowed = true;

		Debug.Log("1");
		while (PopupWindow.Instance == null ||
			   Core.UI.GetWindow<PopupWindow>() == null ||
			   !InitState.isStateLoaded)
		{
			Debug.LogError("ShowTutorialPopUpCoro " +
							(PopupWindow.Instance == null) + " " +
							(Core.UI.GetWindow<PopupWindow>() == null) + " " +
							(!InitState.isStateLoaded));
			yield return new WaitForEndOfFrame();
		}
		Debug.Log("2");

		if (CheeseWindow.Instance != null)
			CheeseWindow.Instance.Hide();

		Debug.Log("3");
		if (Core.UI.GetWindow<SkipHud>() != null && !GUtility.Me.IsTutorailFromOption)
		{
			Core.UI.GetWindow<SkipHud>().Show();
		}
		

		yield return new WaitForSeconds(0.2f);

		Debug.Log("4");

		Core.Audio.Play("FreamAppear");

		Debug.Log("5");
		// Handlers are added on every show and removed in TutorialPopupWillHide, so each shown
		// popup is paired with one hide.
		TutorialHUD.Instance.WillHide += TutorialPopupWillHide;
		TutorialHUD.Instance.HideCondition += AllowHidePopup;
		TutorialHUD.Instance.Show(msg);

		Debug.Log("6");
		// The earlier timer is cancelled first so that it cannot close this popup early; the
		// auto-close then fires after closeAfter seconds (default 10).
		CancelInvoke("HideTutorialPopup");
		Invoke("HideTutorialPopup", closeAfter);
	}

	public void HideTutorialPopup()
	{
		TutorialHUD.Instance.Hide();
	}

	void TutorialPopupWillHide()
	{
		// Block effects are disabled only when the flag shows a popup was actually up.
		if (isPopupShowed && BoardBehaviour.Me != null)
		{
			BoardBehaviour.Me.DisableBlockEffects();
		}

		if (TutHand != null)
		{
			TutHand.enabled = true;
		}

		isPopupShowed = false;

		TutorialHUD.Instance.WillHide -= TutorialPopupWillHide;
		TutorialHUD.Instance.HideCondition -= AllowHidePopup;
	}

	bool AllowHidePopup()
	{
		return popupShowTime < Time.timeSinceLevelLoad;
	}
	

	public void ShowHole(int tutorialStep, Camera cam, Vector3 pos)
	{
		StartCoroutine(ShowHoleCoro(cam, pos));
	}

	IEnumerator ShowHoleCoro(Camera cam, Vector3 pos)
	{
		// The hole appears only after the cheese window exists and any tutorial popup has been
		// dismissed.
		while (Core.UI.GetWindow<CheeseWindow>() == null || isPopupShowed)
		{
			yield return new WaitForEndOfFrame();
		}
		TutHand.enabled = true;
		CheeseWindow.Instance.SetHole(cam, pos, 0.2f);
	}

	
	void Update()
	{
		// Selecting a tile hides the cheese hint on the same frame.
		if (BoardBehaviour.isTileSelected && CheeseWindow.Instance != null && CheeseWindow.Instance.IsVisible)
		{
			CheeseWindow.Instance.Hide();
		}
	}

    /// <summary>
    /// Static, so IsPopup and ShowHoleCoro read it without an instance; TutorialClear and
    /// TutorialPopupWillHide reset it.
    /// </summary>
    public static bool isPopupShowed;
}
