// Stand-in for the engine: the host's frame loop, messages by name, prefabs, Destroy and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> destroys = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static bool loading;
		internal static float time;
		internal static string active, pending;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// A prefab lives outside the scene and gets no messages.
		public static GameObject Prefab(string name) => new GameObject(name, false);

		internal static void Send(Component c, string method, object arg = null) {
			var key = (c.GetType(), method);
			if (!methods.TryGetValue(key, out var m)) {
				methods[key] = m = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			}
			m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
		}

		internal static List<T> Live<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();

		static GameObject Copy(GameObject original, Transform parent) {
			var g = new GameObject(original.name) { layer = original.layer, activeSelf = original.activeSelf };
			g.transform.parent = parent;
			g.transform.localPosition = original.transform.localPosition;
			g.transform.localRotation = original.transform.localRotation;
			g.transform.localScale = original.transform.localScale;
			foreach (var c in original.components) {
				var k = c.Copy();
				k.gameObject = g;
				g.components.Add(k);
			}
			foreach (var t in original.transform.children) {
				Copy(t.gameObject, g.transform);
			}
			return g;
		}

		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
			var g = Copy(original, null);
			g.transform.position = position;
			g.transform.rotation = rotation;
			Awake(g.Tree());
			return g;
		}

		/// <summary>
		/// Sends Awake to every component, active or not, unlike Unity, which holds Awake back from
		/// objects that are inactive.
		/// </summary>
		static void Awake(IEnumerable<GameObject> objects) {
			foreach (var c in objects.SelectMany(g => g.components).ToList()) {
				Send(c, "Awake");
			}
		}

		static void Each(string method, Func<Behaviour, bool> when) {
			foreach (var g in scene.ToList()) {
				foreach (var b in g.components.OfType<Behaviour>().ToList()) {
					if (b.enabled && !b.dead && g.activeInHierarchy && when(b)) {
						Send(b, method);
					}
				}
			}
		}

		/// <summary>
		/// Marks the object dead without any OnDestroy message, unlike Unity, which sends OnDestroy
		/// to the scripts of a destroyed object.
		/// </summary>
		static void Kill(GameObject g) {
			g.dead = true;
			g.components.ForEach(c => c.dead = true);
			scene.Remove(g);
		}

		public static void Load(string name) {
			scene.ToList().ForEach(Kill);
			invokes.Clear();
			destroys.Clear();
			active = name;
			pending = null;
			loading = true;
			scenes[name]();
			loading = false;
			Awake(scene.ToList());
		}

		public static void Frame() {
			time += Time.deltaTime;
			Each("Start", b => !b.started && (b.started = true));
			Each("Update", b => b.started);
			// Bodies move once per frame after every Update, unlike Unity, which steps physics on
			// a fixed clock ahead of Update.
			Live<Rigidbody>().ForEach(r => r.Step());
			Each("LateUpdate", b => b.started);
			foreach (var i in invokes.Where(i => i.at <= time).ToList()) {
				invokes.Remove(i);
				if (i.target) {
					Send(i.target, i.method);
				}
			}
			foreach (var g in destroys.ToList()) {
				g.transform.parent?.children.Remove(g.transform);
				g.Tree().ToList().ForEach(Kill);
			}
			destroys.Clear();
			if (pending != null) {
				Load(pending);
			}
			Input.last = new HashSet<string>(Input.keys);
		}
	}
}

namespace UnityEngine.SceneManagement {
	public enum LoadSceneMode { Single }

	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		public static void LoadScene(string sceneName, LoadSceneMode mode) => Engine.pending = sceneName;
		public static Scene GetActiveScene() => new Scene { name = Engine.active };
	}
}
