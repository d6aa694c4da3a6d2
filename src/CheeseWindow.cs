using UnityEngine;
using Valtanix.UI;

/// <summary>
/// The tutorial's dimmed screen with holes over what it points at. A press on it (a CheeseButton)
/// closes it.
/// </summary>
public class CheeseWindow : HudWindow
{
	public CheeseBackgroundScript background;

	public static CheeseWindow Instance
	{
		get { return Core.UI.GetWindow<CheeseWindow>(); }
	}

	/// <summary>
	/// Shows the window with a hole, opening to the given part of the screen's height, over the
	/// position as the camera sees it.
	/// </summary>
	public void SetHole(Camera cam, Vector3 position, float heightFraction, int holeID = 0)
	{
		Show();
		background.SetPosition(cam, position, holeID);
		background.AnimateRadius(heightFraction, holeID);
		background.EnableMaterial();
	}

	public void OnButtonPressed()
	{
		Hide();
	}

	protected override void OnHidden()
	{
		base.OnHidden();
		background.DisableMaterial();
	}
}
