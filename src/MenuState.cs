using System;
using Valtanix.States;

/// <summary>
/// The main menu ("menu").
/// </summary>
public class MenuState : State
{
	public static event Action OnMenuEnter;

	/// <summary>
	/// Raised when the menu has loaded and whenever it is active again after a sub-state.
	/// </summary>
	public static event Action OnMenuBecameActive;

	public static bool IsActive { get { return Core.States != null && Core.States.Active is MenuState; } }

	public override string Key { get { return "menu"; } }

	protected override string SceneName { get { return "Menu"; } }

	protected override void OnEnter(object arg)
	{
		if (OnMenuEnter != null)
			OnMenuEnter();
	}

	protected override void OnLoaded()
	{
		if (OnMenuBecameActive != null)
			OnMenuBecameActive();
	}

	protected internal override void OnBecameActive()
	{
		if (OnMenuBecameActive != null)
			OnMenuBecameActive();
	}
}
