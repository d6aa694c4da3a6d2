/*
 * Keeps an image's fill amount equal to the current level progress. It refreshes when the bar is
 * enabled, on every level-up, and whenever the client reports player data.
 */
using UnityEngine;
using UnityEngine.UI;
using ZENVINIA;

public class PlayerExperienceBar : MonoBehaviour
{
    public Image experienceBarImage;


    void Start()
    {
        // Subscribed from Start until OnDestroy, so level-ups are handled even while the bar is
        // disabled.
        LevellingManager.leveledUp += LevellingManager_LeveledUp;
    }
    void OnDestroy()
    {
        LevellingManager.leveledUp -= LevellingManager_LeveledUp;

    }
    void OnEnable()
    {
        if (Client.Instance != null)
        {
            // The player-data subscription lasts only while the bar is enabled and is skipped when
            // no client instance exists.
            Client.Instance.PlayerDataSet += Instance_PlayerDataSet;
        }
        experienceBarImage.fillAmount = LevellingManager.currentLevelProgress;
    }

    void OnDisable()
    {
        if (Client.Instance != null)
        {
            Client.Instance.PlayerDataSet -= Instance_PlayerDataSet;
        }
    }
    private void LevellingManager_LeveledUp(int obj)
    {
        experienceBarImage.fillAmount = LevellingManager.currentLevelProgress;
    }
    void Instance_PlayerDataSet(string obj)
    {
        experienceBarImage.fillAmount = LevellingManager.currentLevelProgress;
    }
}
