using System;
using Valtanix.States;

/// <summary>
/// The game-over screen over the gameplay ("gameoversub"): the game-over window and its background
/// show while it is on (SetGameOverBackgroundState(true)) and go when it is left (false).
/// </summary>
public class GameOverSubState : State
{
	public static event Action<bool> SetGameOverBackgroundState;

	public override string Key { get { return "gameoversub"; } }

	protected override void OnEnter(object arg)
	{
		if (SetGameOverBackgroundState != null)
			SetGameOverBackgroundState(true);
		Core.UI.ShowWindow(AppModule.GameOverWindowName);
	}

	protected override void OnExit()
	{
		if (SetGameOverBackgroundState != null)
			SetGameOverBackgroundState(false);
		Core.UI.HideWindow(AppModule.GameOverWindowName);
	}
}
