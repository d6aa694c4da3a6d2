// Stand-in for Unity's Physics and Physics2D queries: rays and sphere casts hit the live colliders by their world position and size; no bodies move.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }

		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct LayerMask
	{
		/// <summary>
		/// These layer names are fixed in this stub, where Unity takes them from the project's
		/// settings.
		/// </summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "8_GamePaly", "Screenshot" };

		public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); }
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo) { return SphereCast(ray, radius, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

		/// <summary>The nearest live collider that a sphere moved along the ray touches; triggers count too.</summary>
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.PositiveInfinity;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var t = c.Cast(ray.origin, ray.direction, radius);
				if (t == null || t.Value > maxDistance || t.Value >= best) continue;
				best = t.Value;
				hitInfo = new RaycastHit { collider = c, distance = t.Value, point = ray.GetPoint(t.Value) };
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) { return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault(); }

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }

		/// <summary>Every live collider on the ray, nearest first; at equal distance the one nearer the camera (lower z) first.
		/// A zero direction tests the origin point only, whatever the distance.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<KeyValuePair<float, RaycastHit2D>>();
			var dir = direction.normalized;
			foreach (var c in Object.FindObjectsOfType<Collider2D>())
			{
				if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				var t = c.Cast(origin, dir);
				if (t == null || (dir != Vector2.zero && t.Value > distance)) continue;
				hits.Add(new KeyValuePair<float, RaycastHit2D>(c.transform.position.z, new RaycastHit2D { collider = c, distance = t.Value, point = origin + dir * t.Value }));
			}
			return hits.OrderBy(h => h.Value.distance).ThenBy(h => h.Key).Select(h => h.Value).ToArray();
		}
	}
}
