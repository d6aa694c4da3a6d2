/*
 * Maps GameModes values to external name strings and localization keys, and treats the seven
 * consecutive enum integers starting at 4 as brawl modes. GetBrawlNumber builds a reverse
 * dictionary from brawl name to mode integer on its first call; the other methods are stateless
 * switches or string concatenation. GetCurrentModeName reads the current mode from the GUtility
 * singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameModesHandler
{
    private static bool isInitialized = false;

    private static Dictionary<string, int> BrawlNameToNumber;

    public const int brawlStartIndex = 4;

    /// <summary>
    /// Brawls are integers 4 through 10 inclusive; Init, both IsBrawlMode overloads and
    /// GetBrawlIndex all rely on this range.
    /// </summary>
    public const int numberOfBrawls = 7;

    private static void Init()
    {
        BrawlNameToNumber = new Dictionary<string, int>();
        // Keys each brawl name to its mode integer; Dictionary.Add throws if two modes return the
        // same name.
        for(int mode = brawlStartIndex; mode < (brawlStartIndex + numberOfBrawls); ++mode)
        {
            BrawlNameToNumber.Add(GetBrawlZENVINIAName((GameModes)mode), mode);
        }

        isInitialized = true;
    }

    public static string GetModeZENVINIAName(GameModes mode)
    {
        switch(mode)
        {
            case GameModes.Classic:
                return "open";
            case GameModes.Challenge:
                return "extreme";
            case GameModes.ElriLio2:
                return "Block_Lock";
            default:
                // Every other mode goes to the brawl switch, which returns an empty string for
                // unlisted modes such as Multiplayer.
                return GetBrawlZENVINIAName(mode);
        }
    }

    public static string GetBrawlZENVINIAName(GameModes mode)
    {
        switch(mode)
        {
            case GameModes.Brawl1:
                return "Mind_the_gap";
            case GameModes.Brawl2:
                return "Without_one";
            case GameModes.Brawl3:
                return "Board_presence";
            case GameModes.Brawl4:
                return "Decorating_spree";
            case GameModes.Brawl5:
                return "In_the_clouds";
            case GameModes.Brawl6:
                return "Cells_go_boom";
            case GameModes.Brawl7:
                return "Battery_issue";
            default:
                return string.Empty;
        }
    }

    public static int GetBrawlNumber(string name)
    {
        // The lookup is built once; isInitialized then stays true.
        if (!isInitialized)
        {
            Init();
        }

        // Null or empty names give -1, as does any unknown name, e.g. "open" for Classic.
        if(string.IsNullOrEmpty(name))
        {
            return -1;
        }

        if(BrawlNameToNumber.ContainsKey(name))
        {
            return BrawlNameToNumber[name];
        }

        return -1;
    }

    static public string GetModeNameKey(GameModes mode)
    {
        switch (mode)
        {
            case GameModes.ElriLio2:
                return "BlockLockTitle";
            case GameModes.Classic:
                return "classicMode";    
            case GameModes.Challenge:
                return "Extreme Mode";
            case GameModes.Multiplayer:
                return "Multiplayer";
            default:
                // Other modes get a key from the enum name, e.g. Brawl3 gives "Brawl3Name".
                return GetBrawlTitleKey(mode);
        }
    }

    public static string GetCurrentModeName()
    {
        return GetModeNameKey(Singleton<GUtility>.Me.curMode);
    }

    public static string GetBrawlTitleKey(GameModes mode)
    {
        return mode.ToString() + "Name";
    }

    public static string GetBrawlDescriptionKey(GameModes mode)
    {
        return mode.ToString() + "Description";
    }

    public static bool IsBrawlMode(GameModes mode)
    {
        var modeAsInt = (int)mode;
        // True for 4 to 10, e.g. 10 is a brawl but 11 is not.
        return modeAsInt >= brawlStartIndex && modeAsInt < (brawlStartIndex + numberOfBrawls);
    }

    public static bool IsBrawlMode(int mode)
    {
        return mode >= brawlStartIndex && mode < (brawlStartIndex + numberOfBrawls);
    }

    public static int GetBrawlIndex(int mode)
    {
        // Zero-based brawl position: mode 4 gives 0 and mode 10 gives 6; there is no range check,
        // so a non-brawl mode gives an index outside 0 to 6.
        return mode - brawlStartIndex;
    }
}
