using System;
using System.Collections;
using Valtanix.States;

/// <summary>
/// The gameplay ("game"). GameStateActive is true from the moment its scene has loaded until
/// the state is left; the boards wait for it. OnGameEnter comes once the scene's objects have
/// started, so the board that the initializer wakes in its Start is there.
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
		Core.MonoBehaviourHost.StartCoroutine(RaiseGameEnter());
	}

	IEnumerator RaiseGameEnter()
	{
		yield return null;
		if (IsLoaded && OnGameEnter != null)
			OnGameEnter();
	}

	protected override void OnExit()
	{
		GameStateActive = false;
		if (OnGameExit != null)
			OnGameExit();
	}
}
