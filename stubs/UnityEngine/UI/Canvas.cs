// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer: sorting, group alpha and input flags, and the colour a graphic is drawn with, kept as values; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

	[RequireComponent(typeof(RectTransform))]
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public float planeDistance { get; set; } = 100f;
		public bool overrideSorting { get; set; }
		public int sortingOrder { get; set; }

		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }

		public Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (var t = transform.parent; t != null; t = t.parent)
				{
					var c = t.GetComponent<Canvas>();
					if (c != null) root = c;
				}
				return root;
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }

		/// <summary>Whether the enabled groups on the object and up its parents (until one ignores its parents) let input through; which flag is read is chosen by the caller.</summary>
		internal static bool Allows(GameObject go, System.Func<CanvasGroup, bool> flag)
		{
			for (var t = go.transform; t != null; t = t.parent)
				foreach (var g in t.gameObject.GetComponents<CanvasGroup>().Where(g => g.enabled))
				{
					if (!flag(g)) return false;
					if (g.ignoreParentGroups) return true;
				}
			return true;
		}
	}

	public sealed class CanvasRenderer : Component
	{
		Color color = Color.white;

		public Color GetColor() { return color; }
		public void SetColor(Color value) { color = value; }
		public void SetMesh(Mesh mesh) { }
	}
}
