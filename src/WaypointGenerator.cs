/*
 * Fills the object's area with a one-unit grid of waypoint columns in Awake, parented under it.
 * The width comes from the local X scale and the depth along Z from the local Y scale. Both are
 * measured from the corner at minus half of each.
 */
using UnityEngine;

public class WaypointGenerator : MonoBehaviour {
	public GameObject waypointColumnPrefab;
	
	private Vector3 basePosition;
	private float offset = 1f;
	
	void Awake() {
		var halfScaleX = transform.localScale.x * 0.5f;
		var halfScaleZ = transform.localScale.y * 0.5f;
		basePosition = transform.position;
		basePosition += Vector3.left * halfScaleX;
		basePosition += Vector3.back * halfScaleZ;
		
		var countX = (int)(transform.localScale.x / offset);
		var countZ = (int)(transform.localScale.y / offset);

		// Steps start at 1 and stop before the count, so no column sits on an edge. X scale 5
		// gives countX 5 and columns 0.5 and 1.5 units either side of the centre, and (countX - 1)
		// × (countZ - 1) columns in all.
		for (var xStep = 1; xStep < countX; xStep++) {
			for (var zStep = 1; zStep < countZ; zStep++) {
				var newPosition = basePosition;
				newPosition += Vector3.right * offset * xStep;
				newPosition += Vector3.forward * offset * zStep;
				var newObj = Instantiate(waypointColumnPrefab, newPosition, Quaternion.identity);
				newObj.transform.parent = transform;
			}
		}
	}
}
