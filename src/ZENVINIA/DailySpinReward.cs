/*
 * Describes one configured spin reward and wraps it, so a random draw can weight it by its
 * chanceToDraw.
 */
using Valtanix.Store;
using UnityEngine;
using System;


namespace ZENVINIA
{
    [Serializable]
    public class DailySpinReward
    {
        public float chanceToDraw;

        public DailySpinRewardType rewardType;

        public int amount;

        [StoreItemSelector]
        public string itemId;

        /// <summary>
        /// Not serialized, so the sprite must be assigned at runtime after loading.
        /// </summary>
        [NonSerialized]
        public Sprite rewardSprite;
    }

    public class DailySpinRewardEntry : IDrawableEntry
    {
        public DailySpinRewardEntry(DailySpinReward reward)
        {
            this.reward = reward;
        }

        public DailySpinReward reward { get; private set; }

        public override float ChanceToDraw
        {
            get { return reward.chanceToDraw; }
        }
    }
}
