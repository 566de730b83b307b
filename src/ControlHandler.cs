/*
 * Each frame this gathers player input from the keyboard and axes, the tilt sensor or an on-screen
 * joystick, and publishes it in static fields that other code reads. Update first clears the
 * throttle and brake state. Then, only while the level menu reports playing and a
 * Motorcycle_Controller exists, it wipes every flag through resetJoystickValues and rebuilds them.
 * Keyboard input comes first, then tilt or joystick, with tilt winning when both are enabled. The
 * throttle lever is applied last.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {

	/// <summary>
	/// Set in Start; hideControls and clearMe do nothing before then.
	/// </summary>
	public static ControlHandler self;
	
	/// <summary>
	/// Direction flags are cleared only inside the playing branch, so they keep their last values
	/// while not playing.
	/// </summary>
	public static bool upDown = false;
	public static bool downDown = false;
	public static bool leftDown = false;
	public static bool rightDown = false;
	public static bool throttleDown = false;
	public static bool brakeDown = false;
	
	/// <summary>
	/// Amounts are unsigned magnitudes from 0 to 1; the direction comes from the flags.
	/// </summary>
	public static float vertAmount = 0f;
	public static float horzAmount = 0f;
	public static float throttleAmount = 0f;
	
	public static int frameCount = 0;
	
	public static bool isForward = true;
	
	public UISprite btnExit;
	public UISprite btnRestart;
    private void Start(){ self = this; }

	public static void hideControls(){

		if (self != null) {
            BatteryIndicator.Instance.StopAll();
		}
	}
	
	public void showControls(){
				
	}

	// Update is called once per frame
	void Update () {
	
		// Throttle and brake are cleared before the playing check, so they read false whenever the
		// game is not playing.
		throttleDown 	= false;
		brakeDown 		= false;
		
		vertAmount 		= 0f;
		horzAmount 		= 0f;
		throttleAmount 	= 0f;
		
		if (Menu_LevelSelect_NGUI.Instance.playing && Motorcycle_Controller.Instance!=null) {
			
			resetJoystickValues ();
			
			//KEYBOARD INPUT	
			if (Input.GetKeyDown (KeyCode.UpArrow)		|| Input.GetAxisRaw ("Vertical") 	> 0)		upDown = true;
			// GetKeyDown is true only on the press frame, so a held key is caught by the axis
			// test.
			if (Input.GetKeyDown (KeyCode.DownArrow) 	|| Input.GetAxisRaw ("Vertical") 	< 0)		downDown = true;			
			if (Input.GetKeyDown (KeyCode.LeftArrow) 	|| Input.GetAxisRaw ("Horizontal") 	< 0)		leftDown = true;
			if (Input.GetKeyDown (KeyCode.RightArrow) 	|| Input.GetAxisRaw ("Horizontal") 	> 0)		rightDown = true;
			
			if (Input.GetButton ("Jump"))		throttleDown = true;
			if (!Persistent.self.isMobile() && Input.GetButton ("Fire2"))		brakeDown = true;
			
			if (upDown || downDown) vertAmount = 1f;
			if (leftDown || rightDown) horzAmount = 1f;
			if (throttleDown) 	throttleAmount = 1f;
			// Braking also sets throttleAmount to 1, so readers must check brakeDown to tell
			// braking from throttle.
			if (brakeDown) 		throttleAmount = 1f;
			
			//	iOS INPUT
			if (Persistent.self.accelerometer) {
		        Vector3 dir = Input.acceleration.normalized;
				float hori = 0f, vert = 0f;

				float ZeroDeadZone					= 0.70f;
				float ZeroMoveHPadding				= 0.050f;
				float ZeroMoveDenominator			= 0.6f;
				float WalkMultiplier				= 2f;

				// Device tilted back: dir.y of -0.35 gives |(0.35/0.7)-1|*2 = 1. Values between
				// 0.70 and 0.75 leave vert at 0 as a dead band, and dir.y of -0.9 gives
				// (0.75-0.9)*2 = -0.3.
				if ((dir.y < 0) && (dir.z < 0))
				{
					if (Mathf.Abs(dir.y) <= ZeroDeadZone)
					{
						vert = Mathf.Abs((Mathf.Abs(dir.y) / ZeroDeadZone) - 1) * WalkMultiplier;
					}
					else if (Mathf.Abs(dir.y) >= ZeroDeadZone + ZeroMoveHPadding)
					{
						vert = (ZeroDeadZone + ZeroMoveHPadding + dir.y) * WalkMultiplier;
					}
				}
				else if ((dir.y < 0) && (dir.z > 0))
				{
					// Example: dir.y of -0.5 gives -(0.25+0.5)*2 = -1.5, which is clamped to -1
					// below.
					vert = -(1 - (ZeroDeadZone + ZeroMoveHPadding) + Mathf.Abs((Mathf.Abs(dir.y) / 1f) - 1)) * WalkMultiplier;
				}
				else if ((dir.y > 0) && (dir.z > 0))
				{
					vert = -1f;
				}
				else
				{
					vert = (1 - (ZeroDeadZone + ZeroMoveHPadding) + Mathf.Abs((Mathf.Abs(dir.y) / 1f) - 1)) * WalkMultiplier;
				}
				
				vert = Mathf.Clamp(vert, -1, 1);

				// If dir.x or dir.y is exactly 0, no case matches and hori stays 0. Example: dir.x
				// of -0.3 gives -0.3/0.6 = -0.5.
				if ((dir.y < 0) && (dir.x < 0))
				{
					hori = Mathf.Clamp((dir.x / ZeroMoveDenominator), -1, 0);
				}
				else if ((dir.y > 0) && (dir.x < 0))
				{
					hori = -1f;
				}
				else if ((dir.y > 0) && (dir.x > 0))
				{
					hori = 1f;
				}
				else if ((dir.y < 0) && (dir.x > 0))
				{
					hori = Mathf.Clamp((dir.x / ZeroMoveDenominator), 0, 1);
				}

				dir = new Vector3(hori, vert, 0);
				
				float thresh = 0.2f;
				
				if (dir.x < -thresh) 	leftDown = true;
				if (dir.x > thresh) 	rightDown = true;
				if (dir.y < -thresh) 	downDown = true;
				if (dir.y > thresh) 	upDown = true;
				
				
				
				// This replaces any 1 set by the keyboard with the tilt magnitude.
				if (leftDown || rightDown) horzAmount = Mathf.Abs(dir.x);
				if (upDown || downDown) vertAmount = Mathf.Abs(dir.y);
				
			}
			//	ANDROID/IOS ANALOGUE INPUT
			else if (Persistent.self.analogue) {
				
				float thresh = 0.2f;
				
				if (Joystick_NGUI.Instance) {
					if (Joystick_NGUI.Instance.PercentMovement.x < -thresh) 	leftDown = true;
					if (Joystick_NGUI.Instance.PercentMovement.x >  thresh) 	rightDown = true;
					if (Joystick_NGUI.Instance.PercentMovement.y < -thresh) 	downDown = true;
					if (Joystick_NGUI.Instance.PercentMovement.y >  thresh) 	upDown = true;
					
					{
						// Amounts change only past the threshold; otherwise the keyboard values
						// stay.
						if (Joystick_NGUI.Instance.PercentMovement.x < -thresh) 	horzAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.x);
						if (Joystick_NGUI.Instance.PercentMovement.x >  thresh) 	horzAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.x);
						if (Joystick_NGUI.Instance.PercentMovement.y < -thresh) 	vertAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.y);
						if (Joystick_NGUI.Instance.PercentMovement.y >  thresh) 	vertAmount = Mathf.Abs(Joystick_NGUI.Instance.PercentMovement.y);
					}
				}
			
			}
			
			if (Lever_3DNGUI.Instance != null && Lever_3DNGUI.Instance.PercentMovement.y > 0) {
				throttleDown 		= true;
				throttleAmount 	= getThrottleAmount();
			}
			
		}
		
		frameCount++;
				
	}
	
	/// <summary>
	/// Switching to forward is always allowed; switching to reverse works only on the ground.
	/// </summary>
	public static void SetGear(bool state)
	{
        if (Motorcycle_Controller.Instance.onGround || state)
        {
            isForward = state;
        }
	}
	
	public static void resetJoystickValues () {
		throttleAmount = 0f;
		
		horzAmount = 0f;
		vertAmount = 0f;
		
		throttleDown 	= false;
		brakeDown 		= false;

		upDown 			= false;
		downDown 		= false;
		leftDown 		= false;
		rightDown 		= false;
	}

	/// <summary>
	/// Maps lever y from the range -1..1 to 0..1. For example, y of 0.5 becomes 1.5*0.5 = 0.75.
	/// </summary>
	public static float getThrottleAmount () {
		float value = Lever_3DNGUI.Instance.PercentMovement.y;
		

		value++;
		value *= .5f;

		value = Mathf.Abs (value);
		return value;
	}

	/// <summary>
	/// hideControls checks self again and then stops the battery indicator.
	/// </summary>
	public static void clearMe() {
		if (self != null) {
			hideControls();	
		}
	}
}
