// Stand-in for Unity's 3D and 2D colliders: a box, sphere or circle around the transform's world position, scaled with it.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool Live { get { return IsAlive(this) && enabled && gameObject.activeInHierarchy; } }

		/// <summary>Distance along the ray (from its origin) where a sphere of this radius first touches the collider, or null.</summary>
		internal virtual float? Cast(Vector3 origin, Vector3 direction, float radius)
		{
			var b = bounds;
			b.extents += new Vector3(radius, radius, radius);
			return Shapes.RayBox(origin, direction, b);
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;

		float WorldRadius { get { var s = Shapes.Abs(transform.lossyScale); return radius * Math.Max(s.x, Math.Max(s.y, s.z)); } }

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, 2f * r, 2f * r)); } }

		internal override float? Cast(Vector3 origin, Vector3 direction, float radius)
		{
			return Shapes.RaySphere(origin, direction, transform.TransformPoint(center), WorldRadius + radius);
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
		public bool isTrigger { get; set; }

		/// <summary>The world-space box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }

		internal bool Live { get { return IsAlive(this) && enabled && gameObject.activeInHierarchy; } }

		/// <summary>Distance along the ray in the XY plane where it enters the collider (0 when it starts inside), or null.</summary>
		internal virtual float? Cast(Vector2 origin, Vector2 direction)
		{
			var b = bounds;
			b.size = new Vector3(b.size.x, b.size.y, 1f);
			b.center = new Vector3(b.center.x, b.center.y, 0f);
			return Shapes.RayBox(origin, direction, b);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;

		float WorldRadius { get { var s = Shapes.Abs(transform.lossyScale); return radius * Math.Max(s.x, s.y); } }

		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(transform.TransformPoint(offset), new Vector3(2f * r, 2f * r, 0f)); } }

		internal override float? Cast(Vector2 origin, Vector2 direction)
		{
			Vector2 c = transform.TransformPoint(offset);
			return Shapes.RaySphere(origin, direction, c, WorldRadius);
		}
	}

	internal static class Shapes
	{
		internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

		/// <summary>Where the ray enters the sphere (0 when it starts inside), or null; a zero direction only tests the origin.</summary>
		internal static float? RaySphere(Vector3 origin, Vector3 direction, Vector3 center, float radius)
		{
			var m = origin - center;
			float c = m.sqrMagnitude - radius * radius;
			if (c <= 0f) return 0f;
			if (direction.sqrMagnitude < 1e-12f) return null;
			var d = direction.normalized;
			float b = Vector3.Dot(m, d);
			if (b > 0f) return null;
			float disc = b * b - c;
			if (disc < 0f) return null;
			return -b - (float)Math.Sqrt(disc);
		}

		/// <summary>Where the ray enters the box (0 when it starts inside), or null; a zero direction only tests the origin.</summary>
		internal static float? RayBox(Vector3 origin, Vector3 direction, Bounds box)
		{
			Vector3 lo = box.min, hi = box.max;
			var d = direction.sqrMagnitude < 1e-12f ? Vector3.zero : direction.normalized;
			float tMin = 0f, tMax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (origin[i] < lo[i] || origin[i] > hi[i]) return null;
					continue;
				}
				float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
				if (tMin > tMax) return null;
			}
			return tMin;
		}
	}
}
