using System;

namespace WildCards
{
    /// <summary>
    /// Strength of a card type at one rarity: a percentage or a count, depending on the type. A
    /// game in progress keeps its own copy and counts it down.
    /// </summary>
    [Serializable]
    public class RarityData
    {
        public int intParam;

        public RarityData()
        {
        }

        public RarityData(RarityData other)
        {
            intParam = other.intParam;
        }
    }
}
