// Stand-in for Unity's engine (UnityEngine), not the engine itself: vectors, rotations, transforms with parents,
// the camera's projection and the screen (System.Numerics does the arithmetic); box colliders, ray and sphere
// queries and rigidbody forces. Nothing moves or collides by itself: the host delivers OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);
		public float magnitude => ((N.Vector3)this).Length();
		public Vector3 normalized => magnitude < 1e-5f ? zero : this / magnitude;
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;

		public static implicit operator N.Vector3 (Vector3 v) => new N.Vector3(v.x, v.y, v.z);
		public static implicit operator Vector3 (N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => a * (1 / d);
		public static bool operator == (Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
		public static bool operator != (Vector3 a, Vector3 b) => !(a == b);
		public override bool Equals (object o) => o is Vector3 v && this == v;
		public override int GetHashCode () => 0;
		public override string ToString () { return $"({x:F2}, {y:F2}, {z:F2})"; }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2 (float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3 (Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Quaternion {
		N.Quaternion q;
		Quaternion (N.Quaternion q) { this.q = q; }

		public static Quaternion identity => new Quaternion(N.Quaternion.Identity);
		public static Quaternion AngleAxis (float angle, Vector3 axis) => new Quaternion(N.Quaternion.CreateFromAxisAngle(axis.normalized, angle * Mathf.Deg2Rad));
		public static Quaternion Euler (Vector3 e) => new Quaternion(N.Quaternion.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad));
		public static Quaternion Inverse (Quaternion r) => new Quaternion(N.Quaternion.Inverse(r.q));

		public static Quaternion LookRotation (Vector3 forward, Vector3 up = default) {
			var z = N.Vector3.Normalize(forward);
			var x = N.Vector3.Normalize(N.Vector3.Cross(up == Vector3.zero ? Vector3.up : up, z));
			var y = N.Vector3.Cross(z, x);
			return new Quaternion(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}

		// Degrees about x, y and z, each from 0 to 360, applied z first, then x, then y.
		public Vector3 eulerAngles {
			get {
				Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
				return new Vector3(Degrees(Math.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(Math.Atan2(f.x, f.z)), Degrees(Math.Atan2(r.y, u.y)));
			}
		}

		static float Degrees (double radians) => (float)((radians / Mathf.Deg2Rad + 360) % 360);

		public static Quaternion operator * (Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
		public static Vector3 operator * (Quaternion r, Vector3 v) => N.Vector3.Transform(v, r.q);
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect (float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin => x;
		public float yMin => y;
		public float xMax => x + width;
		public float yMax => y + height;
	}

	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Matrix4x4 { }

	public static class Mathf {
		public const float Deg2Rad = (float)Math.PI / 180;
		public static float Sqrt (float f) => (float)Math.Sqrt(f);
		public static float Pow (float f, float p) => (float)Math.Pow(f, p);
		public static int Min (int a, int b) => Math.Min(a, b);
		public static int FloorToInt (float f) => (int)Math.Floor(f);
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static int Range (int min, int max) => random.Next(min, max);
	}

	public class Transform : Component {
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		// A new parent keeps the world position and rotation; a child follows its parent after that.
		public Transform parent {
			get { return parentTransform; }
			set { Vector3 p = position; Quaternion r = rotation; parentTransform = value; position = p; rotation = r; }
		}
		public Vector3 position {
			// Ignores the parent's scale. Unity scales localPosition by the parent's scale before
			// rotating it, so a scaled parent places its children elsewhere there.
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public void Rotate (Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		public void LookAt (Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		public float[] layerCullDistances;

		public static Camera main {
			// Does not check that the Camera component is enabled, whereas Unity's Camera.main
			// gives only an enabled camera.
			get { return Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}

		// Screen x and y in pixels from the bottom left; z is the distance ahead of the camera.
		public Vector3 ScreenToWorldPoint (Vector3 p) {
			float half = orthographic ? orthographicSize : p.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			var local = new Vector3((2 * p.x - Screen.width) * half / Screen.height, (2 * p.y - Screen.height) * half / Screen.height, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	public static class Screen {
		public static int width = 1000;
		public static int height = 800;
		public static float dpi;
	}

	// An axis-aligned box: the object's position and scale.
	public class Collider : Component {
		internal Vector3 min => transform.position - transform.localScale / 2;
		internal Vector3 max => transform.position + transform.localScale / 2;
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
				// Because near starts at 0, a ray whose origin is inside a box hits that box at
				// distance 0; Unity's Raycast does not detect a collider that the ray starts
				// inside.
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

		public void Sleep () => velocity = Vector3.zero;
		public void AddForce (Vector3 force, ForceMode mode) => velocity += force / mass;

		// Away from the point, weaker with distance, nothing beyond the radius; the point counts as lower by the modifier.
		public void AddExplosionForce (float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			float distance = (transform.position - explosionPosition).magnitude;
			// The whole push lands in velocity at once, as Unity does only with ForceMode.Impulse.
			// Unity's default mode, Force, spreads it over one physics step, so velocity changes
			// far less there.
			if (distance <= explosionRadius)
				velocity += (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized * (explosionForce * (1 - distance / explosionRadius) / mass);
		}
	}

	public class Collision {
		public Vector3 impactForceSum;
		public Collider collider;
	}
}
