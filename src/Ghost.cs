/*
 * Drives one ghost between random nearby waypoints. After a short delay it is placed on a random
 * waypoint. From then on it alternates between idling for one to four seconds and moving to a
 * waypoint within three units. GoToState sets up each phase's data (timer, target position, start
 * and end rotation), and Update advances the current phase every frame. When a Bullet sends a Hit
 * message, or Die is called directly, the ghost is removed from GhostManager's list, a point is
 * added on the HUD and the ghost is destroyed.
 */
using UnityEngine;

public class Ghost : MonoBehaviour {
	private const float acceleration = 1f;
	private const float maxSpeed = 1.5f;
	private const float idleDurationMin = 1f;
	private const float idleDurationMax = 4f;
	
	private float moveSpeed;
	private float countdownToMove;
	
	private int currentWaypointId;
	private int nextWaypointId;
	private Quaternion beginRotation;
	private Quaternion endRotation;
	private State state;
	private Vector3 beginPosition;
	private Vector3 endPosition;
	
	public enum State {
		Idle,
		Moving,
	}
	
	void Awake() {
		// Update stays off until Spawn has chosen a waypoint id. Spawn reads WaypointManager,
		// which WaypointColumn.Start fills, and it runs 0.1 seconds later instead of in Awake.
		enabled = false;
		Invoke("Spawn", 0.1f);
	}
	
	void Spawn() {
		currentWaypointId = WaypointManager.Instance.GetRandomWaypointId();
		transform.position = WaypointManager.Instance.GetPositionForWaypointId(currentWaypointId);
		GoToState(State.Idle);
		enabled = true;
	}
	
	void Update() {
		switch (state) {
			case State.Idle:
				countdownToMove -= Time.deltaTime;
				if (countdownToMove <= 0f) {
					GoToState(State.Moving);
				}
				break;
			case State.Moving:
				// Speed rises by 1 unit per second each second, up to 1.5. It is reset to zero on
				// every Idle entry, so each leg starts from rest.
				moveSpeed = Mathf.Clamp(moveSpeed + acceleration * Time.deltaTime, 0f, maxSpeed);
				transform.position = Vector3.MoveTowards(transform.position, endPosition, moveSpeed * Time.deltaTime);
				// The turn is measured from beginRotation, not from the current rotation, and its
				// angle limit grows with speed. At moveSpeed 0.5 the ghost can be up to 50 degrees
				// from beginRotation; at the 1.5 cap, up to 150.
				transform.localRotation = Quaternion.RotateTowards(beginRotation, endRotation, moveSpeed * 100f);
				// On arrival within 0.01 units, the target becomes the current waypoint before
				// idling, so the next leg searches around it.
				if (Vector3.Distance(transform.position, endPosition) < 0.01f) {
					currentWaypointId = nextWaypointId;
					beginPosition = transform.position;
					beginRotation = transform.localRotation;
					GoToState(State.Idle);
				}
				break;
		}
	}
	
	public void GoToState(State newState) {
		switch (newState) {
			case State.Idle:
				countdownToMove = Random.Range(idleDurationMin, idleDurationMax);
				moveSpeed = 0f;
				break;
			case State.Moving:
				// The target lies within 3 units of the current waypoint. If no other waypoint
				// qualifies, the same id comes back and the ghost arrives at once and idles again.
				nextWaypointId = WaypointManager.Instance.GetRandomWaypointId(currentWaypointId, 3f);
				endPosition = WaypointManager.Instance.GetPositionForWaypointId(nextWaypointId);
				var dirMask = new Vector3(0, 1, 1);
				// LookAt only computes the facing toward the target. The rotation is put back
				// right after, and Update performs the actual turn.
				beginRotation = transform.localRotation;
				transform.LookAt(endPosition);
				endRotation = transform.localRotation;
				transform.localRotation = beginRotation;
				// The mask zeroes the X Euler angle, which drops pitch, so the ghost does not tilt
				// toward higher or lower waypoints.
				beginRotation.eulerAngles = Vector3.Scale(dirMask, beginRotation.eulerAngles);
				endRotation.eulerAngles = Vector3.Scale(dirMask, endRotation.eulerAngles);
				break;
		}
		state = newState;
	}
	
	/// <summary>
	/// Bullet's BroadcastMessage calls this by name; the bullet argument is unused.
	/// </summary>
	public void Hit(Bullet bullet) {
		Die();
	}
	
	public void Die() {
		GhostManager.Instance.RemoveGhost(this);
		HUD.Instance.AddScore();
		Destroy(gameObject);
	}
}
