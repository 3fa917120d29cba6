/*
 * Controls the first-person hero. The mouse turns the body and pitches the camera. Movement input
 * from Inputs drives a CharacterController with jumping and gravity, and a click fires a bullet
 * from the gun while ammo lasts. Running out of ammo asks BallsBoxManager for a box. Touching that
 * box refills ammo to five and hides it, and touching the DeadlyFloor once it is armed kills the
 * hero. The ambient light level also follows the hero's heading.
 */
using UnityEngine;

public class HeroController : MonoBehaviour {
	public static HeroController Instance;
	
	private float rotateSpeed = 10f;
	private float pitchSpeed = 5f;
	public Transform gunTransform;
	public GameObject bulletPrefab;
	
	private CharacterController controller;
	private Vector3 moveDirection = Vector3.zero;
	private bool isDead;
	private int pitchDirection = -1;
	private int ammoCount;
	private float speed = 2f;
	private float jumpSpeed = 6f;
	private float gravity = 20f;
	private float camY;
	private float minAmbient = 0.3f;
	private float maxAmbient = 4f;
	private float ambientDelta;

	void Awake() {
		Instance = this;
	}

	void Start() {
		Cursor.visible = false;
		Cursor.lockState = CursorLockMode.Locked;
		controller = GetComponent<CharacterController>();
		// The span of the ambient range, 4 - 0.3 = 3.7, onto which a 0 to 1 factor is mapped.
		ambientDelta = maxAmbient - minAmbient;
	}
	
	public void AddAmmo() {
		// The count is set to five rather than increased.
		ammoCount = 5;
		HUD.Instance.SetAmmoCount(ammoCount);
	}

	void Update() {
		if (!isDead) {
			// Rotate around y - axis
			var rotAmount = Input.GetAxis("Mouse X") * rotateSpeed;
			transform.Rotate(Vector3.up * rotAmount);
			// Rotate around x - axis
			camY = Mathf.Clamp(camY + Input.GetAxis("Mouse Y") * pitchSpeed * pitchDirection, -70, 70);
			// Pitch is applied only to the main camera, accumulated in camY. pitchDirection -1
			// inverts mouse Y, and the result is clamped to plus or minus 70 degrees.
			Camera.main.transform.localRotation = Quaternion.Euler(new Vector3(camY, 0, 0));
			// Move forward / backward
			if (controller.isGrounded) {
				// Input is read only while grounded, so in the air the last horizontal velocity
				// carries on and only gravity changes y.
				moveDirection = new Vector3(Inputs.Instance.GetMoveDirection().x, 0, Inputs.Instance.GetMoveDirection().y);
				moveDirection = transform.TransformDirection(moveDirection);
				moveDirection *= speed;
				if (Input.GetButton("Jump")) {
					moveDirection.y = jumpSpeed;
				}
			}
		}
		// Apply gravity
		moveDirection.y -= gravity * Time.deltaTime;
		// Move the controller
		controller.Move(moveDirection * Time.deltaTime);
		// Gravity and Move run before this check, so a dead hero still falls and keeps its last
		// horizontal motion, but can no longer shoot or change the lighting.
		if (isDead) {
			return;
		}
		if (HUD.Instance.isGameActive && Input.GetMouseButtonDown(0)) {
			// A shot spawns a bullet at the gun's position and rotation. Once the count reaches
			// zero, every later click repeats the box request, which ActivateBox ignores while a
			// box is already shown.
			if (ammoCount > 0) {
				Instantiate(bulletPrefab, gunTransform.position, gunTransform.rotation);
				ammoCount -= 1;
			}
			if (ammoCount <= 0) {
				BallsBoxManager.Instance.ActivateBox();
				HUD.Instance.ShowGetBox();
			}
			HUD.Instance.SetAmmoCount(ammoCount);
		}
		
		var ambientIntensity = 0f;
		// Yaw from 0 to 360 maps to a factor that is 0.5 at 0, falls to 0 at 90, rises linearly to
		// 1 at 270 and returns to 0.5 at 360, so it has no jumps. For example, yaw 180 gives 0.5
		// and an intensity of 0.3 + 0.5 × 3.7 = 2.15.
		var amount = transform.rotation.eulerAngles.y;
		if (amount < 90) {
			ambientIntensity = (1f - amount / 90f) * 0.5f;
		} else if (amount < 270) {
			ambientIntensity = (amount - 90f) / 180f;
		} else {
			ambientIntensity = 1f - (amount - 270f) / 90f * 0.5f;
		}
		RenderSettings.ambientIntensity = minAmbient + ambientIntensity * ambientDelta;
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit) {
		// The floor kills only after DeadlyFloor.Activate has set killPlayer.
		if (hit.collider.gameObject.GetComponent<DeadlyFloor>() && hit.collider.gameObject.GetComponent<DeadlyFloor>().killPlayer) {
			Die();
		}
		if (hit.collider.gameObject.GetComponent<BallsBox>()) {
			AddAmmo();
			BallsBoxManager.Instance.BoxGrabbed();
			HUD.Instance.HideGetBox();
		}
	}
	
	public void Die() {
		isDead = true;
		HUD.Instance.ShowDead();
	}
}
