// Stand-in for the engine: axis-aligned boxes, raycasts, a moving body and a character controller.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct LayerMask {
		int value;
		public static implicit operator int(LayerMask mask) => mask.value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		// "Ghost" and "Hero" are the project's own layers.
		public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : Array.IndexOf(new[] { "Ghost", "Hero" }, layerName) is var i && i >= 0 ? 8 + i : -1;
	}

	public struct RaycastHit {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
	}

	public class ControllerColliderHit {
		public Collider collider;
	}

	/// <summary>
	/// Every collider is an axis-aligned box of size times the object's scale, and rotation is
	/// ignored, unlike Unity's colliders.
	/// </summary>
	public class Collider : Component {
		public Vector3 size = Vector3.one;
		Vector3 half => Vector3.Scale(size, transform.lossyScale) * 0.5f;
		internal Vector3 min => transform.position - half;
		internal Vector3 max => transform.position + half;

		// Whether the boxes overlap, this one shifted, on every axis but skip.
		internal bool Overlaps(Collider other, Vector3 shift, int skip = -1) {
			Vector3 lo = min + shift, hi = max + shift, olo = other.min, ohi = other.max;
			for (var i = 0; i < 3; i++) {
				if (i != skip && (hi[i] <= olo[i] + 1e-4f || lo[i] >= ohi[i] - 1e-4f)) {
					return false;
				}
			}
			return true;
		}
	}

	public static class Physics {
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask = -1) {
			hitInfo = default;
			var best = float.PositiveInfinity;
			foreach (var c in Engine.Live<Collider>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0)) {
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				Vector3 lo = c.min, hi = c.max;
				for (var i = 0; i < 3; i++) {
					if (direction[i] == 0) {
						far = origin[i] < lo[i] || origin[i] > hi[i] ? -1 : far;
						continue;
					}
					float a = (lo[i] - origin[i]) / direction[i], b = (hi[i] - origin[i]) / direction[i];
					near = Math.Max(near, Math.Min(a, b));
					far = Math.Min(far, Math.Max(a, b));
				}
				// A ray that starts inside a box does not hit it.
				if (near >= 0 && near <= far && near <= maxDistance && near < best) {
					best = near;
					hitInfo.point = origin + direction * near;
				}
			}
			return best <= maxDistance;
		}
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		List<Collider> touching = new List<Collider>();

		/// <summary>
		/// Moves by velocity alone, with no gravity and no push out of other colliders, unlike
		/// Unity's Rigidbody, which by default falls under gravity.
		/// </summary>
		internal void Step() {
			transform.position += velocity * Time.deltaTime;
			var own = GetComponent<Collider>();
			var now = own == null ? new List<Collider>() : Engine.Live<Collider>().Where(c => c != own && own.Overlaps(c, Vector3.zero)).ToList();
			foreach (var c in now.Except(touching)) {
				gameObject.SendMessage("OnCollisionEnter", new Collision { collider = c });
			}
			touching = now;
		}
	}

	public class CharacterController : Collider {
		public bool isGrounded;

		// Moves one axis at a time and stops short of any box in the way.
		public void Move(Vector3 motion) {
			var others = Engine.Live<Collider>().Where(c => c != this).ToList();
			var hits = new List<Collider>();
			isGrounded = false;
			for (var i = 0; i < 3; i++) {
				var step = motion[i];
				foreach (var c in others.Where(c => Overlaps(c, Vector3.zero, i))) {
					var gap = step > 0 ? c.min[i] - max[i] : min[i] - c.max[i];
					if (gap > -1e-3f && gap < Math.Abs(step)) {
						step = Math.Sign(step) * Math.Max(gap, 0);
						hits.Add(c);
						isGrounded |= i == 1 && motion.y < 0;
					}
				}
				transform.position += new Vector3(i == 0 ? step : 0, i == 1 ? step : 0, i == 2 ? step : 0);
			}
			foreach (var c in hits.Distinct()) {
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = c });
			}
		}
	}
}
