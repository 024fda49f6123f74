// Stand-in for UnityEngine.Physics, Collider, BoxCollider, PhysicMaterial, Rigidbody, Collision and ContactPoint (Unity 4): a plain
// fixed step (gravity, drag, forces, moves stopped by colliders, collision and trigger messages) and raycasts against box colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public PhysicMaterial material { get; set; }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
		public Vector3 center { get; set; }

		/// <summary>The world-space box around the collider's eight corners.</summary>
		public override Bounds bounds {
			get {
				Transform t = transform;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++) {
					Vector3 corner = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) != 0 ? 1 : -1, (i & 2) != 0 ? 1 : -1, (i & 4) != 0 ? 1 : -1));
					Vector3 p = t.TransformPoint(corner);
					min = Vector3.Min(min, p);
					max = Vector3.Max(max, p);
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class PhysicMaterial : Object { }

	/// <summary>A body that Physics.Step moves: gravity, drag and forces (mass 1) go into its velocity.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;

		internal Vector3 force;

		/// <summary>A force for the next fixed step.</summary>
		public void AddForce(float x, float y, float z) { force += new Vector3(x, y, z); }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
	}

	/// <summary>A contact of one step, as the object receiving it sees it: impactForceSum is the other's velocity less its own.</summary>
	public class Collision
	{
		internal readonly List<ContactPoint> points = new List<ContactPoint>();

		public ContactPoint[] contacts { get { return points.ToArray(); } }
		public Vector3 impactForceSum { get; internal set; }
	}

	/// <summary>A point of a contact; the normal points from the other collider towards the receiver.</summary>
	public struct ContactPoint
	{
		internal ContactPoint(Vector3 point, Vector3 normal)
		{
			this.point = point;
			this.normal = normal;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

		/// <summary>Overlaps thinner than this, in world units, are touching, not overlapping.</summary>
		const float Skin = 1e-4f;
		static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
		static HashSet<(Collider, Collider)> triggered = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			touching.Clear();
			triggered.Clear();
		}

		/// <summary>
		/// One fixed step. Each Rigidbody of an active object takes gravity, its forces and drag into its velocity, then
		/// moves by it one world axis at a time: a non-trigger collider that no body moves (the level), entered from outside
		/// by one of the body's own non-trigger colliders (whose centre was before its face), puts it back against that face
		/// and zeroes that axis of its velocity; bodies pass through each other, as the scripts read only their contacts
		/// with the level. Then triggers on bodies get OnTriggerEnter/Stay/Exit(other collider), and both objects of each
		/// contact OnCollisionEnter/Stay. A body never touches its own colliders or its children's.
		/// </summary>
		internal static void Step(float dt)
		{
			var boxes = new Dictionary<Collider, Bounds>();
			var bodyOf = new Dictionary<Collider, Rigidbody>();
			foreach (GameObject go in Engine.objects) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					Collider col = c as Collider;
					if (col == null || !col.enabled) continue;
					boxes[col] = col.bounds;
					Transform t = col.transform;
					while (t != null && t.go.GetComponent<Rigidbody>() == null) t = t.mParent;
					bodyOf[col] = t != null ? t.go.GetComponent<Rigidbody>() : null;
				}
			}
			List<Collider> solid = new List<Collider>();
			foreach (var c in bodyOf)
				if (!c.Key.isTrigger) solid.Add(c.Key);
			var contacts = new Dictionary<(GameObject, GameObject), Collision>();
			foreach (GameObject go in Engine.objects.ToArray()) {
				Rigidbody body = go.activeInHierarchy ? go.GetComponent<Rigidbody>() : null;
				if (body == null) continue;
				Vector3 v = body.velocity;
				if (body.useGravity) v += gravity * dt;
				v = (v + body.force * dt) * Math.Max(0f, 1f - body.drag * dt);
				body.force = Vector3.zero;
				if ((body.constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
				for (int axis = 0; axis < 3; axis++) {
					float d = At(v, axis) * dt;
					if (d == 0f) continue;
					Move(body, With(Vector3.zero, axis, d), boxes, bodyOf);
					float back = 0f;
					var blockers = new List<(Collider, Collider)>();
					foreach (Collider own in solid) {
						if (bodyOf[own] != body) continue;
						Bounds a = boxes[own];
						foreach (Collider other in solid) {
							if (bodyOf[other] != null) continue;
							Bounds b = boxes[other];
							float before = At(a.center, axis) - d;
							if (!Overlap(a, b) || (d > 0 ? before > At(b.min, axis) : before < At(b.max, axis))) continue;
							float push = d > 0 ? At(b.min, axis) - At(a.max, axis) : At(b.max, axis) - At(a.min, axis);
							if (Math.Abs(push) > Math.Abs(back)) back = push;
							blockers.Add((own, other));
						}
					}
					if (blockers.Count == 0) continue;
					Move(body, With(Vector3.zero, axis, back), boxes, bodyOf);
					Vector3 normal = With(Vector3.zero, axis, d > 0 ? -1f : 1f);
					foreach (var (own, other) in blockers) {
						Bounds a = boxes[own], b = boxes[other];
						int side = axis == 0 ? 1 : 0;
						Vector3 p = With(a.center, axis, d > 0 ? At(b.min, axis) : At(b.max, axis));
						Touch(contacts, go, other.gameObject, With(p, side, Math.Max(At(a.min, side), At(b.min, side))), With(p, side, Math.Min(At(a.max, side), At(b.max, side))), normal, -v);
					}
					v = With(v, axis, 0f);
				}
				body.velocity = v;
			}
			var now = new HashSet<(Collider, Collider)>();
			foreach (var trigger in bodyOf)
				if (trigger.Key.isTrigger && trigger.Value != null)
					foreach (var other in bodyOf)
						if (other.Value != trigger.Value && Overlap(boxes[trigger.Key], boxes[other.Key])) now.Add((trigger.Key, other.Key));
			foreach (var pair in now) Send(pair.Item1.gameObject, triggered.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter", pair.Item2);
			foreach (var pair in triggered)
				if (!now.Contains(pair) && pair.Item1 != null) Send(pair.Item1.gameObject, "OnTriggerExit", pair.Item2);
			triggered = now;
			foreach (var pair in contacts) Send(pair.Key.Item1, touching.Contains(pair.Key) ? "OnCollisionStay" : "OnCollisionEnter", pair.Value);
			touching = new HashSet<(GameObject, GameObject)>(contacts.Keys);
		}

		/// <summary>Moves a body and the cached bounds of its colliders.</summary>
		static void Move(Rigidbody body, Vector3 delta, Dictionary<Collider, Bounds> boxes, Dictionary<Collider, Rigidbody> bodyOf)
		{
			body.transform.position += delta;
			foreach (var c in bodyOf)
				if (c.Value == body) {
					Bounds b = boxes[c.Key];
					b.center += delta;
					boxes[c.Key] = b;
				}
		}

		/// <summary>Records a contact between a and b, seen from both sides.</summary>
		static void Touch(Dictionary<(GameObject, GameObject), Collision> contacts, GameObject a, GameObject b, Vector3 p1, Vector3 p2, Vector3 normal, Vector3 relative)
		{
			for (int side = 0; side < 2; side++) {
				var key = side == 0 ? (a, b) : (b, a);
				Collision c;
				if (!contacts.TryGetValue(key, out c)) contacts[key] = c = new Collision();
				Vector3 n = side == 0 ? normal : -normal;
				c.points.Add(new ContactPoint(p1, n));
				c.points.Add(new ContactPoint(p2, n));
				c.impactForceSum = side == 0 ? relative : -relative;
			}
		}

		static void Send(GameObject go, string message, object value)
		{
			Engine.SendMessage(go, message, value, true, SendMessageOptions.DontRequireReceiver);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			for (int axis = 0; axis < 3; axis++)
				if (At(a.min, axis) >= At(b.max, axis) - Skin || At(a.max, axis) <= At(b.min, axis) + Skin) return false;
			return true;
		}

		static float At(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

		static Vector3 With(Vector3 v, int axis, float value)
		{
			if (axis == 0) v.x = value;
			else if (axis == 1) v.y = value;
			else v.z = value;
			return v;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, -5); }

		/// <summary>The nearest enabled box collider of an active scene object on a layer of the mask; a ray starting inside a box does not hit it.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			Vector3 o = ray.origin, d = ray.direction.normalized;
			float best = distance;
			BoxCollider hit = null;
			foreach (GameObject go in Engine.objects) {
				if ((layerMask & 1 << go.layer) == 0 || !go.activeInHierarchy) continue;
				foreach (Component c in go.components) {
					BoxCollider box = c as BoxCollider;
					if (box == null || !box.enabled) continue;
					float t;
					if (Slab(o, d, box.bounds, out t) && t <= best) {
						best = t;
						hit = box;
					}
				}
			}
			if (hit == null) return false;
			hitInfo.collider = hit;
			hitInfo.distance = best;
			hitInfo.point = o + d * best;
			return true;
		}

		static bool Slab(Vector3 o, Vector3 d, Bounds b, out float enter)
		{
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int axis = 0; axis < 3; axis++) {
				float oa = At(o, axis), da = At(d, axis), lo = At(min, axis), hi = At(max, axis);
				if (Math.Abs(da) < 1e-9f) {
					if (oa < lo || oa > hi) { enter = 0; return false; }
					continue;
				}
				float t1 = (lo - oa) / da, t2 = (hi - oa) / da;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			enter = near;
			return near <= far && near >= 0f;
		}
	}
}
