// Stand-in for Unity's UI masks (Mask, RectMask2D) and the base of mesh effects: their settings kept as values; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic { get; set; } = true;

		public Graphic graphic { get { return GetComponent<Graphic>(); } }

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public class RectMask2D : UIBehaviour
	{
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	[RequireComponent(typeof(RectTransform))]
	public abstract class BaseMeshEffect : UIBehaviour
	{
		protected Graphic graphic { get { return GetComponent<Graphic>(); } }
	}
}
