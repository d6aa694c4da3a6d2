// Stand-in for Unity's UI masks and mesh effects (Mask, RectMask2D, Shadow, Outline, PositionAsUV1): their settings kept as values; nothing is drawn.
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

	public class Shadow : BaseMeshEffect
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);
		public bool useGraphicAlpha { get; set; } = true;
	}

	public class Outline : Shadow { }

	public class PositionAsUV1 : BaseMeshEffect { }
}
