// Stand-in of the game engine (UnityEngine), not the engine itself: box colliders, bodies under
// gravity that land on top of solid colliders, trigger messages and two queries. No other contact
// response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class PhysicsMaterial2D : Object { }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public PhysicsMaterial2D sharedMaterial;
		internal abstract (Vector2 min, Vector2 max) Bounds();
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		internal override (Vector2 min, Vector2 max) Bounds()
		{
			Vector2 centre = transform.TransformPoint(offset);
			// Only scale is applied and rotation is ignored, so the box stays axis-aligned here,
			// unlike Unity, where a BoxCollider2D turns with its transform.
			Vector2 half = new Vector2(Math.Abs(size.x * transform.localScale.x), Math.Abs(size.y * transform.localScale.y)) / 2;
			return (centre - half, centre + half);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1;
		public float gravityScale = 1;
		public bool fixedAngle;
		internal Vector2 force;

		/// <summary>Velocity grows by force / mass x 0.02 at the next step.</summary>
		public void AddForce(Vector2 force) => this.force += force;
	}

	public struct RaycastHit2D
	{
		/// <summary>
		/// Holds only the collider, while Unity's RaycastHit2D also has point, normal, distance and
		/// fraction.
		/// </summary>
		public Collider2D collider;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics2D
	{
		static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

		/// <summary>Enabled colliders on active objects.</summary>
		static List<Collider2D> Colliders()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
		}

		static bool Overlap((Vector2 min, Vector2 max) a, (Vector2 min, Vector2 max) b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
		}

		internal static void Step()
		{
			var colliders = Colliders();
			foreach (var body in Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.rigidbody2D).Where(b => b != null).ToList())
			{
				body.velocity += body.force / body.mass * 0.02f;
				body.force = Vector2.zero;
				body.velocity.y += -9.81f * body.gravityScale * 0.02f;
				var solid = body.gameObject.components.OfType<Collider2D>().FirstOrDefault(c => c.enabled && !c.isTrigger);
				var before = solid?.Bounds();
				body.transform.position += (Vector3)(body.velocity * 0.02f);
				if (solid == null)
					continue;
				foreach (var other in colliders)
				{
					var under = other.Bounds();
					var now = solid.Bounds();
					// Above that collider before the step and overlapping it after: set on top.
					if (other.gameObject != body.gameObject && !other.isTrigger && before.Value.min.y >= under.max.y - 1e-4f && Overlap(now, under))
					{
						body.transform.position += new Vector3(0, under.max.y - now.min.y);
						body.velocity.y = 0;
					}
				}
			}
			var overlapping = new List<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D a, Collider2D b)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && (a.rigidbody2D || b.rigidbody2D) && Overlap(a.Bounds(), b.Bounds()))
					{
						overlapping.Add((a, b));
						if (!touching.Contains((a, b)))
							entered.Add((a, b));
					}
				}
			touching = overlapping;
			// Only OnTriggerEnter2D is sent, once when a pair starts overlapping. This stub never
			// sends OnTriggerStay2D or OnTriggerExit2D, both of which Unity sends.
			foreach (var pair in entered)
			{
				Tell(pair.a, pair.b);
				Tell(pair.b, pair.a);
			}
		}

		static void Tell(Collider2D to, Collider2D other)
		{
			foreach (var b in to.gameObject.components.OfType<Behaviour>().ToArray())
				Engine.Send(b, "OnTriggerEnter2D", other);
		}

		/// <summary>The nearest collider in the mask that the segment meets; one holding the origin is met at 0.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			Vector2 d = direction / direction.magnitude;
			var hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			foreach (var c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
			{
				var (min, max) = c.Bounds();
				float near = 0, far = distance;
				if (Slab(origin.x, d.x, min.x, max.x, ref near, ref far) && Slab(origin.y, d.y, min.y, max.y, ref near, ref far) && near < nearest)
				{
					nearest = near;
					hit.collider = c;
				}
			}
			return hit;
		}

		static bool Slab(float origin, float direction, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(direction) < 1e-9f)
				return origin >= min && origin <= max;
			float a = (min - origin) / direction, b = (max - origin) / direction;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}

		/// <summary>A collider in the mask within radius of the point, or null.</summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			return Colliders().FirstOrDefault(c =>
			{
				var (min, max) = c.Bounds();
				float dx = Math.Max(Math.Max(min.x - point.x, point.x - max.x), 0), dy = Math.Max(Math.Max(min.y - point.y, point.y - max.y), 0);
				return (layerMask & 1 << c.gameObject.layer) != 0 && dx * dx + dy * dy <= radius * radius;
			});
		}
	}
}
