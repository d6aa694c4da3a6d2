/*
 * Once per real-time second, and whenever brawl stats update, recomputes timeToNextBrawl from
 * BrawlsDataHandler.TimeLeft and derives timeToCloseServer by subtracting serverDownTime, then
 * broadcasts OnTimeLeftUpdate to widgets such as BrawlsTimer. A negative remaining time forces a
 * brawl data refresh. Near server close it fires OnServerClose, shows a countdown and ends a
 * running brawl game; multiplayer sessions count down timeToEndGame in the same way. AllowTimeOut
 * or the multiplayer tutorial turn the timeout handling off.
 */
using UnityEngine;
using Multiplayer;
using System;
using System.Text;

public class BrawlsTimersHandler : MonoBehaviour
{
    public static BrawlsTimersHandler instance;
    public static int timeToNextBrawl;
    public static int timeToCloseServer;
    public static int timeToEndGame;
    public static System.Action OnTimeLeftUpdate;
    public static System.Action OnServerClose;
    /// <summary>
    /// Seconds before the brawl ends when the server counts as closed: a TimeLeft of 1000 gives a
    /// timeToCloseServer of 700.
    /// </summary>
    public int serverDownTime = 300;
    bool allowTimeOut = true;

    private void Start()
    {
        instance = this;
        UpdateTimes();
        BrawlsDataHandler.OnStatsUpdate += UpdateTimes;
        StartCoroutine(Timer());
    }

    public void AllowTimeOut(bool allow)
    {
        allowTimeOut = allow;
    }

    System.Collections.IEnumerator Timer()
    {
        while (true)
        {
            UpdateTimes();
            yield return new WaitForSecondsRealtime(1);
        }
    }

    public static void StartGameCounter(int gameDuration)
    {
        // Counted down by one on each UpdateTimes call during a multiplayer game.
        timeToEndGame = gameDuration;
    }

    public void UpdateTimes()
    {
        timeToNextBrawl = BrawlsDataHandler.TimeLeft;
        timeToCloseServer = timeToNextBrawl - serverDownTime;

        if (OnTimeLeftUpdate != null)
        {
            OnTimeLeftUpdate();
        }

        // Keeps forcing a refresh on every call until TimeLeft is non-negative again;
        // UpdateBrawlsData retries on its own while offline.
        if (timeToNextBrawl < 0 && BrawlsDataHandler.instance != null)
        {
            BrawlsDataHandler.instance.UpdateBrawlsData(true);
        }

        // Timeout process
        if (AllowTimeOut())
        {
            // Values 3, 2 and 1 show that number as a particle; 0 or below ends the brawl game.
            // OnServerClose fires on every call within this range.
            if (timeToCloseServer <= 3)
            {
                if (OnServerClose != null)
                {
                    OnServerClose();
                }

                if (BoardBehaviour.Me != null &&
                    Singleton<GUtility>.Me != null && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay && BrawlsDataHandler.IsCurModeBrawl())
                {
                    if (timeToCloseServer > 0)
                    {
                        BoardBehaviour.Me.CreateTimesUpParticle(timeToCloseServer.ToString());
                    }
                    else
                    {
                        BoardBehaviour.Me.TimeOutGameOver(true);
                    }
                }
            }

            // MP Game Session finish
            if (GUtility.Me.CurEMode.IsMultiplyer && GUtility.Me.gameMode == GameModes.Multiplayer)
            {
                if (timeToEndGame > 0)
                {
                    timeToEndGame--;
                }

                if (timeToEndGame <= 2 &&
                    BoardBehaviour.Me != null &&
                    Singleton<GUtility>.Me != null && Singleton<GUtility>.Me.GameStatus == GamePlayState.Gameplay)
                {
                    if (timeToEndGame > 0)
                    {
                        // Shows one more than the counter: 3 is decremented to 2 and shows "3",
                        // then 1 shows "2", and reaching 0 ends the game.
                        BoardBehaviour.Me.CreateTimesUpParticle((timeToEndGame + 1).ToString());
                    }
                    else
                    {
                        BoardBehaviour.Me.TimeOutGameOver(true);
                    }
                }
            }
        }
    }

    private bool AllowTimeOut()
    {
        if (allowTimeOut && !TutorialMultiplayer.IsTutorialMultiplayer)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Examples: 90061 gives "1d 1h ", 3725 gives "1h 2m ", and 125 gives "2m 5s". Minutes are
    /// dropped once there are days, and seconds once there are hours.
    /// </summary>
    public static string GetFormattedTime(int seconds)
    {
        StringBuilder sb = new StringBuilder(20);

        if (seconds <= 0)
        {
            return "0s";
        }

        int days = seconds / 86400;
        int hours = (seconds % 86400) / 3600;
        int minutes = (seconds % 3600) / 60;
        int secondsLeft = (seconds % 60);
        if (days > 0)
        {
            sb.Append(days.ToString());
            sb.Append("d ");
        }

        if (hours > 0)
        {
            sb.Append(hours.ToString());
            sb.Append("h ");
        }

        if (days == 0)
        {
            if (minutes > 0)
            {
                sb.Append(minutes.ToString());
                sb.Append("m ");
            }
            if (hours == 0)
            {
                sb.Append(secondsLeft.ToString());
                sb.Append("s");
            }
        }
        return sb.ToString();
    }

    public static string GetDigitFormattedTime(int seconds)
    {
        // Hours and days are dropped: 3725 seconds formats as "02:05".
        int minutes = (seconds % 3600) / 60;
        int secondsLeft = (seconds % 60);

        return string.Format("{0:00}:{1:00}", minutes, secondsLeft);
    }
}
