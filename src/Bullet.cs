/*
 * Launches a projectile forward at 20 units per second and destroys it after ten seconds. It sends
 * Hit to struck Ghost-layer objects only until it first touches something on any other layer.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	private bool hasTouchedWorld;
	private float lifetime = 10f;
	
	void Start() {
		GetComponent<Rigidbody>().velocity = transform.forward * 20f;
	}
	
	void Update() {
		lifetime -= Time.deltaTime;
		if (lifetime <= 0) {
			Destroy(gameObject);
		}
	}
    
    void OnCollisionEnter(Collision collision) {
        var hitObj = collision.collider.gameObject;
        // A collider on a child object reports its parent instead, so both the layer check and the
        // broadcast use the parent.
        if (hitObj.transform.parent != null) {
	        hitObj = hitObj.transform.parent.gameObject;
        }
		if (hitObj.layer != LayerMask.NameToLayer("Ghost")) {
			// This flag is never cleared, so after a bullet bounces off a wall or the floor it can
			// no longer kill a ghost.
			hasTouchedWorld = true;
		}
		if (!hasTouchedWorld) {
	        hitObj.BroadcastMessage("Hit", this, SendMessageOptions.DontRequireReceiver);
		}
    }
}
