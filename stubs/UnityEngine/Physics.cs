// Stand-in for Unity 4's 2D physics (UnityEngine): bodies move by their velocity, axis-aligned boxes
// overlap, overlapping pairs get OnTriggerEnter2D / OnCollisionEnter2D once, Linecast finds the
// nearest box on the masked layers. No collision response. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		/// <summary>
		/// Physics2D.Step applies this velocity unchanged, so a body only drifts: there is no
		/// gravity or drag, whereas a Unity body falls under a gravity scale of 1 by default.
		/// </summary>
		public Vector2 velocity;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal virtual Rect Box() { Vector3 p = transform.position; return new Rect(p.x, p.y, 0, 0); }
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Rect Box()
		{
			Vector3 s = transform.lossyScale;
			float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
			Vector3 c = transform.position;
			return new Rect(c.x - w / 2, c.y - h / 2, w, h);
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName) { int i; return Host.layers.TryGetValue(layerName, out i) ? i : -1; }
	}

	public class Physics2D
	{
		internal static HashSet<KeyValuePair<Collider2D, Collider2D>> contacts = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

		static List<Collider2D> Colliders()
		{
			List<Collider2D> all = new List<Collider2D>();
			foreach (GameObject go in Host.Live())
				foreach (Component c in go.components)
					if (c is Collider2D && ((Collider2D)c).enabled && !c.destroyed) all.Add((Collider2D)c);
			return all;
		}
		static bool Overlap(Rect a, Rect b)
		{
			return a.x <= b.x + b.width && b.x <= a.x + a.width && a.y <= b.y + b.height && b.y <= a.y + a.height;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Host.Live())
			{
				Rigidbody2D rb = go.GetComponent<Rigidbody2D>();
				if (rb != null && rb.velocity != Vector2.zero) go.transform.position += (Vector3)(rb.velocity * dt);
			}
			List<Collider2D> all = Colliders();
			HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (a.gameObject == b.gameObject || (a.rigidbody2D == null && b.rigidbody2D == null)) continue;
					if (!Overlap(a.Box(), b.Box())) continue;
					KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
					now.Add(pair);
					if (contacts.Contains(pair)) continue;
					if (a.isTrigger || b.isTrigger)
					{
						// Only Enter messages are sent, whereas Unity also sends Stay messages
						// while a pair keeps touching and Exit messages when it separates.
						Tell(a, b, "OnTriggerEnter2D", b);
						Tell(b, a, "OnTriggerEnter2D", a);
					}
					else
					{
						Tell(a, b, "OnCollisionEnter2D", new Collision2D { collider = b });
						Tell(b, a, "OnCollisionEnter2D", new Collision2D { collider = a });
					}
				}
			contacts = now;
		}
		static void Tell(Collider2D to, Collider2D other, string message, object arg)
		{
			if (!to.destroyed && !other.destroyed && to.gameObject.activeInHierarchy) Host.Send(to.gameObject, message, arg);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D best = new RaycastHit2D();
			float bestT = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Rect r = c.Box();
				float t0 = 0f, t1 = 1f;
				if (!Slab(start.x, d.x, r.x, r.x + r.width, ref t0, ref t1) || !Slab(start.y, d.y, r.y, r.y + r.height, ref t0, ref t1)) continue;
				if (t0 < bestT) { bestT = t0; best = new RaycastHit2D { collider = c }; }
			}
			return best;
		}
		static bool Slab(float p, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return p >= min && p <= max;
			float a = (min - p) / d, b = (max - p) / d;
			if (a > b) { float s = a; a = b; b = s; }
			t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
			return t0 <= t1;
		}
	}
}
