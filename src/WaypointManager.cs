/*
 * Stores the world positions of all ghost waypoints, added by WaypointColumn, and hands out ids
 * that are indexes into that list. Ghost uses it to spawn at a random id and to pick each next
 * target near its current one.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaypointManager : MonoBehaviour {
	public static WaypointManager Instance;
	/// <summary>
	/// Copies the count on each add.
	/// </summary>
	public int debugWaypointCount;
	
	public int waypointCount {
		get {return positions.Count;}
	}

	private List<Vector3> positions;
	
	void Awake() {
		Instance = this;
		positions = new List<Vector3>();
	}
	
	public void AddPosition(Vector3 pos) {
		positions.Add(pos);
		debugWaypointCount = positions.Count;
	}
	
	/// <summary>
	/// Ids are list indexes. With no positions, the random ids below come back as 0, which is out
	/// of range here.
	/// </summary>
	public Vector3 GetPositionForWaypointId(int id) {
		return positions[id];
	}
	
	public int GetRandomWaypointId() {
		return Random.Range(0, positions.Count);
	}
	
	public int GetRandomWaypointId(int startId, float limitDistance) {
		var startPos = positions[startId];
		var resultId = startId;
		var distance = 0f;
		// Loops until a different waypoint within the limit is found; with none nearby the start
		// is kept.
		var found = false;
		for (var i = 0; i < positions.Count; i++) {
			found |= i != startId && Vector3.Distance(startPos, positions[i]) <= limitDistance;
		}
		if (!found) {
			return startId;
		}
		// Rejection sampling. The loop is entered because resultId starts equal to startId, and it
		// redraws until it gets a different id within limitDistance. The scan above ensures such
		// an id exists, and the number of tries grows as nearby waypoints make up a smaller share
		// of the list.
		while (startId == resultId || distance > limitDistance) {
			resultId = Random.Range(0, positions.Count);
			distance = Vector3.Distance(startPos, positions[resultId]);
		}
		return resultId;
	}
}
