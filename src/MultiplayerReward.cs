/*
 * Shows the place and the primary and secondary currency rewards taken from RewardManager when the
 * view is enabled. Collect credits both amounts, hides the claim button, clears the stored rewards
 * and then runs an optional callback.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix;
using Valtanix.UI;
using ZENVINIA;

public class MultiplayerReward : MonoBehaviour
{

    [HighlightIfNullOrEmpty]
    public Label rewardLabel;

    [HighlightIfNullOrEmpty]
    public Image rewardImage;

    [HighlightIfNullOrEmpty]
    public Label rewardSecondaryLabel;

    [HighlightIfNullOrEmpty]
    public Image rewardSecondaryImage;

    [HighlightIfNullOrEmpty]
    public Label placeLabel;

    [HighlightIfNullOrEmpty]
    public GameObject rewardObject;

    [HighlightIfNullOrEmpty]
    public GameObject rewardSecondaryObject;
    
    protected System.Action actionOnCollectButton = null;
    private int reward = 0;
    private int rewardSecondary = 0;

    [HighlightIfNullOrEmpty]
    public GameObject claimButton;
    void OnEnable() {
        // Nothing is filled in unless stored rewards exist; otherwise the view keeps what was
        // shown before.
        if (RewardManager.Rewards != null && RewardManager.Rewards.Length > 0) {
            TotalRewards rew = RewardManager.GetRewards();
            Debug.LogError("OnEnable  ");
            Show(rew.totalWinnings, rew.secondaryWinnings, rew.place);
        }
    }
    public void Show(int _reward, int _rewardSecondary, int place, System.Action actionOnCollectButton = null)
    {
        // Stored so Collect pays exactly the amounts last shown.
        this.reward = _reward;
        this.rewardSecondary = _rewardSecondary;
        this.actionOnCollectButton = actionOnCollectButton;
        if (rewardLabel != null) 
        {
           placeLabel.SetText("LabelPlace", place.ToString());
            // Each reward row is shown only for a positive amount; zero or negative hides it.
            if (reward > 0)
            {
                rewardObject.SetActive(true);
                // N0 adds group separators for the current culture, for example 12500 becomes
                // "+12,500".
                rewardLabel.SetTextDirectly("+" + reward.ToString("N0"));
                if (rewardImage != null)
                {
                    rewardImage.sprite = ResourcesManager.currencyPicture;
                }
            }
            else
            {
                rewardObject.SetActive(false);
            }
        }

        if (rewardSecondaryLabel != null)
        {
            if (rewardSecondary > 0)
            {
                rewardSecondaryObject.SetActive(true);
                rewardSecondaryLabel.SetTextDirectly("+" + rewardSecondary.ToString("N0"));
                if (rewardSecondaryImage != null)
                {
                    rewardSecondaryImage.sprite = ResourcesManager.secondaryCurrencyPicture;
                }
            }
            else
            {
                rewardSecondaryObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Plays the button sound and then collects.
    /// </summary>
    public void CollectButton() {
        ZENVINIA.BettingManager.ButtonSound();
        Collect();
    }
    protected void Collect()
    {
        // Credits both currencies before clearing the stored rewards, so the amounts are applied
        // first.
        BettingCoinsManager.AddCoins(reward);
        BettingCoinsManager.AddSecondaryCoins(rewardSecondary);
        claimButton.SetActive(false);
        // clear rewards 
        RewardManager.ClearRewards();
        // Runs last, after the claim button is hidden and the rewards are cleared.
        if (actionOnCollectButton != null) actionOnCollectButton();
    }
}
