/*
 * Marks pickup boxes that BallsBoxManager shows and hides and that HeroController collides with.
 */
using UnityEngine;

public class BallsBox : MonoBehaviour {
	void Update() {
		
		
	}
}
