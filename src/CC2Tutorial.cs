/*
 * Drives the tutorial's message popups and moves the tutorial on as each popup closes.
 * ShowTutorialPopUp shows the text for a step, sets up that step's hand hint and open cells, and
 * starts a timer that hides the popup on its own. When the popup's button is pressed,
 * ActionPopupHideCoro runs with a zero delay and advances the tutorial state, which can show the
 * next message or finish the tutorial. isPopupShowed and blockClosePopup are shared by the popup
 * callbacks, Update and ShowHoleCoro.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CC2Tutorial : MonoBehaviour {

    public enum TutorialSteps
    {
        Msg1,
        Msg2,
        Msg3,
        Msg4,
        MsgEnd
    }

    private static CC2Tutorial ins;
    /// <summary>
    /// Lazy singleton: when no instance is cached it logs an error, searches the scene, and as a
    /// last resort creates a new GameObject carrying this component.
    /// </summary>
    public static CC2Tutorial Ins
    {
        get
        {
            if (ins == null)
            {
                Debug.LogError("CC2Tutorial ins == null");
                ins = (CC2Tutorial)FindObjectOfType(typeof(CC2Tutorial));
            }

            if (ins == null)
            {
                GameObject instance = new GameObject("CC2Tutorial");
                ins = instance.AddComponent<CC2Tutorial>();
            }
            return ins;
        }
    }


    /// <summary>
    /// Set on every show and cleared only on the zero-delay path of ActionPopupHideCoro. It gates
    /// the any-key close in Update and makes ShowHoleCoro wait.
    /// </summary>
    private bool isPopupShowed = false;

    /// <summary>
    /// Earliest time since level load at which the popup may close. For example, a popup shown at
    /// 12.0s cannot be closed until the time passes 13.0s.
    /// </summary>
    private float blockClosePopup;

    public void ShowTutorialPopUp(TutorialSteps tutorialStep, float closeAfter = 10.0f)
    {
        blockClosePopup = Time.timeSinceLevelLoad + 1.0f;

        if (Core.UI.GetWindow<CheeseWindow>() != null)
        {
            Core.UI.GetWindow<CheeseWindow>().Hide();
        }

        isPopupShowed = true;
        string tutorialPhrase = string.Empty;


        // Each step maps to a fixed string that becomes the popup text. A value outside these
        // cases leaves the text empty.
        switch (tutorialStep)
        {
            case TutorialSteps.Msg1:
                tutorialPhrase = "helpMsg01";
                break;
            case TutorialSteps.Msg2:
                tutorialPhrase = "helpMsg02";
                break;
            case TutorialSteps.Msg3:
                tutorialPhrase = "helpMsg03";
                break;
            case TutorialSteps.Msg4:
                tutorialPhrase = "helpMsg04";
                break;
            case TutorialSteps.MsgEnd:
                tutorialPhrase = "helpEnd";
                break;
        }


        Core.Audio.Play("FreamAppear");
        var content = new PopupWindow.PopupContent
        {
            title = string.Empty,
            text = tutorialPhrase,
            forCoinsButton = false,
            forVideoButton = false,
            hasCancelButton = false,
            showBackground = false,
        };

        var events = new PopupWindow.PopupEvents();
        events.ButtonPressed += PopupButtonPressed;
        events.HideCondition += AllowHidePopup;
        // A button press is routed to PopupButtonPressed, and any hide request is checked against
        // AllowHidePopup for the one-second block.
        PopupWindow.Instance.Show(content, events, false, false);
 
		// Tutorial-only side effects: in RotatedSecondOption the hand animation plays and only
		// cells "02", "03" and "13" keep their colliders. PlacedOne and other states add nothing
		// here.
		if(ElriLio2.GUtilityForElriLio2.Me.PProgress.IsTutorial)
		{
			switch (ElriLio2.GamePlayScriptElriLio2.Instance.CurrentState) {
				case ElriLio2.TutorialStates.PlacedOne:
					break;
				case ElriLio2.TutorialStates.RotatedSecondOption:
					ElriLio2.AnimateHand.Instance.TutorialState = "Rotated";
					ElriLio2.AnimateHand.Instance.Animate();
				ElriLio2.GamePlayScriptElriLio2.Instance.EnableColliderOfOnlyOneCell(new List<string>{"02","03","13"});
					break;
			}
		}
        // With the default value the popup hides itself after 10 seconds unless a button press
        // cancels this coroutine first.
        ActionPopupHide(closeAfter);
    }

    private void ActionPopupHide(float closeAfter)
    {
        StartCoroutine(ActionPopupHideCoro(closeAfter));
    }

    private IEnumerator ActionPopupHideCoro(float closeAfter)
    {
        yield return new WaitForSeconds(closeAfter);
        // The timed path only hides the popup and leaves isPopupShowed true. State advances only
        // when closeAfter is 0.
        if (isPopupShowed && closeAfter > 0)
        {
            HideTutorialPopup();
            yield break;
        }
        // Reached after a button press (delay 0) or when the popup was already marked hidden. From
        // here the tutorial state machine advances.
        isPopupShowed = false;
		if(ElriLio2.GUtilityForElriLio2.Me.PProgress.IsTutorial) {
	        switch (ElriLio2.GamePlayScriptElriLio2.Instance.CurrentState)
	        {
	            case ElriLio2.TutorialStates.None:
	                // From None, the options move after 0.5s, the state becomes MessageSecondDone,
	                // only cell "23" stays clickable, and Msg2 starts the whole show/hide cycle
	                // again.
	                Invoke("ScaleUpOptions", 0.5f);
	                ElriLio2.GamePlayScriptElriLio2.Instance.CurrentState = ElriLio2.TutorialStates.MessageSecondDone;
					ElriLio2.AnimateHand.Instance.Animate();
					ElriLio2.GamePlayScriptElriLio2.Instance.EnableColliderOfOnlyOneCell(new List<string>{"23"});
	                ShowTutorialPopUp(TutorialSteps.Msg2);
	                break;
				case ElriLio2.TutorialStates.TutorialFinished:
					ElriLio2.GamePlayScriptElriLio2.Instance.EnableAlphaOnCells();
					EndTutorial();
					break;
	        }
		}
    }

    private void PopupButtonPressed(PopupButton buttonType)
    {
        if (gameObject != null)
        {
            // StopAllCoroutines cancels the pending auto-hide timer, but also any ShowHoleCoro or
            // EndTutorialCoro running on this component. The zero delay then advances the tutorial
            // at once.
            StopAllCoroutines();
            StartCoroutine(ActionPopupHideCoro(0));
        }
    }

    private void ScaleUpOptions()
    {
        ElriLio2.OptionsManager.Instance.MoveGeneratedOptionsForTutorial();
    }

    

    private void HideTutorialPopup()
    {
        PopupWindow.Instance.HidePopup(PopupButton.eButtonType.Cancel);
        Core.Audio.Play("Button");
    }

    private bool AllowHidePopup()
    {
        // Strict comparison: the popup may close only after the blocked second has fully passed.
        if (blockClosePopup < Time.timeSinceLevelLoad)
        {
            return true;
        }
        return false;
    }

    public void ShowHole(Vector3 pos)
    {
        StartCoroutine(ShowHoleCoro(ElriLio2.GamePlayScriptElriLio2.Instance.GamePlayCamera, pos));
    }

    private IEnumerator ShowHoleCoro(Camera cam, Vector3 pos)
    {
        yield return new WaitForSeconds(0.5f);
        // Polls once per frame, logging each time, until the cheese window exists and no tutorial
        // popup is showing.
        while (CheeseWindow.Instance == null || isPopupShowed)
        {
            Debug.LogError("2 Core.UI.GetWindow<CheeseWindow>() == null" + Core.UI.GetWindow<CheeseWindow>()+"  "+ isPopupShowed);
            yield return new WaitForEndOfFrame();
        }

        Core.UI.GetWindow<CheeseWindow>().SetHole(cam, pos, 0.2f, 0);
    }

    private void EndTutorial()
    {
        StartCoroutine(EndTutorialCoro());
    }

    /// <summary>
    /// The finished flag is saved to cloud preferences and player progress before the one-second
    /// wait. The switch to Classic mode and the re-enabling of all cells happen after it.
    /// </summary>
    private IEnumerator EndTutorialCoro()
    {
        if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
        {
            Core.Adverts.Banners.DisplayRestrictions.Release();
        }
        AppModule.ShowGameHUD(false);

        Core.Data.GetProperty<bool>("tutorial_is_finished", true, Valtanix.Data.Preferences.Persistence.Cloud).Value = true;
        Core.Data.SaveAll();

        GUtility.Me.GameStatus = GamePlayState.Gameplay;

        ElriLio2.GUtilityForElriLio2.Me.PProgress.IsTutorial = false;
        Singleton<ElriLio2.GUtilityForElriLio2>.Me.SavePProgres();

        yield return new WaitForSeconds(1);

        ElriLio2.GUtilityForElriLio2.Me.CurrentGamePlayMode = ElriLio2.GamePlayModes.Classic;
		
		ElriLio2.GamePlayScriptElriLio2.Instance.EnableAllCells();	
    }

    void Update()
    {
        // While in the tutorial, any key or click closes a showing popup once the one-second block
        // has passed.
        if (ElriLio2.GUtilityForElriLio2.Me.PProgress.IsTutorial && Input.anyKeyDown && isPopupShowed && AllowHidePopup())
        {
            HideTutorialPopup();
        }
    }
}
