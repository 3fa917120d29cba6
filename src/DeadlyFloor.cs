/*
 * Keeps the floor hidden until Activate shows it, arms killPlayer for HeroController's collision
 * check and shows the HUD warning. Repeat calls return early.
 */
using UnityEngine;

public class DeadlyFloor : MonoBehaviour {
	public static DeadlyFloor Instance;
	
	public bool killPlayer;
	
	void Awake() {
		Instance = this;
		GetComponent<MeshRenderer>().enabled = false;
		killPlayer = false;
	}
	
	public void Activate() {
		if (killPlayer) {
			return;
		}
		GetComponent<MeshRenderer>().enabled = true;
		killPlayer = true;
		HUD.Instance.ShowDeadlyFloorMessage();
	}
}
