using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WildCards
{
    /// <summary>
    /// The player's cards. Only the list is saved; the per-mode lookup is rebuilt from it and holds
    /// a mode only while that mode has cards.
    /// </summary>
    [Serializable]
    public class UserWildCards
    {
        public List<UserWildCard> wildCards = new List<UserWildCard>();
        [NonSerialized]
        [XmlIgnore]
        public Dictionary<eCardMode, List<UserWildCard>> modeWildCards = new Dictionary<eCardMode, List<UserWildCard>>();

        /// <summary>
        /// Adds the uses of the card to an equal card the player has, or adds a copy of it.
        /// </summary>
        public void AddCard(UserWildCard card)
        {
            UserWildCard owned = Find(card);
            if (owned != null)
            {
                owned.uses += card.uses;
                return;
            }
            owned = new UserWildCard(card.type, card.mode, card.rarity, card.uses);
            wildCards.Add(owned);
            AddToMode(owned);
        }

        public void RemoveCard(UserWildCard card)
        {
            UserWildCard owned = Find(card);
            if (owned == null)
                return;
            wildCards.Remove(owned);
            List<UserWildCard> modeList;
            if (modeWildCards.TryGetValue(owned.mode, out modeList))
            {
                modeList.Remove(owned);
                if (modeList.Count == 0)
                    modeWildCards.Remove(owned.mode);
            }
        }

        /// <summary>
        /// Spends one use of an equal card and removes it at none left; false when the player has
        /// no such card.
        /// </summary>
        public bool RemoveCardUse(UserWildCard card)
        {
            UserWildCard owned = Find(card);
            if (owned == null)
                return false;
            owned.uses--;
            if (owned.uses <= 0)
                RemoveCard(owned);
            return true;
        }

        public void OnAfterDeserialize()
        {
            if (wildCards == null)
                wildCards = new List<UserWildCard>();
            wildCards.RemoveAll(card => card == null);
            modeWildCards = new Dictionary<eCardMode, List<UserWildCard>>();
            for (int i = 0; i < wildCards.Count; i++)
                AddToMode(wildCards[i]);
        }

        private UserWildCard Find(UserWildCard card)
        {
            return card == null ? null : wildCards.Find(owned => owned == card);
        }

        private void AddToMode(UserWildCard card)
        {
            List<UserWildCard> modeList;
            if (!modeWildCards.TryGetValue(card.mode, out modeList))
            {
                modeList = new List<UserWildCard>();
                modeWildCards.Add(card.mode, modeList);
            }
            modeList.Add(card);
        }
    }
}
