// Stand-in for Unity's renderers: they keep their material, sprite, colour, sorting and line points, and report bounds; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared;

		public bool enabled { get; set; } = true;
		public int sortingOrder { get; set; }

		public Material sharedMaterial { get { return shared; } set { shared = value; } }

		/// <summary>This renderer's own copy of its material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (shared == null || shared.owner != this) shared = new Material(shared) { owner = this };
				return shared;
			}
			set { shared = value; if (value != null) value.owner = this; }
		}

		/// <summary>The world-space box around what the renderer would draw.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				var b = sprite.bounds;
				return new Bounds(transform.TransformPoint(b.center), Shapes.Abs(Vector3.Scale(b.size, transform.lossyScale)));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> points = new List<Vector3>();

		public bool useWorldSpace { get; set; } = true;

		public int positionCount
		{
			get { return points.Count; }
			set
			{
				while (points.Count < value) points.Add(Vector3.zero);
				if (points.Count > value) points.RemoveRange(value, points.Count - value);
			}
		}

		public void SetVertexCount(int count) { positionCount = count; }

		public void SetPosition(int index, Vector3 position) { points[index] = position; }

		/// <summary>The box around the line's points.</summary>
		public override Bounds bounds
		{
			get
			{
				if (points.Count == 0) return base.bounds;
				var b = new Bounds(World(points[0]), Vector3.zero);
				foreach (var p in points) b.Encapsulate(World(p));
				return b;
			}
		}

		Vector3 World(Vector3 p) { return useWorldSpace ? p : transform.TransformPoint(p); }
	}

	public class TrailRenderer : Renderer
	{
		/// <summary>Forgets the trail behind the object; there is none to forget.</summary>
		public void Clear() { }
	}
}
