// Stand-in for the engine: objects, components and transforms, as the scripts use them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		internal bool dead;
		static bool Alive(Object o) => (object)o != null && !o.dead;
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		public static GameObject Instantiate(GameObject original) => Instantiate(original, original.transform.position, original.transform.rotation);
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);
		public static void Destroy(GameObject obj) => Engine.destroys.Add(obj);
	}

	public enum SendMessageOptions { DontRequireReceiver }

	public class GameObject : Object {
		public string name;
		public int layer;
		public bool activeSelf = true;
		public readonly Transform transform = new Transform();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform.gameObject = this;
			if (inScene) {
				Engine.scene.Add(this);
			}
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			if (Engine.scene.Contains(this) && !Engine.loading) {
				Engine.Send(c, "Awake");
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		/// <summary>
		/// Only sets the flag and sends no OnEnable or OnDisable, unlike Unity.
		/// </summary>
		public void SetActive(bool value) => activeSelf = value;

		internal void SendMessage(string method, object arg) {
			foreach (var c in components.ToList()) {
				Engine.Send(c, method, arg);
			}
		}

		public void BroadcastMessage(string method, object arg, SendMessageOptions options) {
			foreach (var g in Tree().ToList()) {
				g.SendMessage(method, arg);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
		/// <summary>
		/// A shallow copy: references to objects inside the prefab still point at the originals,
		/// whereas Unity's Instantiate points them at the new copies.
		/// </summary>
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke(string method, float time) => Engine.invokes.Add((this, method, Engine.time + time));
	}

	public enum Space { Self }

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent {
			get => up;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		internal Vector3 lossyScale => up == null ? localScale : Vector3.Scale(up.lossyScale, localScale);

		public Vector3 position {
			get => up == null ? localPosition : up.position + up.rotation * Vector3.Scale(up.lossyScale, localPosition);
			set {
				if (up == null) {
					localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(up.rotation) * (value - up.position), s = up.lossyScale;
				localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
			}
		}

		public Quaternion rotation {
			get => up == null ? localRotation : up.rotation * localRotation;
			set => localRotation = up == null ? value : Quaternion.Inverse(up.rotation) * value;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Rotate(Vector3 eulers, Space relativeTo = Space.Self) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void LookAt(Transform target) => LookAt(target.position);

		public void LookAt(Vector3 point) {
			var d = point - position;
			if (d.magnitude > 0) {
				var flat = System.MathF.Sqrt(d.x * d.x + d.z * d.z);
				rotation = Quaternion.Euler(-System.MathF.Atan2(d.y, flat) * 180f / System.MathF.PI, System.MathF.Atan2(d.x, d.z) * 180f / System.MathF.PI, 0);
			}
		}
	}
}
