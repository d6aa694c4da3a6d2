using System;
using SerializableDictionaries;

namespace WildCards
{
    /// <summary>
    /// Config entry of one card type: the modes it can be played in, its strength per rarity, its
    /// locale keys and its kind of effect.
    /// </summary>
    [Serializable]
    public class WildCardData
    {
        public eCardType type;
        public eCardMode[] modes;
        public EnumDictionary<eRarity, RarityData> rarities;
        /// <summary>
        /// Locale key of the card's name.
        /// </summary>
        public string name;
        /// <summary>
        /// Locale key of the description; it takes the rarity's intParam as its parameter.
        /// </summary>
        public string description;
        public eTypeEffect typeEffect;
    }
}
