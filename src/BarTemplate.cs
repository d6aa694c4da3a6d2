using UnityEngine;

/// <summary>
/// Base of the HUD bars. A bar builds its items in Start and calls this Start first.
/// </summary>
public class BarTemplate : MonoBehaviour
{
	protected void Start()
	{
	}
}
