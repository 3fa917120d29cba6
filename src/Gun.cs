/*
 * Turns the gun every LateUpdate to face the reticle, after Reticle.Update has moved it.
 */
using UnityEngine;

public class Gun : MonoBehaviour {
	public Transform reticleTransform;
	
	void LateUpdate() {
		transform.LookAt(reticleTransform);
	}
}
