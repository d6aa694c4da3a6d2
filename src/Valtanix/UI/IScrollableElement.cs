using UnityEngine;

namespace Valtanix.UI {
	/// <summary>
	/// An element of a scrolled panel.
	/// </summary>
	public interface IScrollableElement {
		GameObject gameObject { get; }
	}
}
