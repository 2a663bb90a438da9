// Stands in for the Unity engine, which can't be had here: plain 2D physics. Bodies fall and take their
// forces; every collider is an upright box; a body's solid boxes rest on a solid box they meet from above.
// There is no rotation from forces, no joints and no friction.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float mass = 1;
		private Vector2 force;
		private bool placed;
		private Vector3 place;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		public void AddForce (Vector2 f) { force += f; }

		// The nearest body above this one, for a body that is a child of another.
		internal Rigidbody2D Carrier {
			get {
				for (Transform t = transform.parent; t != null; t = t.parent) {
					if (t.GetComponent<Rigidbody2D>() != null) {
						return t.GetComponent<Rigidbody2D>();
					}
				}
				return null;
			}
		}

		// A carried body takes its place on its carrier again and moves with it, plus its own forces.
		internal void Carry (Rigidbody2D carrier, float delta) {
			if (!placed) {
				place = transform.localPosition;
				placed = true;
			}
			transform.localPosition = place;
			velocity = carrier.velocity + force * (delta / mass);
			force = Vector2.zero;
		}

		internal Vector2 Move (float delta) {
			velocity += (force * (1 / mass) + Physics2D.gravity) * delta;
			force = Vector2.zero;
			Vector2 move = velocity * delta;
			position += move;
			return move;
		}
	}

	// Sized by the scene, or else by the sprite on its object.
	public class Collider2D : Component {
		public Vector2 size;
		public bool isTrigger;
		internal HashSet<Collider2D> touching = new HashSet<Collider2D>();

		internal Vector2 Min { get { return (Vector2)transform.position - Half; } }
		internal Vector2 Max { get { return (Vector2)transform.position + Half; } }

		Vector2 Half {
			get {
				SpriteRenderer s = GetComponent<SpriteRenderer>();
				Vector2 box = size.x > 0 || s == null || s.sprite == null ? size : s.sprite.size;
				return new Vector2(box.x * Math.Abs(transform.localScale.x), box.y * Math.Abs(transform.localScale.y)) * 0.5f;
			}
		}

		internal bool Touches (Collider2D o) {
			const float e = 0.001f;
			return Min.x <= o.Max.x + e && o.Min.x <= Max.x + e && Min.y <= o.Max.y + e && o.Min.y <= Max.y + e;
		}
	}

	public class Collision2D {
	}

	public struct RaycastHit2D {
		private Collider2D collider;

		internal RaycastHit2D (Collider2D collider) { this.collider = collider; }

		public Transform transform { get { return collider.transform; } }

		public static implicit operator bool (RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);

		// The first box along the ray within distance; a box around the origin is met at once.
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction, float distance) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Engine.All<Collider2D>()) {
				float from = 0, to = distance;
				if (Slab(origin.x, d.x, c.Min.x, c.Max.x, ref from, ref to) && Slab(origin.y, d.y, c.Min.y, c.Max.y, ref from, ref to) && from < nearest) {
					nearest = from;
					hit = new RaycastHit2D(c);
				}
			}
			return hit;
		}

		static bool Slab (float o, float d, float min, float max, ref float from, ref float to) {
			if (Math.Abs(d) < 1e-6f) {
				return o >= min && o <= max;
			}
			float a = (min - o) / d, b = (max - o) / d;
			from = Math.Max(from, Math.Min(a, b));
			to = Math.Min(to, Math.Max(a, b));
			return from <= to;
		}

		internal static void Step (float delta) {
			List<Collider2D> colliders = Engine.All<Collider2D>();
			List<Rigidbody2D> roots = new List<Rigidbody2D>();
			foreach (Rigidbody2D body in Engine.All<Rigidbody2D>()) {
				Rigidbody2D carrier = body.Carrier;
				if (carrier != null) {
					body.Carry(carrier, delta);
				} else {
					roots.Add(body);
				}
			}
			foreach (Rigidbody2D body in roots) {
				List<Collider2D> own = colliders.FindAll(c => IsPartOf(c.transform, body.transform));
				Vector2 move = body.Move(delta);
				foreach (Collider2D c in own) {
					foreach (Collider2D o in colliders) {
						if (!c.isTrigger && !o.isTrigger && !own.Contains(o) && c.Touches(o) && c.Min.y - move.y >= o.Max.y - 0.05f) {
							body.position += new Vector2(0, Math.Max(0, o.Max.y - c.Min.y));
							body.velocity = new Vector2(body.velocity.x, Math.Max(0, body.velocity.y));
						}
					}
				}
				foreach (Collider2D c in own) {
					Contacts(c, colliders.FindAll(o => !own.Contains(o) && c.Touches(o)));
				}
			}
		}

		// Sends the messages for the boxes that c begins to touch, and the exit when it touches no solid box any more.
		static void Contacts (Collider2D c, List<Collider2D> now) {
			foreach (Collider2D o in now) {
				if (!c.touching.Contains(o)) {
					bool trigger = c.isTrigger || o.isTrigger;
					Engine.Send(c.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)o : new Collision2D());
					Engine.Send(o.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? (object)c : new Collision2D());
				}
			}
			if (!c.isTrigger && Solid(c.touching) && !Solid(now)) {
				Engine.Send(c.gameObject, "OnCollisionExit2D", new Collision2D());
			}
			c.touching = new HashSet<Collider2D>(now);
		}

		static bool Solid (IEnumerable<Collider2D> boxes) {
			foreach (Collider2D o in boxes) {
				if (!o.isTrigger && o) {
					return true;
				}
			}
			return false;
		}

		static bool IsPartOf (Transform t, Transform root) {
			for (; t != null; t = t.parent) {
				if (t == root) {
					return true;
				}
			}
			return false;
		}
	}
}
