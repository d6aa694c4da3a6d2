// Stand-in for Unity's UI layout elements: they keep their settings as values and move nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public interface ILayoutElement
	{
	}

	[RequireComponent(typeof(RectTransform))]
	public class LayoutElement : UIBehaviour, ILayoutElement
	{
		public virtual float minWidth { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
	}
}
