/*
 * Leaves the current screen for the menu or gameplay state. In multiplayer it first asks for
 * confirmation. A real match is then ended or left, and the other side is notified. The
 * multiplayer tutorial switches to the menu instead. Otherwise it tears down the active "game" or
 * "gameoversub" state and switches directly.
 */
using Valtanix.Audio;
using static Core.UI.DefinedWindows;
using ElriLio2;
using Multiplayer;
using UnityEngine;

[AddComponentMenu("Valtanix/GUI/SwitchSceneButton")]
public class SwitchStateButton : ButtonTemplate
{
    /// <summary>
    /// None makes SwitchState skip the state change, though the teardown and sound still run.
    /// </summary>
    public eScene changeToState = eScene.None;

    public enum eScene
    {
        None = 0,
        MainMenu = 1,
        Gameplay = 2,
    }

    public void SwitchState()
    {
        SwitchState(changeToState);
    }

    public static void SwitchState(eScene changeToState)
    {
        if (Singleton<GUtility>.Me.gameMode == GameModes.Multiplayer){
            var exitTitleKey = (TutorialMultiplayer.IsTutorialMultiplayer) ? "ExitTitleTutorial" : "ExitTitle";
            MessageDialog.Show(exitTitleKey, "ExitMessage", new string[] { "No", "Yes" }, (buttonID) =>
            {
                // Button 0 is "No", so any other index confirms leaving.
                if (buttonID != 0)
                {
                    // In a real match this path never switches state itself; it only ends or
                    // leaves the game and sends the status message.
                    if (!TutorialMultiplayer.IsTutorialMultiplayer)
                    {
                        // With no board present there is no game to end, so only the communication
                        // layer is left.
                        if (Singleton<BoardBehaviour>.Me != null)
                        {
                            Singleton<BoardBehaviour>.Me.EndTheGame(GameOverReason.YouLeave);
                        }
                        else
                        {
                            CommunicationModule.LeaveTheGame();
                        }

                        MessagesHandler.SendStatusGameMessage(GameOverReason.EnemyLeave);
                    }
                    else
                    {
                        // Banner restrictions are released only when returning to the main menu.
                        // The switch to "menu" happens for any target.
                        if (changeToState == eScene.MainMenu)
                        {
                            if (Core.Adverts.Banners.DisplayRestrictions.IsLocked)
                            {
                                Core.Adverts.Banners.DisplayRestrictions.Release();
                            }

                            Singleton<GUtility>.Me.GameStatus = GamePlayState.MainMenu;
                        }

                        Core.States.SwitchState("menu");
                    }
                }
            });
        }
        else
        {
            switch (Core.States.Active.Key)
            {
                case "game":
                    // Returning here also skips the state switch and the sound, so a locked back
                    // button blocks the whole action.
                    if (GUtility.IsBackButtonLocked)
                        return;
                    if (Singleton<GUtility>.Me.gameMode == GameModes.ElriLio2)
                    {
                        GamePlayScriptElriLio2.Instance.CloseTheGameplay();
                    }
                    else
                    {
                        Singleton<GUtility>.Me.LeaveTheGame();
                    }

                    Core.UI.HideWindow(AppModule.GameOverWindowName);
                    break;
                // From the game-over sub-state, only the window needs hiding; no gameplay teardown
                // is run.
                case "gameoversub":
                    Core.UI.HideWindow(AppModule.GameOverWindowName);
                    break;
            }

            switch (changeToState)
            {
                case eScene.MainMenu:
                    Core.States.SwitchState("menu");
                    break;
                case eScene.Gameplay:
                    Core.States.SwitchState("game");
                    break;
            }

            Core.Audio.Play("Button");
        }
    }
}
