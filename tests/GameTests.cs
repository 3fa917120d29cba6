/*
 * Plays the example scene through Example.Step as the console host does and checks the result from
 * outside, on the HUD, hero, ghosts, balls, waypoints and input calls. xUnit builds a new instance
 * for each test, so the constructor reloads the scene with seed 1 and every test starts from the
 * same fresh load. Engine and Input are static, so the assembly attribute turns off parallel runs.
 * Frames last 0.02 s, so 50 frames make one second.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scene from a fresh load, driven by frames and input as a player drives it.
public class GameTests {
	public GameTests() => Example.Start();

	static void Run(string line) => Example.Step(line);
	static HUD Hud => HUD.Instance;
	static Transform Hero => HeroController.Instance.transform;
	static List<GameObject> With<T>() => Engine.scene.Where(g => g.GetComponent<T>() != null).ToList();
	static int Icons => Hud.ballObjects.Count(b => b.activeSelf);
	static GameObject Box => With<BallsBox>().SingleOrDefault(b => b.activeSelf);
	static void Play() => Throw();
	/// <summary>
	/// Walks 150 frames toward whichever box is active: left for x &lt; 0, right for x &gt; 0, else
	/// backward; at the 2 units a second the walking test shows, that covers 6 units.
	/// </summary>
	static void FetchBox() => Run(Box.transform.position.x < 0 ? "150 a" : Box.transform.position.x > 0 ? "150 d" : "150 s");
	/// <summary>
	/// The empty second step releases the button; because Input.last copies the held keys after
	/// each frame, a press only counts again after a frame without it.
	/// </summary>
	static void Throw() {
		Run("1 mouse_0");
		Run("1");
	}
	static void Near(float expected, float actual, float within = 0.01f) => Assert.InRange(actual, expected - within, expected + within);
	static void Near(Vector3 expected, Vector3 actual, float within = 0.01f) => Assert.InRange(Vector3.Distance(expected, actual), 0, within);

	[Fact]
	public void TitleWaitsForTheButtonThenPlayBegins() {
		Run("200");
		Assert.True(Hud.titleObject.activeSelf);
		Assert.Empty(With<Ghost>());
		Play();
		Assert.False(Hud.titleObject.activeSelf);
		Assert.True(Hud.scoreContainer.activeSelf);
		Assert.Equal("0", Hud.ghostScoreText.text);
		Assert.Equal(5, Icons);
		Run("110");
		Assert.Single(With<Ghost>());
	}

	[Fact]
	public void MouseTurnsTheHeroAndPitchesTheCameraWithinSeventy() {
		Run("1 Mouse_X=4.5 Mouse_Y=-2");
		Near(45, Hero.rotation.eulerAngles.y);
		Near(10, Camera.main.transform.localRotation.eulerAngles.x);
		Run("30 Mouse_Y=-1");
		Near(70, Camera.main.transform.localRotation.eulerAngles.x);
		Run("30 Mouse_Y=1");
		Near(290, Camera.main.transform.localRotation.eulerAngles.x);
	}

	[Fact]
	public void KeysMoveWhereTheHeroFacesAndSpaceJumps() {
		Run("1 Mouse_X=9");
		Run("50 w");
		Near(new Vector3(2, 1, -6), Hero.position, 0.05f);
		Run("50 joystick Vertical=-1 w");
		Near(new Vector3(0, 1, -6), Hero.position, 0.05f);
		Run("10 space");
		Assert.True(Hero.position.y > 1.5f);
		Run("50");
		Near(1, Hero.position.y);
	}

	[Fact]
	public void ReticleSitsOnWhatTheCameraSeesAndTheGunPointsAtIt() {
		Run("1");
		var reticle = With<Reticle>().Single().transform;
		Near(new Vector3(0, 1.6f, 4), reticle.position);
		Near(0.3f, reticle.localScale.x);
		Run("1 Mouse_Y=-9");
		Near(0, reticle.position.y);
		Near(Vector3.Distance(reticle.position, Camera.main.transform.position) * 0.03f, reticle.localScale.x);
		var gun = HeroController.Instance.gunTransform;
		Near(reticle.position, gun.position + gun.forward * Vector3.Distance(gun.position, reticle.position), 0.02f);
	}

	[Fact]
	public void AClickThrowsABallTowardTheReticleThatIsGoneAfterTenSeconds() {
		Play();
		Throw();
		var ball = With<Bullet>().Single();
		Assert.Equal(4, Icons);
		Assert.True(ball.transform.position.z > -5);
		Run("480");
		Assert.Single(With<Bullet>());
		Run("20");
		Assert.Empty(With<Bullet>());
	}

	[Fact]
	public void ABallThatReachesAGhostKillsItAndCounts() {
		Play();
		Run("110");
		var ghost = With<Ghost>().Single();
		var d = ghost.transform.position - Camera.main.transform.position;
		var yaw = MathF.Atan2(d.x, d.z) * 180 / MathF.PI;
		var pitch = MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI;
		// Turns to face the ghost at the 10 and 5 degrees per unit the mouse test shows, so the
		// throw flies straight at it.
		Run($"1 Mouse_X={yaw / 10} Mouse_Y={pitch / 5}");
		Throw();
		Run("30");
		Assert.True(ghost == null);
		Assert.Empty(With<Ghost>());
		Assert.Equal("1", Hud.ghostScoreText.text);
		Assert.Equal("1", Hud.deadScoreText.text);
		Run("300");
		Assert.Single(With<Ghost>());
	}

	[Fact]
	public void ABallThatTouchedTheWorldFirstNeverKills() {
		Play();
		Run("110");
		var ghost = With<Ghost>().Single();
		Throw();
		var ball = With<Bullet>().Single().transform;
		// Places the ball inside the floor box first, so it touches the world before it is moved
		// onto the ghost.
		ball.position = new Vector3(0, -0.5f, -3);
		Run("1");
		ball.position = ghost.transform.position;
		Run("1");
		Assert.True(ghost != null);
		Assert.Equal("0", Hud.ghostScoreText.text);
	}

	[Fact]
	public void TheLastBallBringsOutABoxThatRefillsWhenWalkedInto() {
		Play();
		for (var i = 0; i < 5; i++) {
			Throw();
		}
		Assert.Equal(0, Icons);
		Assert.True(Hud.moreBalls.activeSelf);
		FetchBox();
		Assert.Equal(5, Icons);
		Assert.False(Hud.moreBalls.activeSelf);
		Assert.Null(Box);
	}

	[Fact]
	public void NoThrowOnTheTitleWithNoBallsOrAfterDeath() {
		Play();
		Assert.Empty(With<Bullet>());
		for (var i = 0; i < 5; i++) {
			Throw();
		}
		var box = Box;
		for (var i = 0; i < 6; i++) {
			Throw();
		}
		Assert.Equal(5, With<Bullet>().Count);
		Assert.Same(box, Box);
		FetchBox();
		var icons = Hud.ballObjects;
		// Die is called outside a frame; the icons kept from before stay shown, which proves the
		// click on the dead screen threw no ball.
		HeroController.Instance.Die();
		Play();
		Assert.All(icons, b => Assert.True(b.activeSelf));
	}

	[Fact]
	public void AmmoRefillsToExactlyFiveAndTheIconsShowTheFirstN() {
		Play();
		Throw();
		Throw();
		Assert.Equal(new[] { true, true, true, false, false }, Hud.ballObjects.Select(b => b.activeSelf));
		// AddAmmo refills to five rather than adding to the three left, so four more throws leave
		// one ball and no box, and the fifth brings a box out.
		HeroController.Instance.AddAmmo();
		Assert.Equal(5, Icons);
		for (var i = 0; i < 4; i++) {
			Throw();
		}
		Assert.Null(Box);
		Throw();
		Assert.NotNull(Box);
	}

	[Fact]
	public void ColumnsFillTheAreaWithWaypointsAboutAUnitApart() {
		Run("1");
		var columns = With<WaypointColumn>();
		// 49 columns, each with two or three waypoints between heights 0.8 and 3.2; a neighbour
		// picked within 1.1 of a waypoint is never the waypoint itself.
		Assert.Equal(49, columns.Count);
		Assert.All(columns, c => Assert.InRange(c.transform.position.x, -3, 3));
		var waypoints = WaypointManager.Instance;
		var all = Enumerable.Range(0, waypoints.waypointCount).Select(waypoints.GetPositionForWaypointId).ToList();
		Assert.InRange(all.Count, 49 * 2, 49 * 3);
		Assert.All(all, p => Assert.InRange(p.y, 0.8f, 3.2f));
		for (var i = 0; i < 20; i++) {
			var id = waypoints.GetRandomWaypointId();
			var other = waypoints.GetRandomWaypointId(id, 1.1f);
			Assert.NotEqual(id, other);
			Assert.InRange(Vector3.Distance(all[id], all[other]), 0, 1.1f);
		}
		// Made outside a load, so AddComponent sends Awake at once; with a single waypoint the
		// pick must still return, which the two-second wait checks instead of hanging.
		var lone = new GameObject("lone").AddComponent<WaypointManager>();
		lone.AddPosition(Vector3.zero);
		var pick = System.Threading.Tasks.Task.Run(() => lone.GetRandomWaypointId(0, 3f));
		Assert.True(pick.Wait(2000));
		Assert.Equal(0, pick.Result);
	}

	[Fact]
	public void StagesRiseEveryTenSecondsAndLiftTheGhostCap() {
		Play();
		// Stages rise every 10 s, the countdown set in Build: 492 frames after the click is 9.84
		// s, still stage 0, and 20 more frames pass 10 s.
		Run("490");
		Assert.Single(With<Ghost>());
		Assert.Equal(0, GhostManager.Instance.stage);
		Run("20");
		Assert.Equal(1, GhostManager.Instance.stage);
		Run("260");
		Assert.Equal(2, With<Ghost>().Count);
	}

	[Fact]
	public void AGhostIdlesThenGlidesToANearbyWaypointWithoutPitching() {
		Play();
		Run("106");
		var ghost = With<Ghost>().Single().transform;
		var start = ghost.position;
		var waypoints = WaypointManager.Instance;
		Assert.Contains(Enumerable.Range(0, waypoints.waypointCount), i => Vector3.Distance(waypoints.GetPositionForWaypointId(i), start) < 1e-4f);
		for (var move = 0; move < 8; move++) {
			var idle = 0;
			// Counts frames until the ghost leaves its spot: 45 to 200 frames is 0.9 to 4 s of
			// idling.
			for (; Vector3.Distance(ghost.position, start) == 0; idle++) {
				Run("1");
			}
			Assert.InRange(idle, 45, 200);
			var last = start;
			var fastest = 0f;
			// Follows one glide until a frame without motion, checking that the speed stays at or
			// under 1.5 units a second and that the forward stays level.
			for (var moved = 1f; moved > 0; last = ghost.position) {
				Run("1");
				moved = Vector3.Distance(ghost.position, last);
				fastest = Math.Max(fastest, moved / Time.deltaTime);
				Near(0, ghost.forward.y);
			}
			Assert.InRange(Vector3.Distance(start, last), 0.5f, 3);
			Assert.InRange(fastest, 0.5f, 1.501f);
			start = last;
		}
	}

	[Fact]
	public void FromStageFiveTheFloorKillsAndItsWarningShowsOnceForTenSeconds() {
		Play();
		// 2497 frames after the click is 49.94 s, just short of stage 5 at 50 s; the warning then
		// stays for 10 s, and a second Activate does not bring it back.
		Run("2495");
		Assert.False(DeadlyFloor.Instance.killPlayer);
		Run("10");
		Assert.Equal(5, GhostManager.Instance.stage);
		Assert.True(DeadlyFloor.Instance.GetComponent<MeshRenderer>().enabled);
		Assert.True(Hud.deadlyFloor.activeSelf);
		Assert.True(Hud.deadContainer.activeSelf);
		Assert.False(Hud.scoreContainer.activeSelf);
		Assert.Equal("0", Hud.deadScoreText.text);
		Run("490");
		Assert.True(Hud.deadlyFloor.activeSelf);
		Run("20");
		Assert.False(Hud.deadlyFloor.activeSelf);
		DeadlyFloor.Instance.Activate();
		Assert.False(Hud.deadlyFloor.activeSelf);
	}

	[Fact]
	public void AClickOnTheDeadScreenStartsAgainFromTheTitle() {
		Play();
		HeroController.Instance.Die();
		Run("1");
		var dead = Hud;
		Run("1 mouse_0");
		Assert.NotSame(dead, Hud);
		Assert.True(Hud.titleObject.activeSelf);
		Assert.False(Hud.deadContainer.activeSelf);
		Assert.Empty(With<Bullet>());
	}

	[Fact]
	public void EscapeQuits() {
		Assert.True(Example.Step("5"));
		Assert.False(Example.Step("5 escape"));
	}

	[Fact]
	public void AmbientLightFollowsTheYaw() {
		Run("1");
		Near(2.15f, RenderSettings.ambientIntensity);
		Run("1 Mouse_X=9");
		Near(0.3f, RenderSettings.ambientIntensity);
		Run("1 Mouse_X=9");
		Near(2.15f, RenderSettings.ambientIntensity);
		Run("1 Mouse_X=9");
		Near(4, RenderSettings.ambientIntensity);
	}

	[Fact]
	public void InputCallsReadKeysMouseAndAxes() {
		var inputs = Inputs.Instance;
		// Input.last is empty after the fresh load, so every held key reads as newly pressed
		// before any frame; after one frame, only the held checks stay true.
		Example.Hold("mouse_0", "return", "q", "left_ctrl", "Mouse_X=1", "Mouse_Y=1", "Mouse_ScrollWheel=0.5");
		Assert.True(inputs.GetFireBegin() && inputs.IsFiring() && inputs.BeginSquishInput() && inputs.GetSquishInput());
		Assert.True(inputs.GetOK() && inputs.GetCancel() && inputs.IsHoldingSecondaryInput());
		Assert.Equal(0.5f, inputs.GetFingerAdjust());
		Assert.Equal(0f, inputs.GetZoom());
		Assert.Equal((5f, -2f), (inputs.GetLookDirection().x, inputs.GetLookDirection().y));
		Engine.Frame();
		Assert.False(inputs.GetFireBegin() || inputs.BeginSquishInput() || inputs.GetOK() || inputs.GetCancel());
		Assert.True(inputs.IsFiring() && inputs.GetSquishInput());
	}

	[Fact]
	public void MoveKeysCancelAddUpAndGiveWayToAJoystick() {
		var inputs = Inputs.Instance;
		// Left and right cancel while up and w add up to 2; with a joystick, only its axes count,
		// so w is ignored.
		Example.Hold("left", "right", "up", "w");
		Assert.Equal((0f, 2f), (inputs.GetMoveDirection().x, inputs.GetMoveDirection().y));
		Example.Hold("joystick", "w", "Horizontal=0.5");
		Assert.Equal((0.5f, 0f), (inputs.GetMoveDirection().x, inputs.GetMoveDirection().y));
	}
}
