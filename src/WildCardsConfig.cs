/*
 * Holds the wild card settings: the serialized list of card types with their modes and rarities,
 * display data for each mode and rarity, and the rarities each bet level accepts. After
 * deserialization, OnAfterDeserialize turns the flat type list into lookup tables by type and by
 * mode. It also builds availableWildCards, a catalogue holding one single-use card for each type,
 * mode and rarity combination the config contains.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtanix.Data.Config;
using SerializableDictionaries;
using WildCards;

[CreateAssetMenu(fileName = "WildCardsConfig", menuName = "ElriLio/Create WildCards Config")]
public class WildCardsConfig : ConfigNode
{
    #region Inner classes

    [Serializable]
    public class ModeDataDictionary : EnumDictionary<eCardMode, ModeData>
    {
    }

    [Serializable]
    public class RarityDataDictionary : EnumDictionary<eRarity, RarityData>
    {
    }

    [Serializable]
    public struct Icons
    {
        /// <summary>
        /// Each Icons dictionary maps the values of one enum to a string.
        /// </summary>
        [Serializable]
        public class TypeDictionary : EnumDictionary<eCardType, string>
        {
        }
        [Serializable]
        public class ModeDictionary : EnumDictionary<eCardMode, string>
        {
        }
        [Serializable]
        public class RarityDictionary : EnumDictionary<eRarity, string>
        {
        }
        [Serializable]
        public class TypeEffectDictionary : EnumDictionary<eTypeEffect, string>
        {
        }

        public TypeDictionary types;
        public TypeEffectDictionary typesEffects;
        public ModeDictionary modes;
        public RarityDictionary rarities;
    }

    [Serializable]
    public struct BetAllowedCards
    {
        /// <summary>
        /// Rarities accepted for the bet level whose index this entry has in betAllowedCards.
        /// </summary>
        public eRarity[] allowedRarities;
    }

    [Serializable]
    public struct ModeData
    {
        public string name;
    }

    [Serializable]
    public struct RarityData
    {
        public Color color;
        public Color titleColor;
        [ResourcePicker] 
        public string uniqueFrameSprite;
    }
    #endregion

    /// <summary>
    /// Key under which WildCardsHandler loads this config.
    /// </summary>
    public const string configKey = "CC_WildCards";
    private const string defaultNodeFileName = "WildCardsConfig";

#pragma warning disable CS0649
    [SerializeField]
    private WildCardData[] wildCardsTypes;
#pragma warning restore CS0649
    [NonSerialized]
    public UserWildCards availableWildCards;
    [NonSerialized]
    public EnumDictionary<eCardType, WildCardData> typeWildCard;
    [NonSerialized]
    public EnumDictionary<eCardMode, List<WildCardData>> modeWildCards;
    [NonSerialized]
    public EnumDictionary<eCardMode, EnumDictionary<eRarity, List<WildCardData>>> modeRarityCards;

    public Icons icons;
    public ModeDataDictionary modesData;
    public RarityDataDictionary raritiesData;

    /// <summary>
    /// Indexed by bet level; both CheckIfCardIsAllowedInBet and the handler's multiplayer picker
    /// use the level number as the index.
    /// </summary>
    public BetAllowedCards[] betAllowedCards;

    public override string Key { get { return configKey; } }
    
    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Rebuilds the lookup tables from scratch on every call, so reloading the config does not
    /// leave stale entries.
    /// </summary>
    public void OnAfterDeserialize()
    {
        typeWildCard = new EnumDictionary<eCardType, WildCardData>();
        modeWildCards = new EnumDictionary<eCardMode, List<WildCardData>>();
        for (int i = 0; i < wildCardsTypes.Length; i++)
        {
            typeWildCard.Add(wildCardsTypes[i].type, wildCardsTypes[i]);
            if (wildCardsTypes[i].modes != null)
            {
                for (int j = 0; j < wildCardsTypes[i].modes.Length; j++)
                {
                    eCardMode mode = wildCardsTypes[i].modes[j];
                    List<WildCardData> modeList;
                    if (modeWildCards.TryGetValue(mode, out modeList))
                    {
                        // A type listing several modes is added to each of those modes' lists.
                        modeList.Add(wildCardsTypes[i]);
                    }
                    else
                    {
                        modeList = new List<WildCardData>();
                        modeList.Add(wildCardsTypes[i]);
                        modeWildCards.Add(mode, modeList);
                    }
                }
            }
            else
            {
                // Replacing a missing modes array with an empty one lets the catalogue loop below
                // run without a null check.
                wildCardsTypes[i].modes = new eCardMode[0];
            }
        }
        
        availableWildCards = new UserWildCards();
        for (int i = 0; i < wildCardsTypes.Length; i++)
        {
            for(int j = 0; j < wildCardsTypes[i].modes.Length; j++)
            {
                WildCardData card = wildCardsTypes[i];
                // Rarity keys are ints and are cast back to eRarity. A type with two modes and
                // three rarity keys gives six catalogue cards.
                List<int> keys = new List<int>(wildCardsTypes[i].rarities.Keys);
                for (int k = 0; k < keys.Count; k++)
                {
                    availableWildCards.AddCard(new UserWildCard(card.type, card.modes[j],(eRarity)keys[k], 1));
                }
            }
        }
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        // The tables are rebuilt only after the base class has finished its own deserialization.
        OnAfterDeserialize();
    }

    #region WildCard Logic
    /// <summary>
    /// Returns true when the bet index is outside betAllowedCards or the card is null; otherwise
    /// the card's rarity must appear in that level's list, and an empty list rejects every card.
    /// </summary>
    public bool CheckIfCardIsAllowedInBet(int bet, UserWildCard card)
    {
        if (betAllowedCards.Length > bet && card != null)
        {
            BetAllowedCards betAllowedCard = betAllowedCards[bet];
            for (int i = 0; i < betAllowedCard.allowedRarities.Length; i++)
            {
                if (card.rarity == betAllowedCard.allowedRarities[i])
                    return true;
            }
            return false;
        }
        return true;
    }
    #endregion
}
