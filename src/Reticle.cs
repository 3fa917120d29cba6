/*
 * Each frame, places the reticle where the camera's forward ray first hits something within 10
 * units, ignoring the Hero layer. If nothing is hit, it goes 10 units ahead. It is then turned
 * toward the camera and scaled with its distance.
 */
using UnityEngine;

public class Reticle : MonoBehaviour {
	private float maxDistance = 10f;
	private LayerMask layerMask;

	void Start() {
		// A bitmask of every layer except Hero, so the ray passes through the player's own
		// colliders.
		layerMask = ~(1 << LayerMask.NameToLayer("Hero"));
	}
	
	void Update() {
		var direction = Camera.main.transform.forward;
		RaycastHit raycastHit;
		if (Physics.Raycast(Camera.main.transform.position, direction, out raycastHit, maxDistance, layerMask)) {
			transform.position = raycastHit.point;
		} else {
			transform.position = Camera.main.transform.position + direction * maxDistance;
		}
		transform.LookAt(Camera.main.transform.position);
		// After LookAt aims forward at the camera, this half turn about local X reverses both
		// forward and up.
		transform.Rotate(Vector3.right * 180f, Space.Self);
		var distance = Vector3.Distance(transform.position, Camera.main.transform.position);
		var directionVector = distance * direction;
		// The forward vector has length 1, so this equals the distance. A hit 5 units away gives
		// scale 0.15 and 10 units gives 0.3, which keeps the on-screen size roughly constant.
		transform.localScale = Vector3.one * directionVector.magnitude * 0.03f;
	}
}
