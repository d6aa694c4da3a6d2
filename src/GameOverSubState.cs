using System;
using Valtanix.States;

/// <summary>
/// The game-over screen over the gameplay ("gameoversub"). The background shows while it is on
/// (SetGameOverBackgroundState(true)) and goes when it is left (false).
/// </summary>
public class GameOverSubState : State
{
	public static event Action<bool> SetGameOverBackgroundState;

	public override string Key { get { return "gameoversub"; } }

	protected override void OnEnter(object arg)
	{
		if (SetGameOverBackgroundState != null)
			SetGameOverBackgroundState(true);
	}

	protected override void OnExit()
	{
		if (SetGameOverBackgroundState != null)
			SetGameOverBackgroundState(false);
	}
}
