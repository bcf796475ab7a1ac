// Stand-in for Unity's engine (UnityEngine), not the engine itself: box colliders, ray and sphere queries and
// rigidbody forces. Nothing moves or collides by itself: the host delivers OnCollisionEnter and reads velocity.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {

	// An axis-aligned box: the object's position and scale.
	public class Collider : Component {
		internal Vector3 min { get { return transform.position - transform.localScale / 2; } }
		internal Vector3 max { get { return transform.position + transform.localScale / 2; } }
	}

	public struct RaycastHit {
		public Collider collider;
	}

	public static class Physics {
		static IEnumerable<Collider> Colliders () {
			return Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c);
		}

		// The nearest collider that the ray meets.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo) {
			hitInfo = default;
			float nearest = float.MaxValue;
			foreach (var c in Colliders()) {
				float near = 0, far = float.MaxValue;
				for (int i = 0; i < 3; i++) {
					if (direction[i] == 0) {
						if (origin[i] < c.min[i] || origin[i] > c.max[i]) far = -1;
						continue;
					}
					float a = (c.min[i] - origin[i]) / direction[i], b = (c.max[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				if (near <= far && near < nearest) {
					nearest = near;
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere (Vector3 position, float radius) {
			return Colliders().Where(c => N.Vector3.Distance(N.Vector3.Clamp(position, c.min, c.max), position) <= radius).ToArray();
		}
	}

	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public float mass = 1;
		public bool isKinematic;
		public Vector3 velocity;

		public void Sleep () { velocity = Vector3.zero; }
		public void AddForce (Vector3 force, ForceMode mode) { velocity += force / mass; }

		// Away from the point, weaker with distance, nothing beyond the radius; the point counts as lower by the modifier.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			float distance = (transform.position - explosionPosition).magnitude;
			if (distance <= explosionRadius)
				velocity += (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized * (explosionForce * (1 - distance / explosionRadius) / mass);
		}
	}

	public class Collision {
		public Vector3 impactForceSum;
		public Collider collider;
	}
}
