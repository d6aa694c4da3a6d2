/*
 * Combines a game mode's per-player progress (scores, wild card use, board string, undo history,
 * video counters, win and loss counts) with its setup (board size, costs, colors, generation
 * rules, leaderboards, tutorials, add-ons). XML keeps the progress fields, the achievements and
 * the mode name as an attribute, while every field marked XmlIgnore, mostly the setup, is left
 * out. Both constructors run SetDefault, and Copy keeps only the mode name and achievements.
 */
using Common.Serialization;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using SerializableDictionaries;
using WildCards;
using ElriLio;

[System.Serializable]
public class Mode : ICopy<Mode>
{
    /// <summary>
    /// A prefab path paired with a position, listed per mode in AddonsPrefabs.
    /// </summary>
    [System.Serializable]
    public struct Addon
    {
        public string prefabPath;
        public Vector3 position;
    }

    [HideInInspector]
    public int Score;
    [HideInInspector]
    public int BestScore;
    [HideInInspector]
    public string AdditionalData;
    [HideInInspector]
    public UserWildCard usedWildCard;
    /// <summary>
    /// Used wild card that was used in previous game.
    /// </summary>
    [HideInInspector]
    public UserWildCard lastUsedWildCard;
    [HideInInspector]
    public RarityData usedCardParams;
    [HideInInspector]
    public bool IsPowerHelpShown;
    [HideInInspector]
    public string BoardData;
    [HideInInspector]
    public List<UndoData> Undos;
    [HideInInspector]
    public int LastPowerCost;
    [HideInInspector]
    public int LastUndoCost;
    [HideInInspector]
    public int PowersForVideos;
    [HideInInspector]
    public int UndosForVideos;
    [HideInInspector]
    public int CoinAwarded;
    [HideInInspector]
    public int MatchWon;
    [HideInInspector]
    public int MatchLost;
    [HideInInspector]
    public int ContiWon;
    [HideInInspector]
    public int ContiLost;

    /// <summary>
    /// Written as an XML attribute, so each saved mode element names its mode.
    /// </summary>
    [XmlAttribute("ModeName")]
    public GameModes ModeName;

    [XmlIgnore]
    public bool IsModeActive;

    [XmlIgnore]
    public bool HasDynamicBoard;

    [Space(10)]
    [XmlIgnore]
    public bool IsMultiplyer;

    [Space(10)]
    [XmlIgnore]
    public int Row;

    [XmlIgnore]
    public int Column;

    [XmlIgnore]
    public int FirstGenNumber;

    [Space(10)]
    [XmlIgnore]
    public int PowerClear;

    [XmlIgnore]
    public int PowerCost;

    [XmlIgnore]
    public int UndoCost;

    [XmlIgnore]
    public int MaxUndoStep;

    [Space(10)]
    [XmlIgnore]
    public CamGameplayProperties[] gameplayCameraProperties;

    [XmlIgnore]
    public Color32 BGColor;

    [XmlIgnore]
    public Color32 CmnMenuBGColor;

    [Space(10)]
    [XmlIgnore]
    public int ScoreBonus;

    [XmlIgnore]
    public int ScoreBonusAtEvery;

    [XmlIgnore]
    public List<BonusSetting> Bonuses;

    [Space(10)]
    [XmlIgnore]
    public List<int> TileToClear;

    [XmlIgnore]
    public List<GenrateableValue> ValueGen;

    [HideInInspector]
    [XmlIgnore]
    [Space(10)]
    public List<Leaderboard> Leaderboards;

    [HideInInspector]
    public List<Achievement> Achievements;

    [Space(10)]
    [XmlIgnore]
    public List<TileGSystem> TileGenSystem;

    [XmlIgnore]
    public List<TutorialFeed> TutorialValues;

    [XmlIgnore]
    public List<ColorInfo> CellColors;

    [XmlIgnore]
    public List<Vector2> HolesPositions;

    [XmlIgnore]
    public SerializableDictionaries.TilesSpriteSetDictionary ValuesIcons;

    [XmlIgnore]
    public List<Addon> AddonsPrefabs;

    public Mode()
    {
        SetDefault();
    }

    /// <summary>
    /// Chains to the parameterless constructor, so SetDefault runs before the mode name is set.
    /// </summary>
    public Mode(GameModes thisMode) : this()
    {
        ModeName = thisMode;
    }

    /// <summary>
    /// The new list holds the same Achievement objects, not copies, and every other field of the
    /// copy has its SetDefault or type default.
    /// </summary>
    public Mode Copy()
    {
        Mode mode = new Mode();
        mode.ModeName = this.ModeName;
        mode.Achievements = new List<Achievement>();
        mode.Achievements.AddRange(this.Achievements.ToArray());

        return mode;
    }

    /// <summary>
    /// Resets progress only: setup fields, AdditionalData, lastUsedWildCard, LastUndoCost and the
    /// four match counters keep their values, and Achievements is replaced by an empty list;
    /// CoinAwarded starts at 1, not 0.
    /// </summary>
    public void SetDefault()
    {
        Score = 0;
        BestScore = 0;
        usedWildCard = null;
        usedCardParams = null;
        IsPowerHelpShown = false;
        BoardData = string.Empty;
        Undos = new List<UndoData>();
        LastPowerCost = 0;
        CoinAwarded = 1;
        PowersForVideos = 0;
        UndosForVideos = 0;
        Achievements = new List<Achievement>();
    }

    /// <summary>
    /// Reads the first CellColors entry, so it throws when CellColors is null or empty.
    /// </summary>
    public Color GetDefaultCellColor()
    {
        return CellColors[0].BG;
    }

}
