// Stand-in for the Unity engine's 2D physics, kept plain: axis-aligned box colliders, ray and box casts by
// layer mask (nearest first; a ray that starts inside a box hits it at distance 0), and trigger and
// collision enter/exit messages when two colliders start or stop overlapping and one has a Rigidbody2D,
// unless the layer collision matrix ignores their layers.
// No forces and no solver: scripts move their objects themselves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		internal virtual Vector2 LocalSize { get { return new Vector2(1, 1); } }

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
				for (int i = 0; i < 4; i++)
				{
					Vector3 p = t.TransformPoint(new Vector3(offset.x + (i % 2 == 0 ? -0.5f : 0.5f) * LocalSize.x, offset.y + (i < 2 ? -0.5f : 0.5f) * LocalSize.y, 0));
					minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
					minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
				}
				return new Bounds(new Vector3((minX + maxX) / 2, (minY + maxY) / 2, 0), new Vector3(maxX - minX, maxY - minY, 0));
			}
		}

		internal Rigidbody2D Body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var rb = t.gameObject.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Vector2 LocalSize { get { return size; } }
	}

	/// <summary>A marker: a collider with a body (on its object or a parent) gets contact messages.</summary>
	public sealed class Rigidbody2D : Component { }

	public class Collision2D
	{
		internal Collider2D other;
		public Collider2D collider { get { return other; } }
		public Transform transform { get { return other.transform; } }
		public GameObject gameObject { get { return other.gameObject; } }
	}

	public struct RaycastHit2D
	{
		internal Collider2D hitCollider;
		internal Vector2 hitPoint;
		internal float hitDistance;

		public Collider2D collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider == null ? null : hitCollider.transform; } }
		public Vector2 point { get { return hitPoint; } }
		public float distance { get { return hitDistance; } }
	}

	public struct LayerMask
	{
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();

		public static int NameToLayer(string layerName)
		{
			int v;
			return layers.TryGetValue(layerName, out v) ? v : -1;
		}
	}

	public static class Physics2D
	{
		static readonly HashSet<Tuple<Collider2D, Collider2D>> touching = new HashSet<Tuple<Collider2D, Collider2D>>();
		static readonly HashSet<int> ignoredLayers = new HashSet<int>();

		/// <summary>The layer collision matrix of the project settings: ignored pairs get no contact
		/// messages (casts, which take their own layer mask, are unaffected).</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2));
			else ignoredLayers.Remove(LayerPair(layer1, layer2));
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignoredLayers.Contains(LayerPair(layer1, layer2)); }

		static int LayerPair(int a, int b) { return Math.Min(a, b) * 32 + Math.Max(a, b); }

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			foreach (GameObject go in EngineHost.SceneObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
				{
					var col = c as Collider2D;
					if (col != null && col.enabled && !col.destroyed) yield return col;
				}
			}
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return BoxCastAll(origin, Vector2.zero, 0f, direction, distance, layerMask);
		}

		public static RaycastHit2D BoxCast(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			return BoxCastAll(origin, size, angle, direction, distance, layerMask).FirstOrDefault();
		}

		/// <summary>Sweeps an axis-aligned box (size zero for a ray) along direction; hits nearest first.</summary>
		public static RaycastHit2D[] BoxCastAll(Vector2 origin, Vector2 size, float angle, Vector2 direction, float distance, int layerMask)
		{
			float len = direction.magnitude;
			Vector2 d = len > 0 ? new Vector2(direction.x / len, direction.y / len) : Vector2.zero;
			var hits = new List<RaycastHit2D>();
			foreach (Collider2D col in Colliders(layerMask))
			{
				Bounds b = col.bounds;
				float minX = b.min.x - size.x / 2, maxX = b.max.x + size.x / 2, minY = b.min.y - size.y / 2, maxY = b.max.y + size.y / 2;
				float tMin = 0f, tMax = distance;
				if (!Slab(origin.x, d.x, minX, maxX, ref tMin, ref tMax) || !Slab(origin.y, d.y, minY, maxY, ref tMin, ref tMax)) continue;
				Vector2 centre = new Vector2(origin.x + d.x * tMin, origin.y + d.y * tMin);
				Vector2 p = tMin == 0f ? origin : new Vector2(Clamp(centre.x + d.x * size.x / 2, b.min.x, b.max.x), Clamp(centre.y + d.y * size.y / 2, b.min.y, b.max.y));
				hits.Add(new RaycastHit2D { hitCollider = col, hitPoint = p, hitDistance = tMin });
			}
			return hits.OrderBy(h => h.hitDistance).ToArray();
		}

		static float Clamp(float v, float lo, float hi) { return Math.Max(lo, Math.Min(hi, v)); }

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
			tMin = Math.Max(tMin, t1);
			tMax = Math.Min(tMax, t2);
			return tMin <= tMax;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			const float e = 1e-4f;
			return a.min.x < b.max.x - e && b.min.x < a.max.x - e && a.min.y < b.max.y - e && b.min.y < a.max.y - e;
		}

		/// <summary>Sends enter/exit messages for pairs that started or stopped overlapping this frame.</summary>
		internal static void Step()
		{
			Collider2D[] all = Colliders(~0).ToArray();
			var now = new HashSet<Tuple<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Length; i++)
				for (int j = i + 1; j < all.Length; j++)
				{
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.Body, rb = b.Body;
					if ((ra == null && rb == null) || ra == rb) continue;
					if (GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer)) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add(a.GetHashCode() < b.GetHashCode() ? Tuple.Create(a, b) : Tuple.Create(b, a));
				}
			// Only Enter and Exit messages are sent; unlike Unity, no OnTriggerStay2D or
			// OnCollisionStay2D arrives while a pair keeps overlapping.
			foreach (var p in now.Where(p => !touching.Contains(p)).ToList()) Send(p, "Enter");
			foreach (var p in touching.Where(p => !now.Contains(p)).ToList()) Send(p, "Exit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Send(Tuple<Collider2D, Collider2D> p, string phase)
		{
			bool trigger = p.Item1.isTrigger || p.Item2.isTrigger;
			Notify(p.Item1, p.Item2, trigger, phase);
			Notify(p.Item2, p.Item1, trigger, phase);
		}

		static void Notify(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (!self || !other || !self.gameObject.activeInHierarchy) return;
			object arg = trigger ? (object)other : new Collision2D { other = other };
			self.gameObject.SendMessageInternal((trigger ? "OnTrigger" : "OnCollision") + phase + "2D", arg);
		}
	}
}
