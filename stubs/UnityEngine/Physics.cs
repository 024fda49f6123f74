// Stand-in for UnityEngine.Physics, Collider, BoxCollider, PhysicMaterial, Rigidbody, Collision and ContactPoint (Unity 4): no simulation; raycasts against box colliders.
using System;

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

	/// <summary>Keeps the values set on it; nothing moves by it and AddForce does nothing.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public bool useGravity { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;

		public void AddForce(float x, float y, float z) { }
	}

	[Flags]
	public enum RigidbodyConstraints
	{
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
	}

	/// <summary>Type only: nothing sends collision messages.</summary>
	public class Collision
	{
		public ContactPoint[] contacts { get; } = new ContactPoint[0];
		public Vector3 impactForceSum { get; }
	}

	public struct ContactPoint
	{
		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get { return new Vector3(0f, -9.81f, 0f); } }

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
				float oa = axis == 0 ? o.x : axis == 1 ? o.y : o.z;
				float da = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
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
