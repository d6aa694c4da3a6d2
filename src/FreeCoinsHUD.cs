/*
 * Shows a free-coins button in one of three forms based on FreeCoinsManager.CheckStatus:
 * claimable, waiting with a countdown label, or hidden. While waiting or hidden, it re-checks
 * every second through a coroutine for as long as its GameObject is active. It also refreshes on
 * save load, before and after showing, and after a claim.
 */
using System.Collections;
using UnityEngine;
using ZENVINIA;
using Valtanix;
using Valtanix.UI;

public class FreeCoinsHUD : HudWindow
{
	public GameObject freeCoins;
    public GameObject freeCoinsAvailable;
    public GameObject freeCoinsWaiting;
    public Label freeCoinsWaitingLabel;
	
	private void Awake()
	{
		// The handler stays attached to the static event after this object is destroyed; Unity's
		// overloaded null check then makes it skip the refresh.
		GUtility.OnSaveLoaded += delegate
		{
			if (this != null)
				RefreshFreeCoinsButtons();
		};
	}

    public void RefreshFreeCoinsButtons()
    {
        FreeCoinsManager.FreeCoinsStatus status = FreeCoinsManager.CheckStatus();
        if (status.isAvailable)
        {
            freeCoins.gameObject.SetActive(true);
            freeCoinsAvailable.SetActive(true);
            freeCoinsWaiting.SetActive(false);
        }
        else if (status.secondsToNextFreeCoins >= 0)
        {
            freeCoins.gameObject.SetActive(true);
            freeCoinsAvailable.SetActive(false);
            freeCoinsWaiting.SetActive(true);
            freeCoinsWaitingLabel.SetParameter(0, BrawlsTimersHandler.GetFormattedTime(status.secondsToNextFreeCoins));

            // Each call that reaches a waiting branch schedules one more check a second later, so
            // the countdown label updates about once per second.
            if(gameObject.activeSelf)
                StartCoroutine(RefreshFreeCoinsButtonsCoroutine(1f));
        }
        else
        {
            freeCoins.gameObject.SetActive(false);

            if(gameObject.activeSelf)
                StartCoroutine(RefreshFreeCoinsButtonsCoroutine(1f));
        }
    }

    IEnumerator RefreshFreeCoinsButtonsCoroutine(float delay)
    {
        yield return new WaitForSeconds(delay);
        if(gameObject.activeSelf)
            RefreshFreeCoinsButtons();
    }
    
    protected override void OnWillShow()
    {
		base.OnWillShow();
        RefreshFreeCoinsButtons();
    }
    
    protected override void OnShown()
    {
		base.OnShown();
        RefreshFreeCoinsButtons();
    }

	public void ClaimFreeCoins()
    {
        // Availability is checked again at tap time, so tapping a stale button does nothing.
        if (FreeCoinsManager.CheckStatus().isAvailable)
        {
            Core.Audio.Play("CoinsCounter");
            FreeCoinsManager.ClaimButton();
            RefreshFreeCoinsButtons();
        }
    }
}
