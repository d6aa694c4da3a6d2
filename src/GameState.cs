using System;
using Valtanix.States;

/// <summary>
/// The gameplay ("game"). GameStateActive is true from the moment its scene has loaded until
/// the state is left; the boards wait for it.
/// </summary>
public class GameState : State
{
	public static event Action OnGameEnter;
	public static event Action OnGameExit;

	public static bool GameStateActive { get; private set; }

	public GameState()
	{
		GameStateActive = false;
	}

	public override string Key { get { return "game"; } }

	protected override string SceneName { get { return "Game"; } }

	protected override void OnLoaded()
	{
		GameStateActive = true;
		if (OnGameEnter != null)
			OnGameEnter();
	}

	protected override void OnExit()
	{
		GameStateActive = false;
		if (OnGameExit != null)
			OnGameExit();
	}
}
