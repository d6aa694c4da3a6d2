using Valtanix.States;

/// <summary>
/// The first state ("init"): it stays until the player's progress is loaded, then goes to the
/// menu. The loader sets isFileLoaded and isTutorialFromFile and calls LeaveInitState.
/// </summary>
public class InitState : State
{
	/// <summary>
	/// Set once the init state's scene has loaded, and kept for the rest of the run: the tutorial
	/// waits for it.
	/// </summary>
	public static bool isStateLoaded;
	public static bool isFileLoaded;
	public static bool isTutorialFromFile;

	/// <summary>
	/// The state is made anew at each start of the game, so the flags of an earlier run are cleared.
	/// </summary>
	public InitState()
	{
		isStateLoaded = false;
		isFileLoaded = false;
		isTutorialFromFile = false;
	}

	public override string Key { get { return "init"; } }

	protected override string SceneName { get { return "Splash"; } }

	protected override void OnLoaded()
	{
		isStateLoaded = true;
		LeaveInitState();
	}

	/// <summary>
	/// Goes to the menu once both the state and the progress file are loaded; called by the
	/// loader, and again by the state when its scene has loaded.
	/// </summary>
	public static void LeaveInitState()
	{
		if (isStateLoaded && isFileLoaded && Core.States.Active is InitState)
		{
			Core.States.SwitchState("menu");
		}
	}
}
