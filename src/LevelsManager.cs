/*
 * Holds the menu's mode tiles and gives each one an ID by position, so queueLevels entry i
 * configures levelsList[i]. The enum's integer value, not its name, becomes the ID that
 * LevelElement.GetModeNumber maps to a mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsManager : MonoBehaviour
{
    /// <summary>
    /// Implicit values 0 to 4. Brawls is 0, which makes its tile the brawl slot.
    /// </summary>
    public enum eLevelsType
    {
        Brawls,
        Classic,
        Multiplayer,
        BlockLock,
        Extreme
    }

    public LevelElement levelElementPref;

    public List<eLevelsType> queueLevels;

    public List<LevelElement> levelsList;

    bool initialized = false;

    /// <summary>
    /// Runs once only. It indexes levelsList by queueLevels position, so levelsList needs at least
    /// as many entries.
    /// </summary>
    public void Initialize()
    {
        if (initialized)
        {
            return;
        }

        initialized = true;

        for (int i = 0; i < queueLevels.Count; i++)
        {
            levelsList[i].Initialize((int)queueLevels[i]);
        }
    }

    /// <summary>
    /// Clears animated icons and resets every tile. It then re-initializes each tile that has a
    /// queue entry, which recaptures its restored size.
    /// </summary>
    public void Reset()
    {
        GameiconAnimationsController.ins.ClearGameIcons();
        Initialize();
        foreach (LevelElement b in levelsList)
        {    
            b.Reset();
        }

        for (int i = 0; i < queueLevels.Count; i++)
        {
            if (levelsList.Count > i)
            {
                levelsList[i].Initialize((int)queueLevels[i]);
            }
        }
    }

    /// <summary>
    /// Returns the first tile whose current Mode matches, or null if none does.
    /// </summary>
    public LevelElement GetLevelElement(GameModes mode)
    {
        foreach (LevelElement b in levelsList)
        {
            if (b.Mode == mode)
                return b;
        }
        return null;
    }

    public void OnLevelElementPressed()
    {
     
    }
}
