// The start: builds the scene as the scene file would hold it, runs frames from a typed input
// script and prints one line of what a player sees after each step.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Example {
	public const string SceneName = "Main";

	/// <summary>
	/// Sets the parent before the position because the parent setter keeps the world position, so
	/// x, y and z are world coordinates even for a child: the camera asked for (0, 1.6, -6) under
	/// the hero at (0, 1, -6) gets local (0, 0.6, 0).
	/// </summary>
	static GameObject Make(string name, Transform parent, float x, float y, float z, bool prefab = false) {
		var g = prefab ? Engine.Prefab(name) : new GameObject(name);
		g.transform.parent = parent;
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Runs as the registered scene builder inside Engine.Load while loading is set, so
	/// AddComponent here sends no Awake; every scene object is awoken together once this returns,
	/// after all the fields below are wired.
	/// </summary>
	public static void Build() {
		var floor = Make("Floor", null, 0, -0.5f, 0);
		floor.transform.localScale = new Vector3(20, 1, 20);
		floor.AddComponent<Collider>();
		floor.AddComponent<MeshRenderer>();
		floor.AddComponent<DeadlyFloor>();

		// Templates for Instantiate, made outside the scene so they never run; the column prefab
		// keeps a reference to the waypoint prefab.
		var waypoint = Make("Waypoint", null, 0, 0, 0, true);
		var column = Make("WaypointColumn", null, 0, 0, 0, true);
		column.AddComponent<LineRenderer>();
		column.AddComponent<WaypointColumn>().waypointPrefab = waypoint;
		var ghost = Make("Ghost", null, 0, 0, 0, true);
		ghost.layer = LayerMask.NameToLayer("Ghost");
		ghost.AddComponent<Collider>();
		ghost.AddComponent<Ghost>();
		var ball = Make("Ball", null, 0, 0, 0, true);
		ball.transform.localScale = Vector3.one * 0.2f;
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		ball.AddComponent<Bullet>();

		// The floor box spans y from -1 to 0, so a controller 2 high centred at y 1 rests exactly
		// on its top.
		var hero = Make("Hero", null, 0, 1, -6);
		hero.layer = LayerMask.NameToLayer("Hero");
		hero.AddComponent<CharacterController>().size = new Vector3(1, 2, 1);
		var heroController = hero.AddComponent<HeroController>();
		var cam = Make("Camera", hero.transform, 0, 1.6f, -6);
		cam.AddComponent<Camera>();
		// Asked for at world (0.3, 1.3, -5.2), the gun sits at (0.3, -0.3, 0.8) in the camera's
		// space, so it turns and pitches with the camera.
		var gun = Make("Gun", cam.transform, 0.3f, 1.3f, -5.2f).AddComponent<Gun>();
		gun.reticleTransform = Make("Reticle", null, 0, 0, 0).AddComponent<Reticle>().transform;
		heroController.gunTransform = gun.transform;
		heroController.bulletPrefab = ball;

		var hud = Make("HUD", null, 0, 0, 0).AddComponent<HUD>();
		GameObject Part(string name) => Make(name, hud.transform, 0, 0, 0);
		hud.titleObject = Part("Title");
		hud.scoreContainer = Part("Score");
		hud.ghostScoreText = hud.scoreContainer.AddComponent<TextMesh>();
		hud.deadlyFloor = Part("DeadlyFloorMessage");
		hud.moreBalls = Part("MoreBalls");
		hud.deadContainer = Part("Dead");
		hud.deadScoreText = hud.deadContainer.AddComponent<TextMesh>();
		hud.deadScoreText.text = "0";
		hud.ballObjects = Enumerable.Range(0, 5).Select(i => Part("BallIcon")).ToArray();
		Array.ForEach(hud.ballObjects, b => b.SetActive(false));

		var ghosts = Make("GhostManager", null, 0, 0, 0).AddComponent<GhostManager>();
		ghosts.ghostPrefab = ghost;
		ghosts.countdownToNextStage = 10f;
		Make("WaypointManager", null, 0, 0, 0).AddComponent<WaypointManager>();
		var generator = Make("WaypointGenerator", null, 0, 4, 0);
		generator.transform.localScale = new Vector3(8, 8, 1);
		generator.AddComponent<WaypointGenerator>().waypointColumnPrefab = column;
		var boxes = Make("BallsBoxManager", null, 0, 0, 0);
		boxes.AddComponent<BallsBoxManager>();
		// Boxes to the left of, to the right of and behind the hero's start at (0, 1, -6), which
		// the tests' FetchBox uses to pick a walking direction.
		foreach (var (x, z) in new[] { (-6, -6), (6, -6), (0, -9) }) {
			var box = Make("BallsBox", boxes.transform, x, 0.5f, z);
			box.AddComponent<Collider>();
			box.AddComponent<BallsBox>();
		}
	}

	/// <summary>
	/// Resets static state before each load: the seed makes runs repeat, an empty Input.last makes
	/// keys held on the first frame count as newly pressed, and Hold() with no words releases
	/// everything.
	/// </summary>
	public static void Start(int seed = 1) {
		UnityEngine.Random.InitState(seed);
		Application.hasQuit = false;
		Input.last.Clear();
		Hold();
		Engine.scenes[SceneName] = Build;
		Engine.Load(SceneName);
	}

	// Holds keys by the engine's names, axis=value and "joystick"; an underscore stands for a space.
	public static void Hold(params string[] words) {
		// Replaces the whole input state rather than adding to it, so a step holds only its own
		// words: "Mouse_X=4.5" sets axis "Mouse X" to 4.5 and "left_ctrl" holds "left ctrl".
		Input.keys = new HashSet<string>();
		Input.axes.Clear();
		Input.joysticks = new string[0];
		foreach (var word in words.Select(w => w.Replace('_', ' '))) {
			var eq = word.IndexOf('=');
			if (word == "joystick") {
				Input.joysticks = new[] { "Joystick" };
			} else if (eq > 0) {
				Input.axes[word[..eq]] = float.Parse(word[(eq + 1)..]);
			} else {
				Input.keys.Add(word);
			}
		}
	}

	// One step: a number of frames, then what is held during them. False once the game has quit.
	public static bool Step(string line) {
		// For example "50 w" holds w for 50 frames, one second at 0.02 s a frame; a blank line
		// runs no frames but still releases every key.
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Hold(words.Skip(1).ToArray());
		for (var i = words.Length > 0 ? int.Parse(words[0]) : 0; i > 0 && !Application.hasQuit; i--) {
			Engine.Frame();
		}
		return !Application.hasQuit;
	}

	/// <summary>
	/// Shows an angle of 0 to 360 as -180 to 180, so a pitch of 290 prints as -70.
	/// </summary>
	static float Signed(float angle) => angle > 180 ? angle - 360 : angle;

	public static string Screen() {
		var hud = HUD.Instance;
		var shown = new[] { hud.titleObject, hud.scoreContainer, hud.deadlyFloor, hud.moreBalls, hud.deadContainer };
		// Prefabs never enter Engine.scene, so the ghost template is not listed; only live ghosts
		// are.
		var ghosts = Engine.scene.Where(g => g.GetComponent<Ghost>()).Select(g => g.transform.position);
		var box = Engine.scene.FirstOrDefault(g => g.GetComponent<BallsBox>() && g.activeSelf);
		var hero = HeroController.Instance.transform;
		return $"shown={string.Join(",", shown.Where(g => g.activeSelf).Select(g => g.name))}"
			+ $" score={hud.ghostScoreText.text}/{hud.deadScoreText.text} balls={hud.ballObjects.Count(b => b.activeSelf)}"
			+ $" ghosts=[{string.Join(" ", ghosts)}] stage={GhostManager.Instance.stage} hero={hero.position}"
			+ $" yaw={hero.rotation.eulerAngles.y:0.0} pitch={Signed(Camera.main.transform.localRotation.eulerAngles.x):0.0}"
			+ $" ambient={RenderSettings.ambientIntensity:0.00} reticle={Engine.scene.First(g => g.GetComponent<Reticle>()).transform.position}"
			+ $" deadly={DeadlyFloor.Instance.killPlayer}" + (box ? $" box={box.transform.position}" : "");
	}

	static void Main() {
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) {
			var running = Step(line);
			Console.WriteLine(Screen());
			if (!running) {
				Console.WriteLine("quit");
				break;
			}
		}
	}
}
