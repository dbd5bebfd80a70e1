// Stand-in for the game engine (Unity 4 era): bodies and colliders with no simulation. Bodies keep
// what the scripts set and forces change their velocity, but nothing moves them; contacts come from the
// host. OverlapSphere and Raycast compute their answers from the colliders' bounds and layers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public float drag { get; set; }
		public float angularDrag { get; set; }
		public float mass { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		public Rigidbody()
		{
			mass = 1;
			angularDrag = 0.05f;
			useGravity = true;
		}

		/// <summary>An impulse adds force/mass at once; a force adds force/mass over one fixed step.</summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Host.FixedStep);
		}

		/// <summary>Pushes away from the position, falling off linearly to nothing at the radius.</summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 away = transform.position - explosionPosition;
			float distance = away.magnitude;
			if (distance > explosionRadius)
				return;
			Vector3 direction = distance > 0 ? away / distance : Vector3.up;
			AddForce(direction * explosionForce * (1 - distance / explosionRadius));
		}
	}

	public class Collider : Component
	{
		bool isEnabled = true;
		public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
		public bool isTrigger { get; set; }

		internal virtual Vector3 Size { get { return Vector3.one; } }
		internal virtual Vector3 Offset { get { return Vector3.zero; } }

		/// <summary>An axis-aligned box from the transform's position and scale.</summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(s, Offset), Vector3.Scale(abs, Size));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; }
		public BoxCollider() { size = Vector3.one; }
		internal override Vector3 Size { get { return size; } }
	}

	public class CapsuleCollider : Collider
	{
		public float radius { get; set; }
		public float height { get; set; }
		public Vector3 center { get; set; }

		public CapsuleCollider()
		{
			radius = 0.5f;
			height = 2;
		}

		internal override Vector3 Size { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }
		internal override Vector3 Offset { get { return center; } }
	}

	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Host.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Collider c in go.GetComponents<Collider>())
						if (c.enabled)
							yield return c;
		}

		/// <summary>Every enabled collider whose bounds come within the radius of the center.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders()) {
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				Vector3 closest = new Vector3(Math.Max(min.x, Math.Min(position.x, max.x)),
				                              Math.Max(min.y, Math.Min(position.y, max.y)),
				                              Math.Max(min.z, Math.Min(position.z, max.z)));
				if ((closest - position).magnitude <= radius)
					found.Add(c);
			}
			return found.ToArray();
		}

		/// <summary>The nearest collider on the masked layers that the ray meets within the distance.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in Colliders()) {
				if ((layerMask & (1 << c.gameObject.layer)) == 0)
					continue;
				float t;
				if (Slab(c.bounds, origin, direction, out t) && t <= distance && t < best) {
					best = t;
					hitInfo = new RaycastHit { transform = c.transform, distance = t };
				}
			}
			return best != float.MaxValue;
		}

		static bool Slab(Bounds b, Vector3 o, Vector3 d, out float hit)
		{
			float near = 0, far = float.MaxValue;
			float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(dir[i]) < 1e-8f) {
					if (origin[i] < min[i] || origin[i] > max[i]) {
						hit = 0;
						return false;
					}
					continue;
				}
				float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			hit = near;
			return near <= far;
		}
	}
}
