using UnityEngine;

[RequireComponent (typeof(Camera))]
public class CameraFollow2D : MonoBehaviour 
{
	public Transform camLookTarget;								// the object to track
	public GameObject camPosTarget;								// supplies position of tracker and yaw rotation
	public static CameraFollow2D self;
	public static Vector3 startPos, startAngle;
	/// <summary>
	/// Clears the static reference so the next instance's Start does not log a duplicate.
	/// </summary>
	public static void cleanup()
	{
		if (self!=null) self = null;
	}
	
	/// <summary>
	/// Static, so these values are shared by all instances and outlive this object until setCamPos
	/// reseeds them.
	/// </summary>
	static float targX, targY, targZ, followX, followY, followZ;
	
	public static float orbitOffset = 0.0F;
	/// <summary>
	/// -1 means idle. doChase counts it down once per frame.
	/// </summary>
	public static int orbitAutoResetCountdown = -1;				// used so there is a soft transition after same amount of time
	
	public static bool autoResetCam = false;					//  Setting that allows player to choose to always auto reset camera
	
	public static float camChaseHeight;							// height above target
	public static float chaseDistance = 3.0F;					// distance between cam and target position
	
	public bool isTracking()
	{
		if (camLookTarget==null) return false;
		if (!Menu_LevelSelect_NGUI.Instance.playing) return false;
	
		return true;
	}
	public bool isFollowing()
	{
		if ( (BodyTrigger.finish) || (Motorcycle_Controller.Instance.crashed) )
		{
			return false;
		}
		return true;
	}
	
	void Start() 
	{
		startPos = transform.position;
		startAngle = transform.eulerAngles;
		
		if (self != null) 
		{
			Debug.LogError("Don't dupe CameraFollow2D - " + name);
		}
											
		self = this;
	}
	
	float lerpYaw, lerpPitch;		// persist between frames
	bool mouseDown;
	bool lastMouseDown;
	float lastX;
	
	float lastTimeSinceStartup;
	float ignoreDeltaTime;
	
	[HideInInspector] public bool oldMode = true;
	
	public void oldUpdate()
	{
		if (camLookTarget!=null && camPosTarget!=null && Menu_LevelSelect_NGUI.Instance.playing) 
		{
			// Closes 3.6*deltaTime of the gap each frame, about 6% at 60 fps.
			float tracking = Time.deltaTime*3.6F;
		
			targX = camPosTarget.transform.position.x;
			targY = camPosTarget.transform.position.y;
			targZ = camPosTarget.transform.position.z;
		
			followX += (targX-followX)*tracking;
			followY += (targY-followY)*tracking;
			followZ += (targZ-followZ)*tracking;	
			
			// Keeps the camera from following below -7.
			if (followY<-7.0f) followY=-7.0F;
			if (targY<-7.0f) targY=-7.0F;			// clamp, under world getting into view
				
			transform.position = new Vector3(followX, followY, followZ);
		
			transform.LookAt(camLookTarget);
		}
	}
	
	/// <summary>
	/// -1 means no window is open. It counts down only while the button is up.
	/// </summary>
	int drag_lifted_countdown = -1;				// allows faster resettings of orbit position while player has released drag still
	
	public void checkOrbit()
	{
		mouseDown = Input.GetMouseButton(0);
		
		// disable rotation handling if player not in play rectangle
		if ( (Input.mousePosition.y < (Screen.height*0.50F) ) || (Input.mousePosition.y > (Screen.height*0.65F) ) ) mouseDown = false;
		
		if (!mouseDown) if (drag_lifted_countdown>-1) drag_lifted_countdown--;
		
		// Because the window is decremented first, a release right after a real drag skips this
		// reset.
		if (!mouseDown && lastMouseDown && (drag_lifted_countdown==-1) )
		{
			// end drag
			orbitOffset = 0.0F;
		}
		
		if (mouseDown && lastMouseDown)
		{
			// dragging
			float dragDist = Input.mousePosition.x - lastX;
			
			// Ignores moves of 4 px or less per frame. Each pixel turns the orbit by -0.5 degrees,
			// e.g. 20 px right gives -10.
			if (Mathf.Abs(dragDist)>4.0F)
			{
				orbitOffset += dragDist * -.5F;
				orbitAutoResetCountdown = 50;	// we just started dragging so cancel the reset countdown and start a new one		
				drag_lifted_countdown = 4;		// allow 4 frame window for drag to be reset - which only happens when player has stopped touching screen
			}
		}
		
		if (mouseDown) lastX = Input.mousePosition.x;
		
		lastMouseDown = mouseDown;
	}
	
	void LateUpdate() 
	{
		if (oldMode)
		{
			oldUpdate();
		}
		else
		{
			if (isFollowing()) doChase();
		
			if (isTracking() && !BodyTrigger.finish && !Motorcycle_Controller.Instance.crashed) 
			{
				if (Persistent.self.testing) // <- ensures functionality can only be used during development
				{
					checkOrbit();
				}
				// Cleared every tracked frame, so the next doChase always sees a zero offset.
				orbitOffset = 0.0F;	// override default drag behaviour

				doTracking();
			}			
		}
	
		// === Action buttons

		if (Input.GetKeyDown(KeyCode.Y) )
		{
			Debug.Log("CameraFollow2D - switching cam modes");
			oldMode = !oldMode;
		}
	}
	
	public void doTracking()
	{
		Vector3 a = transform.position;
		Vector3 b = camLookTarget.position;
		Vector3 delta = a - b;
		
		// Converts the horizontal direction from target to camera into a Unity yaw. Pitch comes
		// from the height against the full distance.
		float yaw = Mathf.Atan2(delta.z, delta.x) * Mathf.Rad2Deg * -1.0F - 90.0F;
		float pitch = Mathf.Atan2(delta.y, delta.magnitude) * Mathf.Rad2Deg;
			
		// Keeps yaw within 180 of lerpYaw so easing takes the short way, e.g. 170 to -170 becomes
		// 170 to 190.
		if ((yaw - lerpYaw) > 180.0F) yaw -= 360.0F;
		if ((yaw - lerpYaw) < -180.0F) yaw += 360.0F;
			
		lerpYaw += (yaw - lerpYaw) * Time.deltaTime * 2.0F;
		lerpPitch += (pitch - lerpPitch) * Time.deltaTime * 2.0F;
				
		lerpYaw = yaw;		// overridden
					
		// Pitch is eased at 2 per second; yaw is applied directly.
		transform.localEulerAngles = new Vector3(lerpPitch, lerpYaw, 0); 
	}
	
	public void doChase()
	{
		GameObject target = camPosTarget;
		
		if (camLookTarget!=null)
		{
			if (orbitAutoResetCountdown > -1)
			{
				orbitAutoResetCountdown--;
			
				if (orbitAutoResetCountdown==-1)
				{
					// Allow for option to either hold camera - or reset it after drag ends
					if (autoResetCam) orbitOffset = 0.0F;
					
					orbitAutoResetCountdown = -1;
				}
			}
			
			Vector3 cur = target.transform.position;
			
			// With target yaw 0 the angle is -90, giving offset (0, height, -chaseDistance), behind
			// on -Z.
			float angle = -target.transform.eulerAngles.y - 90.0F;
			angle += orbitOffset;
			
			Vector3 tar = new Vector3(Mathf.Cos(angle*Mathf.Deg2Rad)*chaseDistance, camChaseHeight, Mathf.Sin(angle*Mathf.Deg2Rad)*chaseDistance);
			
			Vector3 pos = cur + tar;
		 
			// Moves 3.5*deltaTime of the remaining gap each frame.
			transform.position = transform.position+((pos-transform.position)*(3.5F*Time.deltaTime));
		}
	}
	
	public static void instantUpdate()
	{
		if (self!=null)		// init checks
		{
			if (self.camPosTarget != null)
			{
				// Snaps 10 units behind the target and faces the look target, with no easing.
				self.transform.position = self.camPosTarget.transform.position + (self.camPosTarget.transform.forward*-10.0F);		// position fixup - swoops in from far away when switch back to cockpit view
			}
			if (self.camLookTarget != null) self.transform.LookAt(self.camLookTarget.transform);		// camera dir fixup /
		}
	}
	
	#region DEBUG
	
	/// <summary>
	/// Acts only in oldMode. It reseeds the follow values so oldUpdate does not ease in from a
	/// stale spot.
	/// </summary>
	public static void setCamPos()
	{
		if (self!=null)
		{
			if (self.oldMode)
			{
				self.gameObject.transform.position = startPos;
				self.gameObject.transform.localEulerAngles = startAngle;
				targX = startPos.x;
				targY = startPos.y;
				targZ = startPos.z;
				followX = targX;
				followY = targY;
				followZ = targZ;
			}
		}
	}
	#endregion
}
