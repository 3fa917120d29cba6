// Stand-in for the engine: input that the host sets each frame, cursor, quit, lighting and renderers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum KeyCode { Escape, Space, Return, Q, A, D, W, S, LeftArrow, RightArrow, UpArrow, DownArrow, LeftControl }

	public static class Input {
		// Held keys by the engine's names ("space", "mouse 0", "joystick button 0"), as the host sets them.
		public static HashSet<string> keys = new HashSet<string>(), last = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static string[] joysticks = new string[0];

		static string Name(KeyCode key) => key switch {
			KeyCode.LeftArrow => "left", KeyCode.RightArrow => "right", KeyCode.UpArrow => "up", KeyCode.DownArrow => "down",
			KeyCode.LeftControl => "left ctrl", _ => key.ToString().ToLower()
		};
		public static bool GetKey(string name) => keys.Contains(name);
		public static bool GetKey(KeyCode key) => GetKey(Name(key));
		public static bool GetKeyDown(string name) => keys.Contains(name) && !last.Contains(name);
		public static bool GetKeyDown(KeyCode key) => GetKeyDown(Name(key));
		public static bool GetMouseButton(int button) => GetKey("mouse " + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown("mouse " + button);
		/// <summary>
		/// Only "Jump" is known, on space; any other name reads false here, unlike Unity, which
		/// throws for an undefined button.
		/// </summary>
		public static bool GetButton(string name) => name == "Jump" && GetKey("space");
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
		public static string[] GetJoystickNames() => joysticks;
	}

	public enum CursorLockMode { None, Locked }

	public static class Cursor {
		public static bool visible = true;
		public static CursorLockMode lockState;
	}

	public static class Application {
		public static bool hasQuit;
		public static void Quit() => hasQuit = true;
	}

	public static class RenderSettings {
		public static float ambientIntensity = 1f;
	}

	public class Camera : Component {
		/// <summary>
		/// The first live camera, with no check of the MainCamera tag that Unity's main uses.
		/// </summary>
		public static Camera main => Engine.Live<Camera>().FirstOrDefault();
	}

	public class MeshRenderer : Component {
		public bool enabled = true;
	}

	public class LineRenderer : Component {
		public Vector3 start, end;
		public void SetPosition(int index, Vector3 position) {
			if (index == 0) {
				start = position;
			} else {
				end = position;
			}
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}
}
