// Stand-in of the game engine (UnityEngine): rays against vertical capsule colliders and trigger
// contacts, only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}

	/// <summary>A vertical capsule around position + center.</summary>
	public class CapsuleCollider : Collider {
		public Vector3 center;
		public float height = 2;
		public float radius = 0.5f;

		internal Vector3 middle { get { return transform.position + center; } }

		/// <summary>Distance along the ray to where it enters the capsule.</summary>
		internal bool Cast(Ray ray, out float distance) {
			float half = Math.Max(0, height / 2 - radius);
			Vector3 o = ray.origin - middle, d = ray.direction;
			distance = float.MaxValue;
			// the side, solved in the horizontal plane, within the straight part
			float side = Entry(d.x * d.x + d.z * d.z, o.x * d.x + o.z * d.z, o.x * o.x + o.z * o.z - radius * radius);
			if (Math.Abs(o.y + side * d.y) <= half)
				distance = side;
			// the two round ends
			foreach (float end in new[] { half, -half }) {
				Vector3 e = o - new Vector3(0, end, 0);
				distance = Math.Min(distance, Entry(1, Vector3.Dot(e, d), e.sqrMagnitude - radius * radius));
			}
			return distance < float.MaxValue;
		}

		/// <summary>The first root of a*t*t + 2*b*t + c = 0 that is not behind the start, or MaxValue.</summary>
		static float Entry(float a, float b, float c) {
			float discriminant = b * b - a * c;
			if (a < 1e-9f || discriminant < 0)
				return float.MaxValue;
			float t = (-b - (float)Math.Sqrt(discriminant)) / a;
			return t >= 0 ? t : float.MaxValue;
		}
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance) {
			return origin + direction * distance;
		}
	}

	public struct Plane {
		Vector3 normal;
		float distance;

		public Plane(Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		public bool Raycast(Ray ray, out float enter) {
			float along = Vector3.Dot(ray.direction, normal);
			if (Math.Abs(along) < 1e-6f) {
				enter = 0;
				return false;
			}
			enter = (-Vector3.Dot(ray.origin, normal) - distance) / along;
			return enter > 0;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public static class Physics {
		internal static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

		static IEnumerable<CapsuleCollider> Live() {
			return Engine.components.OfType<CapsuleCollider>().Where(c => c.enabled && c.gameObject.activeInHierarchy);
		}

		/// <summary>The nearest enabled, non-trigger collider of an active object that the ray passes through.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (CapsuleCollider c in Live())
				if (!c.isTrigger && c.Cast(ray, out float distance) && distance < hitInfo.distance)
					hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(distance), distance = distance };
			return hitInfo.collider != null;
		}

		/// <summary>Calls OnTriggerEnter on both sides when two colliders, one a trigger, start to overlap.</summary>
		internal static void CheckTriggers() {
			CapsuleCollider[] live = Live().ToArray();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < live.Length; i++) {
				for (int j = i + 1; j < live.Length; j++) {
					CapsuleCollider a = live[i], b = live[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					float reach = a.radius + b.radius;
					if ((a.middle - b.middle).sqrMagnitude < reach * reach && touching.Add((a, b)) && !overlaps.Contains((a, b))) {
						Touch(a, b);
						Touch(b, a);
					}
				}
			}
			overlaps = touching;
		}

		static void Touch(Collider self, Collider other) {
			foreach (MonoBehaviour behaviour in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
				behaviour.Send("OnTriggerEnter", other);
		}
	}
}
