/*
 * Keeps at most one pickup box visible at a time. Awake hides every child box, ActivateBox shows
 * one chosen at random only when none is already active, and BoxGrabbed hides them all again.
 */
using UnityEngine;

public class BallsBoxManager : MonoBehaviour {
	public static BallsBoxManager Instance;
	
	private BallsBox[] boxes;
	
	void Awake() {
		Instance = this;
		boxes = GetComponentsInChildren<BallsBox>();
		for (var i = 0; i < boxes.Length; i++) {
			boxes[i].gameObject.SetActive(false);
		}
	}
	
	public void ActivateBox() {
		var already = false;
		for (var i = 0; i < boxes.Length; i++) {
			if (boxes[i].gameObject.activeSelf) {
				already = true;
				break;
			}
		}
		if (!already) {
			// The integer Random.Range excludes its upper bound, so the index stays inside a
			// non-empty array.
			var randomIndex = Random.Range(0, boxes.Length);
			boxes[randomIndex].gameObject.SetActive(true);
		}
	}
	
	public void BoxGrabbed() {
		for (var i = 0; i < boxes.Length; i++) {
			boxes[i].gameObject.SetActive(false);
		}
	}
}
