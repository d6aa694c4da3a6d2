// Stand-in for Unity's RectTransform: anchors, pivot and size kept as values; the rectangle follows from the size and pivot.
using UnityEngine.Hosting;

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		internal Vector2 anchorMinV = new Vector2(0.5f, 0.5f), anchorMaxV = new Vector2(0.5f, 0.5f), pivotV = new Vector2(0.5f, 0.5f), sizeDeltaV = new Vector2(100f, 100f);

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r) { anchorMinV = r.anchorMinV; anchorMaxV = r.anchorMaxV; pivotV = r.pivotV; sizeDeltaV = r.sizeDeltaV; }
		}

		public Vector2 anchorMin { get { return anchorMinV; } set { anchorMinV = value; } }
		public Vector2 anchorMax { get { return anchorMaxV; } set { anchorMaxV = value; } }
		public Vector2 pivot { get { return pivotV; } set { pivotV = value; } }
		public Vector2 sizeDelta { get { return sizeDeltaV; } set { sizeDeltaV = value; } }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDeltaV, pivotV); }
			set { var d = value - offsetMin; sizeDeltaV -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivotV); }
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDeltaV, Vector2.one - pivotV); }
			set { var d = value - offsetMax; sizeDeltaV += d; anchoredPosition += Vector2.Scale(d, pivotV); }
		}

		/// <summary>
		/// Anchors play no part here or in anchoredPosition, unlike Unity, where spread anchors add
		/// the parent's span to the size and the anchors set the point that anchoredPosition counts
		/// from.
		/// </summary>
		public Rect rect { get { return new Rect(-pivotV.x * sizeDeltaV.x, -pivotV.y * sizeDeltaV.y, sizeDeltaV.x, sizeDeltaV.y); } }
	}
}
