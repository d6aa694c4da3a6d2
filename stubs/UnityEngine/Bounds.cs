// Stand-in for Unity's Bounds: an axis-aligned box by centre and size.
using System;

namespace UnityEngine
{
	/// <summary>
	/// The box is kept as a centre and a size, and its min, max and extents are derived from them.
	/// </summary>
	[Serializable]
	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public void Encapsulate(Vector3 p)
		{
			Vector3 lo = Vector3.Min(min, p), hi = Vector3.Max(max, p);
			center = (lo + hi) * 0.5f;
			size = hi - lo;
		}

		public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
	}
}
