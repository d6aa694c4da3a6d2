using UnityEngine;
using Valtanix.UI;

/// <summary>
/// Base of the game's buttons: it knows the label the button shows. Subclasses call Awake from
/// their own.
/// </summary>
[AddComponentMenu("Valtanix/GUI/ButtonTemplate")]
public class ButtonTemplate : MonoBehaviour
{
	[SerializeField]
	protected Label label;

	protected void Awake()
	{
		if (label == null)
		{
			label = GetComponentInChildren<Label>(true);
		}
	}
}
