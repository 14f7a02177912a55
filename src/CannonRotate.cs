/*
 * Aims the cannon from device tilt, from the Horizontal and Vertical axes, and from touches near
 * the left screen edge. Tilt and the Horizontal axis turn the cannon and the main camera together
 * around a pivot. Elevation comes from mouseY, which touches raise or lower; it is clamped to
 * minimumY..maximumY and applied as the barrel's pitch. Start computes the rects where OnGUI draws
 * the arrows.
 */
using UnityEngine;

public class CannonRotate : MonoBehaviour 
{
	


	// Set MouseY as the user sets the target height, so that the target can be tracked if they release their finger from the screen
	public float mouseY;
	public Transform cannonController;
	public float mouseSensitivityX = 75f;
	public float mouseSensitivityY = 25f;
	public float keyboardSensitivityX = 90f;
	public float keyboardSensitivityY = 20f;
	
	private float ySpeed = 10f;
	public float minimumY = 10f;
	public float maximumY = 50f;
	
	private float rotationValue;
	
	public Texture arrowUp;
	public Texture arrowDown;	
	public Texture arrowUpP;
	public Texture arrowDownP;	
	public GUIStyle arrowUpStyle;
	public GUIStyle arrowDownStyle;
	public Texture radarTop;	
	public Texture sidebar;
	private GUIScript guiScript;

	private Rect arrowUpRect;
	private Rect arrowDownRect;
	private float factor;

	// Accelerometer related stuff
	Quaternion calibrationQuaternion;
	private Vector3 currentAcc;
	private float accSpeed = 0.5f;

	/// <summary>
	/// Stores the rotation that carries the startup gravity reading back onto (0,0,-1), the reading
	/// of a device lying flat face up, so later readings are measured relative to the pose held at
	/// launch.
	/// </summary>
	private void CalibrateAccelerometer()
	{
	    Vector3 accelerationSnapshot = Input.acceleration;
	    Vector3 direction = new Vector3(0.0f, 0.0f, -1.0f);
	    Quaternion rotateQuaternion = Quaternion.FromToRotation(direction, accelerationSnapshot);
	    calibrationQuaternion = Quaternion.Inverse(rotateQuaternion);      
	}
	
	private Vector3 FixAcceleration(Vector3 acceleration)
	{
	    Vector3 fixedAcceleration = calibrationQuaternion * acceleration;
	    return fixedAcceleration;
	}

	void Start () {
	
		// Turn off mouse cursor
		Screen.showCursor = false;
	
		// Calibrate accelerometer
		CalibrateAccelerometer();
		
		
		// Calculate the up and down arrow rect position
		factor = (float)Screen.height/(float)sidebar.height;
		// factor scales textures authored for the sidebar's height to the full screen height; for
		// example, a 768 px screen and a 512 px sidebar give 1.5. Both arrows sit 20 px from the
		// left, up above down, stacked over the radar top with a 20 px bottom margin; GUI y counts
		// from the top.
		arrowUpRect   = new Rect(20f, Screen.height - (radarTop.height + arrowDown.height + arrowUp.height) * factor - 20f, arrowUp.width  *factor, arrowUp.height * factor);
		arrowDownRect = new Rect(20f, Screen.height - (radarTop.height + arrowDown.height) * factor - 20f, arrowDown.width  *factor, arrowDown.height * factor);		
		
	}

	void Update () {
		float xRotation = 0f;
		float yRotation = 0f;


	    // Get the current acceleration and fix
	    Vector3 acceleration = Input.acceleration;
	    Vector3 fixedAcceleration = FixAcceleration(acceleration);
	    
	    // Dampen it to avoid shaky rotation
	    currentAcc = Vector3.Lerp(currentAcc, fixedAcceleration, accSpeed);		
		
		// The negated y component of the smoothed tilt becomes the turn amount.
		float accelZ = -currentAcc.y;
		float accelX = -currentAcc.x;
		
		float multiplier = 3f;
		float threshold = 0.1f;
		
		// A turn reading within ±0.1 gives no turn, even while the other axis is tilted past it.
		// Above that, the threshold is subtracted so turning starts from zero instead of jumping;
		// for example, accelZ 0.3 becomes 0.2, times 3 gives 0.6 degrees this frame.
		if ( Mathf.Abs(accelZ) > threshold || Mathf.Abs(accelX) > threshold) {
			
	
			// Adjust it, but not so fast
			if (accelZ < -threshold)
				accelZ += threshold;
			else if (accelZ > threshold)
				accelZ -= threshold;
			else
				accelZ = 0;
			
			xRotation = accelZ * multiplier;
	
		}
		
		// Axis input is scaled by deltaTime into degrees per second, so key turning doesn't depend
		// on frame rate.
		float yMove = Input.GetAxis("Vertical") * keyboardSensitivityY * Time.deltaTime;
		float xMove = Input.GetAxis("Horizontal") * keyboardSensitivityX * Time.deltaTime;
		
		
		// "Dominant" rotation axis
		
		// The Vertical axis moves mouseY as a held touch does, since yRotation is an absolute
		// elevation that a per-frame step could never outweigh.
		yRotation = mouseY += yMove;
		
		// The source with the larger magnitude wins this frame; tilt and keys are not added
		// together.
		if (Mathf.Abs(xMove) > Mathf.Abs(xRotation)) 
			xRotation = xMove;
		
		// The camera turns around the same pivot by the same angle, so the view keeps following
		// the barrel.
		if (xRotation != 0f)
		{
			// Use the cannon controller position as the rotation point, or the origin if there is none
			Vector3 rotationPivot = cannonController ? cannonController.position : Vector3.zero;
			
			// Rotate around the pivot
			transform.RotateAround(rotationPivot, Vector3.up, xRotation);
			Camera.main.transform.RotateAround(rotationPivot, Vector3.up, xRotation);
		}
		
		if (yRotation != 0f)
		{
		
			// The value is used as an absolute elevation, not a step, and set as a negative x
			// Euler angle, so larger raises the barrel; the camera gets a quarter of it. For
			// example, 40 gives barrel x -40 and camera x -10.
			rotationValue = yRotation;
			rotationValue = Mathf.Clamp(rotationValue, minimumY, maximumY);	
		
			transform.localEulerAngles = new Vector3( -rotationValue, transform.localEulerAngles.y, 0);
			
			// Adjust the camera arc a bit
				Camera.main.transform.localEulerAngles = new Vector3( -rotationValue/4f, transform.localEulerAngles.y, 0);
			
		}
		
		// Touch y counts from the bottom, unlike the GUI rects. A live touch within 80 px right of
		// the arrow column lowers mouseY in the lower half of the screen and raises it in the
		// upper half, at 10 degrees per second.
		foreach (Touch touch in Input.touches) { 
			if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) {
				
				if (touch.position.x < arrowUpRect.width + 80) {
					
					// Arrows
					if (touch.position.y < Screen.height/2)
						mouseY = mouseY - Time.deltaTime*ySpeed;
					
				}
				
				if (touch.position.x < arrowUpRect.width + 80) {
					// Arrows
					if (touch.position.y > Screen.height/2)
						mouseY = mouseY + Time.deltaTime*ySpeed;					
					
				}
			}
		}
		

		// This keeps a held finger from pushing mouseY past the range, and turns an unset 0 into
		// minimumY on the first frame.
		if (mouseY > maximumY) {
			mouseY = maximumY;
		}
		
		if (mouseY < minimumY) {
			mouseY = minimumY;
		}
	}
	
	/// <summary>
	/// Only draws the arrows; their input is read from raw touches in Update.
	/// </summary>
	void OnGUI () {

		
		GUI.DrawTexture(arrowDownRect, arrowDown);
		GUI.DrawTexture(arrowUpRect, arrowUp);


	
	}
}
