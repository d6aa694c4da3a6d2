using System;

/// <summary>
/// A multiplayer power-up's settings: its animation and the energy it needs.
/// </summary>
[Serializable]
public class PowerUp
{
	[ResourcePicker]
	public string animationGOResourcePath;

	/// <summary>
	/// Energy from which the button starts to fill.
	/// </summary>
	public float minEnergyToView;

	/// <summary>
	/// Energy that one use costs.
	/// </summary>
	public float minEnergyToUse;
}
