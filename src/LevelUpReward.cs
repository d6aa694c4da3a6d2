/*
 * Fills one reward entry with the reward type's configured sprite and a "+value" or "+1" label.
 * The icon is sized from its original height.
 */
using UnityEngine;
using UnityEngine.UI;
using Valtanix.UI;
 
public class LevelUpReward : MonoBehaviour
{
    /// <summary>
    /// BaseInit captures the icon's starting size once, so repeated Init calls scale from the
    /// original and not from a previous reward's size.
    /// </summary>
    private bool baseInitWasCalled = false;
    private Vector2 baseIconSize;

    public Label label;
    public Image icon;

    #region Methods

    private void BaseInit()
    {
        if (!baseInitWasCalled)
        {
            baseIconSize = icon.rectTransform.sizeDelta;
            baseInitWasCalled = true;
        }
    }

    public void Init(RewardsConfig.RewardStruct reward)
    {
        BaseInit();

        RewardsConfig.RewardSprite rewardIcon = RewardsConfig.Instance.GetRewardSprite(reward.type);

        icon.sprite = rewardIcon.sprite;
        // Width follows the configured aspect: with a base height of 100, aspect 2 and scale 0.5,
        // the icon becomes 100 wide by 50 high.
        icon.rectTransform.sizeDelta = new Vector2(baseIconSize.y * rewardIcon.prefAspect * rewardIcon.prefScale, baseIconSize.y * rewardIcon.prefScale);

        // Only coins and gems show their amount; every other type shows "+1".
        switch (reward.type)
        {
            case RewardsConfig.RewardType.Coins:
            case RewardsConfig.RewardType.Gems:
                {
                    label.SetTextDirectly("+" + reward.value.ToString());
                }
                break;
            default:
                {
                    label.SetTextDirectly("+1");
                }
                break;
        }
    }

    #endregion
}
