/*
 * Defines reward types, amounts and lists, and maps each reward type to an icon sprite with a
 * preferred aspect and scale set in the inspector. Instance is assigned in Awake, or found in the
 * scene on first use if read earlier.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;
using Valtanix;
using Valtanix.UI;

public class RewardsConfig : MonoBehaviour
{
    private static RewardsConfig instance;
    public static RewardsConfig Instance
    {
        get
        {
            // Falls back to a scene search when read before Awake has run; it stays null if no
            // RewardsConfig is in the scene.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<RewardsConfig>();
            }

            return instance;
        }
    }
    
    [System.Serializable]
    public enum RewardType
    {
        Card,
        Chest,
        Coins,
        Gems,
        Avatar,
        MultiTutChest,
        MultiplayerCard
    }

    [System.Serializable]
    public struct RewardStruct
    {
        public RewardType type;
        public int value;

        public RewardStruct(RewardType type, int value)
        {
            this.type = type;
            this.value = value;
        }
    }

    [System.Serializable]
    public class RewardsList
    {
        public List<RewardStruct> rewards;

        public RewardsList()
        {
            rewards = new List<RewardStruct>();
        }
    }

    [System.Serializable]
    public class RewardsIconsDictionary : SerializableDictionaries.EnumDictionary<RewardType, RewardSprite> { }
    public RewardsIconsDictionary rewardsIcon;

    [System.Serializable]
    public struct RewardSprite
    {
        public Sprite sprite;
        public float prefAspect;
        public float prefScale;
    }

    public RewardSprite GetRewardSprite(RewardType type)
    {
        RewardSprite icon;
        // A type missing from the table yields the default RewardSprite, with a null sprite and
        // zero aspect and scale, which gives a zero-size icon in LevelUpReward.
        rewardsIcon.TryGetValue(type, out icon);

        return icon;
    }

    private void Awake()
    {
        instance = this;
    }
}
