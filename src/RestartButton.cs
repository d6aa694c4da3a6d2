/*
 * Restarts the current game, either after a Yes/No confirmation during play or straight from the
 * game-over menu. A static isRestarting flag blocks a second restart while the dialog is open or a
 * restart runs, and it is cleared on No or once the reset call returns. ElriLio2 games use their
 * own restart call; other modes reset the shared board and mode values. After that, the restart,
 * new game and start game callbacks fire in that order.
 */
using ElriLio;
using Valtanix;
using Valtanix.UI;
using UnityEngine;
using ZENVINIA;
using Valtanix.UI.DefinedWindows;

public class RestartButton : ButtonTemplate
{
    private static bool isRestarting = false;
    /// <summary>
    /// Built once in Awake: No is button index 0 and Yes is index 1, which PopupResult checks for.
    /// </summary>
    private MessageDialogContent confirmContent;

    private void Awake()
    {
        base.Awake();

        confirmContent = new MessageDialogContent();

        confirmContent.titleContent = new LabelContent("GameRestartTitle");
        confirmContent.textContent = new LabelContent("GameRestartPopup");

        confirmContent.buttonsContent = new LabelContent[]
        {
            new LabelContent("No"),
            new LabelContent("Yes")
        };
    }

    private void PopupResult(int result)
    {
        // Unsubscribes first so this handler runs once per dialog, whatever the answer.
        MessageDialog.ButtonPressed -= PopupResult;

        if (result == 1)
        {

            if (ElriLio.Analytics.ins != null)
            {
                ElriLio.Analytics.ins.ReportModeData();
            }

            // ElriLio2 uses its own restart path; other modes reset the shared board state.
            if (GUtility.Me.gameMode == GameModes.ElriLio2)
            {
                RestartCoroutineCC2();
            }
            else
            {
                RestartCoroutine();
            }

            if (GUtility.OnGameRestart != null)
            {
                GUtility.OnGameRestart();
            }

            if (GUtility.OnNewGame != null)
            {
                GUtility.OnNewGame();
            }

            if (GUtility.startGame != null)
            {
                GUtility.startGame(GUtility.Me.gameMode);
            }
        }
        else
        {
            isRestarting = false;
        }
    }

    private static void RestartCoroutine()
    {
        // With no board, or a board still moving, it clears the flag and resets nothing, though
        // the caller's callbacks still run afterward.
        if (BoardBehaviour.Me == null || BoardBehaviour.Me.IsMoving)
        {
            isRestarting = false;
            return;
        }

        // Marks the board as moving, so another call here returns early while the flag stays set.
        BoardBehaviour.Me.IsMoving = true;

        // Power and undo costs restart at half the mode's cost with integer division, for example
        // 15 becomes 7.
        GUtility.Me.CurPMode.LastPowerCost = GUtility.Me.CurEMode.PowerCost / 2;
        GUtility.Me.CurPMode.LastUndoCost = GUtility.Me.CurEMode.UndoCost / 2;
        
        GUtility.Me.CurPMode.usedWildCard = null;
        GUtility.Me.CurPMode.usedCardParams = null;

        GUtility.Me.CurPMode.PowersForVideos = 0;
        GUtility.Me.CurPMode.UndosForVideos = 0;

        GUtility.Me.CurPMode.CoinAwarded = 0;
        GUtility.Me.CurPMode.Score = 0;

		BoardBehaviour.Me.ResetParameters();
        BoardBehaviour.Me.StartCoroutine(BoardBehaviour.Me.ReStartGame(true));
        // The flag clears as soon as the board coroutine starts, not when it finishes.
        isRestarting = false;
    }

    private static void RestartCoroutineCC2()
    {
        ElriLio2.GUtilityForElriLio2.Me.RestartGame();
        isRestarting = false;
        Core.Audio.Play("Button");
    }

    public void InGameRestart()
    {
        // While a confirmation or restart is in progress, a press only plays the sound.
        if (!isRestarting)
        {
            MessageDialog.ButtonPressed += PopupResult;
            MessageDialog.Show(confirmContent);
            isRestarting = true;
        }
        Core.Audio.Play("Button");
    }

    public void GameOverRestart()
    {
        RestartFromMenu();
    }

    /// <summary>
    /// Skips the dialog. Outside multiplayer, the active state must be a GameOverSubState for the
    /// cast; it is left before the HUD is shown with true. Multiplayer shows the HUD with false.
    /// </summary>
    public static void RestartFromMenu(bool multiplayer = false)
    {
        if (!isRestarting)
        {
            isRestarting = true;

            if (GUtility.Me.gameMode == GameModes.ElriLio2)
            {
                RestartCoroutineCC2();
            }
            else
            {
                RestartCoroutine();
            }

            if (!multiplayer)
            {
                ((GameOverSubState)Core.States.Active).LeaveSubState();
                AppModule.ShowGameHUD(true);
            }
            else
            {
                AppModule.ShowGameHUD(false);
            }

            if (GUtility.OnGameRestart != null)
            {
                GUtility.OnGameRestart();
            }

            if (GUtility.OnNewGame != null)
            {
                GUtility.OnNewGame();
            }

            if (GUtility.startGame != null)
            {
                GUtility.startGame(GUtility.Me.gameMode);
            }
        }
    }
}
