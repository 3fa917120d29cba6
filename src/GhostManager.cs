/*
 * Spawns ghosts from a prefab while fewer than maxGhosts are alive, and raises that cap by one
 * each stage. Update stays disabled until HUD calls StartSpawning. Ghost.Die calls RemoveGhost,
 * which lowers the live count so spawning can resume. From stage five onward, every stage change
 * calls DeadlyFloor.Activate.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostManager : MonoBehaviour {
	public static GhostManager Instance;
	
	public int stage;
	public GameObject ghostPrefab;
	private int maxGhosts;
	public float countdownToNextStage;
	public float countdownToSpawn;
	private List<Ghost> activeGhosts;
	
	private float stageDuration = 10f;
	private float minSpawnDelay = 1f;
	private float maxSpawnDelay = 4f;
	private int deadlyFloorStage = 5;
	
	void Awake() {
		Instance = this;
		activeGhosts = new List<Ghost>();
		maxGhosts = 1;
		countdownToSpawn = 2f;
		enabled = false;
	}
	
	void Update() {
		if (activeGhosts.Count < maxGhosts) {
			countdownToSpawn -= Time.deltaTime;
			if (countdownToSpawn <= 0f) {
				SpawnGhost();
				var activeRatio = (float)activeGhosts.Count / maxGhosts;
				// The delay grows with how full the cap is. With maxGhosts 3 and one ghost now
				// alive, the ratio is 1/3, giving a delay of 1 to about 2.33 seconds. At the cap
				// the timer does not run.
				countdownToSpawn = minSpawnDelay + Random.Range(0.0f, maxSpawnDelay) * activeRatio;
			}
		}
		countdownToNextStage -= Time.deltaTime;
		if (countdownToNextStage <= 0f) {
			stage += 1;
			maxGhosts += 1;
			countdownToNextStage = stageDuration;
			// Activate returns early after its first call, so repeating it at later stages has no
			// further effect.
			if (stage >= deadlyFloorStage) {
				DeadlyFloor.Instance.Activate();
			}
		}
	}
	
	public void StartSpawning() {
		enabled = true;
	}
	
	void SpawnGhost() {
		var newGhostObj = Instantiate(ghostPrefab);
		activeGhosts.Add(newGhostObj.GetComponent<Ghost>());
	}
	
	public void RemoveGhost(Ghost targetGhost) {
		activeGhosts.Remove(targetGhost);
	}
}
