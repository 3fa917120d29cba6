/*
 * A lazily created singleton that turns keyboard, mouse and joystick state into game actions. Each
 * button query ORs a fixed set of joystick buttons and keys, so any one of them counts. The
 * queries only read input state and can be called any number of times per frame. GetMoveDirection
 * uses the joystick axes whenever a joystick is reported, and otherwise sums the arrow keys and
 * WASD. GetLookDirection scales the mouse axes by the sensitivities from Config. HeroController
 * reads GetMoveDirection for walking.
 */
using UnityEngine;

public class Inputs : MonoBehaviour
{
	private static Inputs instance;
	/// <summary>
	/// Creates an Inputs GameObject on first access, so callers need no object placed in the scene.
	/// </summary>
	public static Inputs Instance {
		get{
			if(instance == null) {
				GameObject go = new GameObject("Inputs");
				instance = go.AddComponent<Inputs>();
			} return instance;
		}
	}
	
	/// <summary>
	/// True only on the frame one of these buttons goes down.
	/// </summary>
	public bool GetFireBegin() {
	  bool isReturning = false;
	  if (Input.GetKeyDown("joystick button 0")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 1")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 2")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 16")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 17")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 18")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown(KeyCode.Space)) {
	    isReturning = true;
	  }
	  if (Input.GetMouseButtonDown(0)) {
	    isReturning = true;
	  }
	  return isReturning;
	}
	
	/// <summary>
	/// Uses the same buttons as GetFireBegin, but the left mouse button counts for as long as it is
	/// held. The joystick buttons and Space still count only on their press frame.
	/// </summary>
	public  bool IsFiring() {
	  bool isReturning = false;
	  if (Input.GetKeyDown("joystick button 0")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 1")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 2")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 16")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 17")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 18")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown(KeyCode.Space)) {
	    isReturning = true;
	  }
	  if (Input.GetMouseButton(0)) {
	    isReturning = true;
	  }
	  return isReturning;
	}
	
	/// <summary>
	/// Confirm action, counted on the press frame only.
	/// </summary>
	public bool GetOK() {
	  bool isReturning = false;
	  if (Input.GetKeyDown("joystick button 7")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 9")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown(KeyCode.Return)) {
	    isReturning = true;
	  }
	  return isReturning;
	}
	
	/// <summary>
	/// Cancel action, counted on the press frame only.
	/// </summary>
	public bool GetCancel() {
	  bool isReturning = false;
	  if (Input.GetKeyDown("joystick button 6")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown("joystick button 10")) {
	    isReturning = true;
	  }
	  if (Input.GetKeyDown(KeyCode.Q)) {
	    isReturning = true;
	  }
	  return isReturning;
	}
	
	public  Vector2 GetLookDirection()
	{
		float HorizontalAxis = Input.GetAxis("Mouse X") * Config.Instance.MouseSensitivityX;
		// With Config's values, the X axis is scaled by 5 and the Y axis by -2, so vertical look
		// is inverted.
		float VerticalAxis = Input.GetAxis("Mouse Y") * Config.Instance.MouseSensitivityY;
		  return new Vector2(HorizontalAxis, VerticalAxis);
	}

	public Vector2 GetMoveDirection()
	{
		float HorizontalAxis = 0;
		float VerticalAxis = 0;
		// Any reported joystick switches entirely to the Horizontal and Vertical axes, and the key
		// checks below are skipped.
		if (Input.GetJoystickNames().Length > 0) {
		  HorizontalAxis = Input.GetAxis("Horizontal");
		  VerticalAxis = Input.GetAxis("Vertical");
		}
		else {
		  // Keys add rather than override, so arrows and WASD stack: Right plus D gives 2, and
		  // Left plus D gives 0. The result is not normalized, so a diagonal has a length of about
		  // 1.41.
		  if (Input.GetKey(KeyCode.LeftArrow)) {
		    HorizontalAxis += -1;
		  }
		  if (Input.GetKey(KeyCode.RightArrow)) {
		    HorizontalAxis += 1;
		  }
		  if (Input.GetKey(KeyCode.UpArrow)) {
		    VerticalAxis += 1;
		  }
		  if (Input.GetKey(KeyCode.DownArrow)) {
		    VerticalAxis += -1;
		  }
		  if (Input.GetKey(KeyCode.A)) {
		    HorizontalAxis += -1;
		  }
		  if (Input.GetKey(KeyCode.D)) {
		    HorizontalAxis += 1;
		  }
		  if (Input.GetKey(KeyCode.W)) {
		    VerticalAxis += 1;
		  }
		  if (Input.GetKey(KeyCode.S)) {
		    VerticalAxis += -1;
		  }
		}
		return new Vector2(HorizontalAxis, VerticalAxis);
	}
	
	public float GetZoom()
	{
		return 0f;
	}
	
	/// <summary>
	/// Right mouse button or left Control, both checked as held.
	/// </summary>
	public bool IsHoldingSecondaryInput() {
	  bool isReturning = false;
	  if (Input.GetMouseButton(1)) {
	    isReturning = true;
	  }
	  if (Input.GetKey(KeyCode.LeftControl)) {
	    isReturning = true;
	  }
	  return isReturning;
	}

	/// <summary>
	/// Left mouse button while held; BeginSquishInput below reads only the press frame.
	/// </summary>
	public bool GetSquishInput() {
	  bool isReturning = false;
	  if (Input.GetMouseButton(0)) {
	    isReturning = true;
	  }
	  return isReturning;
	}

	public bool BeginSquishInput() {
	  bool isReturning = false;
	  if (Input.GetMouseButtonDown(0)) {
	    isReturning = true;
	  }
	  return isReturning;
	}

	public float GetFingerAdjust() {
	  // Scroll wheel movement for this frame, zero when the wheel is still.
	  return Input.GetAxis("Mouse ScrollWheel");
	}
}
