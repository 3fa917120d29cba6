/*
 * Builds one vertical column of ghost waypoints when the scene starts. It casts a ray downward
 * from its own position and draws a line to where the ray ends. Along that line it places waypoint
 * markers one unit apart and registers each position with WaypointManager, then deactivates
 * itself. WaypointManager.Awake must run before this Start; that holds for scene objects and for
 * columns created in WaypointGenerator.Awake.
 */
using UnityEngine;

public class WaypointColumn : MonoBehaviour {
	public GameObject waypointPrefab;
	private float offset = 1f;
	private float minOffset = 0.8f;
	private float maxDistance;
	
	LineRenderer lineRenderer;
	GameObject endpoint;
	
	void Start() {
		endpoint = new GameObject("Endpoint");
		endpoint.transform.parent = transform;
		endpoint.transform.localPosition = Vector3.zero;
		// The ray length is the column's world height, so if nothing is hit the endpoint lands at
		// world y 0.
		maxDistance = transform.position.y;
		RaycastHit raycastHit;
		if (Physics.Raycast(transform.position, Vector3.down, out raycastHit, maxDistance)) {
			endpoint.transform.position = raycastHit.point;
		} else {
			endpoint.transform.position = transform.position + Vector3.down * maxDistance;
		}
		lineRenderer = GetComponent<LineRenderer>();
		lineRenderer.SetPosition(0, transform.position);
		lineRenderer.SetPosition(1, endpoint.transform.position);
		var endDistance = Vector3.Distance(transform.position, endpoint.transform.position);
		// The first waypoint sits 0.8 to 1.8 units below the top, and the loop stops 0.8 units
		// above the end. With endDistance 4 and a start of 1.3, points go at 1.3 and 2.3; 3.3 is
		// rejected because the limit is 3.2.
		var basePosition = minOffset + Random.Range(0f, offset);
		while (basePosition < endDistance - minOffset) {
			var newPosition = transform.position + Vector3.down * basePosition;
			var newPositionObj = Instantiate(waypointPrefab, newPosition, Quaternion.identity);
			newPositionObj.transform.parent = transform;
			WaypointManager.Instance.AddPosition(newPosition);
			basePosition += offset;
		}
		// Deactivating hides the line and the markers, but the registered positions remain in
		// WaypointManager.
		gameObject.SetActive(false);
	}
}
