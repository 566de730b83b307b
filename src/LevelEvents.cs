/*
 * Runs the scripted events of one level: hint messages for the tutorial levels, reverse-taxi
 * guidance, a warning for stopping outside the landing area, and timed or distance-based
 * malfunctions on some levels. LevelEnter resets the cockpit and the counters, and picks the
 * weather and free-fuel distance from the level id. It also sets IsInLevel, and without that flag
 * Update does nothing. Each frame, Update advances its timers and then runs each level's steps,
 * keyed by HintState. The Display helpers show a step's message once. The Remove helpers clear it,
 * advance the step and restart the delay timer, and LevelExit stops the whole sequence.
 */
using UnityEngine;

/// <summary>
/// A single scene component reached through the static Instance, so other scripts can call
/// LevelEnter, LevelExit and ReloadMsgAndAnim without holding a reference.
/// </summary>
public class LevelEvents : MonoBehaviour {
	
	/// <summary>
	/// Assigned in Awake, so it is null before this component wakes, and a second copy in the scene
	/// would replace the first.
	/// </summary>
	public static LevelEvents Instance;
	
	// General hint step in level - you need to be careful what this is, it's valuable!
	public int HintState
	{ get{ return _HintState; } private set{ _HintState = value; } }
	/// <summary>
	/// True while the "not in the landing area" warning is on the battery indicator's bottom line.
	/// Update sets it once and clears it when the condition ends or the reverse-taxi hints start.
	/// </summary>
	public bool SecondaryHintDisplay { get; private set; }
	
	/// <summary>
	/// Step of the reverse-taxi hint sequence, 0 to 4. Once it passes 4 the switch shows nothing
	/// more, until a reset while a reverse message is visible or the next LevelEnter.
	/// </summary>
	public int ReverseHintState
	{ get{ return _ReverseHintState; } private set{ _ReverseHintState = value; } }
	
	/// <summary>
	/// Set only inside LevelEnter's weather switch. For a level id outside 1 to 20, or when
	/// WeatherManager is missing, it keeps the value from the previous level.
	/// </summary>
	public float CurLevelFreeFuelDistance
	{ get{ return _CurLevelFreeFuelDistance; } private set{ _CurLevelFreeFuelDistance = value; } }
	
	//Current level
	private int CurLevelID;
	
	/// <summary>
	/// This timer and the next three only grow in Update while a level is in progress and no
	/// cutscene is running. Only LevelEnter sets them back to zero.
	/// </summary>
	private float TimeSinceLevelStart = 0;
	
	/// <summary>
	/// These are running totals, not unbroken spells. TimeOffGround &gt;= 3 means three seconds
	/// airborne in total since the level started, possibly spread over several hops.
	/// </summary>
	private float TimeOffGround = 0;
	private float TimeOnGround = 0;
	
	private float TimeDoorLocked = 0;
	
	// General hint step in level - you need to be careful what this is, it's valuable!
	private int _HintState = 0;
	// This should ensure the delay between each successive step is respected
	private float TimeSinceLastHintChange = 0;
	/// <summary>
	/// Stops DisplayMsgAndAnim from being called again every frame while a step waits for its
	/// completion condition.
	/// </summary>
	private bool HintDisplayed = false;
	// Determines if the current level is in progress
	private bool IsInLevel = false;
	
	/// <summary>
	/// Seconds the reverse-taxi sequence stays active after BodyTrigger stops asking for a reverse.
	/// It is set to 10 when the need appears and counts down only while the need is absent.
	/// </summary>
	private float ReverseHintTimeout = 0;
	private int _ReverseHintState = 0;
	/// <summary>
	/// Delay timer for the reverse sequence, kept apart from TimeSinceLastHintChange so the two
	/// sequences wait independently.
	/// </summary>
	private float TimeSinceLastHintChange_Reverse = 0;
	private bool ReverseHintDisplayed = false;
	
	private float _CurLevelFreeFuelDistance = 0.0f;
	/// <summary>
	/// Makes sure the level-2 twenty-second analytics check runs only once per attempt.
	/// </summary>
	private bool HasLv2Recorded20 = false;
	
	void Awake()
	{
		// No null check here; a later copy of this component would take over Instance.
		Instance = this;
	}
	
	/// <summary> Inits a new level and sets up environment </summary>
	public void LevelEnter()
	{
		// Regenerates the level first when DistanceFromDest exists, so the distance flags read by
		// Update start from the new layout.
		if( DistanceFromDest.Instance != null )
		{
		    DistanceFromDest.Instance.RegenLevel(); //. 	First we make sure the level is ready
		}
		// This id picks both the weather case below and the per-level branch in Update, so it must
		// be read before either runs.
		CurLevelID = Menu_LevelSelect_NGUI.Instance.currentLevelID; //.  	Then we get what level we are playin'
		IsInLevel = true; //. 	Then we mark the level as in progress
		HasLv2Recorded20 = false; //.	Set to false
		/// Reset necessary properties
		TimeSinceLevelStart = 0; //.	Reset value
		TimeSinceLastHintChange = 0; //.	Reset value
		// The next calls put the cockpit into its starting state: no fire, engine switch off and
		// unlocked, electrics on and unlocked, backlights off.
		CockpitManager.Instance.SetFireStrength(0.0f); //.	First make sure the fire circus is off
		SwitchManager.Instance.SetSwitch("engine", false, false); //.	Make sure the engines are off
		Persistent.self.engineStarted = false; //.	Same thing
		Motorcycle_Controller.Instance.EngineLockedOff = false; //.	Same thing
		CockpitManager.Instance.electricStateLocked = false; //.	Same thing
		SwitchManager.Instance.SetSwitch("electric", true, false); //.	Same thing
		SwitchManager.Instance.SetSwitch("backlights", false, false); //.	Make sure backlights off
		TimeOffGround = 0; //.			Reset value
		TimeOnGround = 0; //.			Reset value
		TimeDoorLocked = 0; //.			Reset value
		HintState = 0; //.			Reset value
		HintDisplayed = false; //.			Reset value
		SecondaryHintDisplay = false; //. Reset value
		ReverseHintDisplayed = false; //. Reset value
		ReverseHintState = 0; //. 	Reset value
		ReverseHintTimeout = 0; //. Reset value
		if( Lever_3DNGUI.Instance != null )
		{
			Lever_3DNGUI.Instance.SetControlLock(true); //. 	Fix for the plane anomaly where it moves forward constantly!
			Lever_3DNGUI.Instance.ResetPosition(); //. 	Reset throttle
		}
		// Unlike Lever_3DNGUI, both gear sticks are used without a null check, so they must exist
		// in every level scene.
		GearStick_LandingGear3D.Instance.ResetPosition(); //. 	Reset gear up/down lever
		GearStick_DrivingGear3D.Instance.ResetPosition(); //. 	Reset driving gear
		// Depending on the level, we also select the weather
		if( WeatherManager.Instance != null ) {
			// Each level id sets the weather and that level's free-fuel distance. Ids 1 to 20 have
			// cases; any other id leaves both untouched.
			switch( CurLevelID ) {
				case 1: // FLORIDIA
				{
					WeatherManager.Instance.SetWeather(1.0f, false, 0, 0);
					CurLevelFreeFuelDistance = 6000.0f;
				}
				break;
				case 2: // UK
				{
					WeatherManager.Instance.SetWeather(0.8f, false, 0, 0);
					CurLevelFreeFuelDistance = 5000.0f;
				}
				break;
				case 3: // SARDINIA
				{
					WeatherManager.Instance.SetWeather(0.3f, true, 0.2f, 0);
					CurLevelFreeFuelDistance = 4000.0f;
				}
				break;
				case 4: // ICELAND
				{
					WeatherManager.Instance.SetWeather(0.8f, false, 0, 0);
					CurLevelFreeFuelDistance = 5000.0f;
				}
				break;
				case 5: // NEW ZEALAND
				{
					WeatherManager.Instance.SetWeather(0.8f, true, 0.2f, 0.1f);
					CurLevelFreeFuelDistance = 6000.0f;
				}
				break;
				case 6: // CATANIA
				{
					WeatherManager.Instance.SetWeather(0.7f, true, 0.7f, 0.2f);
					CurLevelFreeFuelDistance = 4000.0f;
				}
				break;
				case 7: // WELLINGTON
				{
					WeatherManager.Instance.SetWeather(0.3f, true, 1, 0.3f);
					CurLevelFreeFuelDistance = 2000.0f;
				}
				break;
				case 8: // RIJEKA
				{
					WeatherManager.Instance.SetWeather(0.3f, true, 1, 0.3f);
					CurLevelFreeFuelDistance = 4000.0f;
				}
				break;
				case 9: // NORWAY
				{
					WeatherManager.Instance.SetWeather(0.8f, false, 0, 0);
					CurLevelFreeFuelDistance = 5000.0f;
				}
				break;
				case 10: // SALZBURG
				{
					WeatherManager.Instance.SetWeather(0.9f, false, 0, 0);
					CurLevelFreeFuelDistance = 4000.0f;
				}
				break;
				case 11: // CALIFORNIA
				{
					WeatherManager.Instance.SetWeather(1.0f, false, 0, 0);
					CurLevelFreeFuelDistance = 6000.0f;
				}
				break;
				case 12: // Milan - Venice
				{
					WeatherManager.Instance.SetWeather(1.0f, false, 0, 0);
					CurLevelFreeFuelDistance = 3000.0f;
				}
				break;
				case 13: // Australian Outback
				{
					WeatherManager.Instance.SetWeather(0.8f, false, 0, 0);
					CurLevelFreeFuelDistance = 40000.0f;
				}
				break;
				case 14: // Libya, Malta
				{
					WeatherManager.Instance.SetWeather(0.3f, false, 0, 0);
					CurLevelFreeFuelDistance = 4000.0f;
				}
				break;
				case 15: // Norway Winter
				{
					WeatherManager.Instance.SetWeather(0.3f, true, 0.2f, 0);
					CurLevelFreeFuelDistance = -14000.0f;
				}
				break;
				case 16: // Vineyard Of The Moon
				{
					WeatherManager.Instance.SetWeather(0.8f, false, 0, 0);
					CurLevelFreeFuelDistance = 3000.0f;
				}
				break;
				case 17: // Gozo, Norway
				{
					WeatherManager.Instance.SetWeather(0.7f, false, 0, 0);
					CurLevelFreeFuelDistance = 5000.0f;
				}
				break;
				case 18: // Corse Night
				{
					WeatherManager.Instance.SetWeather(0.7f, true, 0.3f, 0);
					CurLevelFreeFuelDistance = 3000.0f;
				}
				break;
				case 19: // Sicily Night
				{
					WeatherManager.Instance.SetWeather(0.3f, true, 0.5f, 0.2f);
					CurLevelFreeFuelDistance = 5000.0f;
				}
				break;
				case 20: // SomeWhere Wild
				{
					WeatherManager.Instance.SetWeather(1.0f, false, 0, 0);
					CurLevelFreeFuelDistance = 10000.0f;
				}
				break;
				default:
					break;
			}
		}
		// If we are using the touch control system, we should display the control set cutaway
		if( !Persistent.self.accelerometer && !Persistent.self.analogue ) {
			// With touch controls, a player with eight or more chain crashes gets
			// ShowControlSelection called with 3 instead of 0.
			if(Persistent.self.totalChainCrashes >= 8){
				ControlSelection_Manager.Instance.ShowControlSelection(true, 3);
			}else
				ControlSelection_Manager.Instance.ShowControlSelection(true, 0);
		}
		
	}
	
	/// <summary> Exits the level, and performs cleanup activities </summary>
	public void LevelExit()
	{
		// Unpauses first, then clears IsInLevel. From the next frame on, Update returns at once
		// and no further hint or malfunction runs.
		Persistent.self.TogglePause(false);
		
		IsInLevel = false;
		DistanceFromDest.Instance.NearLevelEnd = false;
		IntroTopDarken.Instance.EndOfTween();
		BatteryIndicator.Instance.StopAll();
		BatteryIndicator.Instance.ForceStopAllAnim();
		SoundHandler.StopAllSounds();
	}
	
	/// <summary> Displays a message on battery indicator, for reverse taxi. Informs about required action </summary>
	private void DisplayMsgAndAnimR( string msg, int animID )
	{
		// Writes the reverse-taxi message and, for a non-negative animID, starts that indicator
		// animation. The flag set afterwards stops Update from calling this again for the same
		// step.
		BatteryIndicator.Instance.DisplayMsg(msg, true);
		if( animID >= 0 ) BatteryIndicator.Instance.MultiStepAnim(animID, true, true);
		ReverseHintDisplayed = true;
	}
	
	/// <summary> Removes and resets all message set by DisplayMsgAndAnim </summary>
	private void RemoveMsgAndAnimR( int animID )
	{
		// Clears the top message and the step's animation, then moves the reverse sequence on.
		// Resetting the reverse timer makes the next step wait its own minimum delay.
		BatteryIndicator.Instance.StopTop(true);
		if( animID >= 0 ) BatteryIndicator.Instance.MultiStepAnim(animID, false, true);
		ReverseHintState++;
		TimeSinceLastHintChange_Reverse = 0;
		ReverseHintDisplayed = false;
	}
	
	/// <summary> Displays a message on battery indicator. Informs about required action </summary>
	private void DisplayMsgAndAnim( string msg, int animID )
	{
		// Messages use colour tags such as [FF0000], each closed by [-]. An animID below zero
		// means the step has text only.
		BatteryIndicator.Instance.DisplayMsg(msg, true);
		if( animID >= 0 ) BatteryIndicator.Instance.MultiStepAnim(animID, true, true);
		HintDisplayed = true;
	}
	
	/// <summary> Displays a message and multiple animations on battery indicator. Informs about required action </summary>
	private void DisplayMsgAndAnim( string msg, int[] animID )
	{
		// Array form for steps that highlight several controls at once. Negative entries are
		// skipped, so a mix of valid and -1 ids works.
		BatteryIndicator.Instance.DisplayMsg(msg, true);
		foreach( int i in animID ) {
			if( i >= 0 ) BatteryIndicator.Instance.MultiStepAnim(i, true, true);
		}
		HintDisplayed = true;
	}
	
	/// <summary> Enables second action required for next step </summary>
	public void ReloadMsgAndAnim()
	{
		// Reset primary battery message and animation sets
		BatteryIndicator.Instance.StopTop(true);
		// Clears the message and every animation but leaves HintState alone. Because HintDisplayed
		// drops to false and the timer restarts, Update shows the same step again once its delay
		// passes.
		BatteryIndicator.Instance.ForceStopAllAnim();
		// Reset level events step
		TimeSinceLastHintChange = 0;
		HintDisplayed = false;
	}
	
	/// <summary> Removes and resets all message set by DisplayMsgAndAnim </summary>
	private void RemoveMsgAndAnim( int animID )
	{
		BatteryIndicator.Instance.StopTop(true);
		if( animID >= 0 ) BatteryIndicator.Instance.MultiStepAnim(animID, false, true);
		// The only way most tutorial steps advance. Restarting TimeSinceLastHintChange makes the next step
		// wait its own delay.
		HintState++;
		TimeSinceLastHintChange = 0;
		HintDisplayed = false;
	}
	
	/// <summary> Removes and resets all message and animations set by DisplayMsgAndAnim </summary>
	private void RemoveMsgAndAnim( int[] animID )
	{
		// Each animation started by the matching array overload is stopped. HintState advances by
		// one, no matter how many ids were passed.
		BatteryIndicator.Instance.StopTop(true);
		foreach( int i in animID ) {
			if( i >= 0 ) BatteryIndicator.Instance.MultiStepAnim(i, false, true);
		}
		HintState++;
		TimeSinceLastHintChange = 0;
		HintDisplayed = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Only change this, as it is important that it be carefully managed! Makes for a more engaging tutorial too
		if( !IsInLevel || CameraFollow.Instance.CutsceneMode) return;
		// One frame's delta is read once and added to every timer, so all of them advance by the
		// same amount this frame.
		float deltaTime = Time.deltaTime;
		TimeSinceLevelStart += deltaTime;
		TimeSinceLastHintChange += deltaTime;
		TimeSinceLastHintChange_Reverse += deltaTime;
		// The on-ground and off-ground timers split each frame between them; the door timer runs
		// alongside them.
		TimeOffGround += !Motorcycle_Controller.Instance.onGround ? deltaTime : 0;
		TimeOnGround += Motorcycle_Controller.Instance.onGround ? deltaTime : 0;
		TimeDoorLocked += Motorcycle_Controller.Instance.isDoorLocked ? deltaTime : 0;
		// The reverse sequence runs while a reverse is needed or the 10-second grace period lasts.
		// Being inside the landing area suppresses it entirely.
		if( ( BodyTrigger.self.NeedToReverse || ReverseHintTimeout > 0 ) && !BodyTrigger.inLandingArea )
		{
			// On the first frame of a new reverse need, this starts the grace period and removes
			// the landing-area warning, so the two messages don't overlap.
			if( BodyTrigger.self.NeedToReverse && ReverseHintTimeout <= 0 )
			{
				ReverseHintTimeout = 10;
				SecondaryHintDisplay = false; BatteryIndicator.Instance.StopBot(10, true);
			}
			// The countdown pauses while the need persists. Once the need clears, about ten
			// seconds of frames pass before the sequence stops. Example: at 60 fps,
			// ReverseHintTimeout reaches zero after about 600 frames.
			if( ReverseHintTimeout > 0 && !BodyTrigger.self.NeedToReverse ) ReverseHintTimeout -= deltaTime;
			// A return inside this switch exits Update for the whole frame. While a reverse step
			// waits out its delay, the landing-area check and the level hints below are skipped
			// too.
			switch( ReverseHintState )
			{
				case 0:
				{
					if( TimeSinceLastHintChange_Reverse < 0.5f ) return;
					if( !ReverseHintDisplayed )
					{
						DisplayMsgAndAnimR("[000000]" + "The plane is not facing the runway, you'll need to taxi the plane into position!"+"\n\n"+
							          		"[FF0000]Put the driving gear into reverse!" + "[-]" + "[-]", 2);
					}
					// Advances as soon as ControlHandler reports the driving gear out of forward.
					if( !ControlHandler.isForward ) RemoveMsgAndAnimR(2);
				}
				break;
				case 1:
				{
					if( TimeSinceLastHintChange_Reverse < 0.5f ) return;
					if( !ReverseHintDisplayed )
					{
						DisplayMsgAndAnimR("[000000]"+
									"[FF0000]Switch to camera 3" + "[-]" + " to switch to the back of plane viewpoint!" + "[-]", 17);
					}
					// Time-based: the camera tip stays for five seconds whether or not the player
					// switches camera.
					if( TimeSinceLastHintChange_Reverse > 5 ) RemoveMsgAndAnimR(17);
				}
				break;
				case 2:
				{
					// Steps 2 and 3 only need a quarter second between them. Step 2 advances once
					// the engine is running, and step 3 once the throttle is at least 0.2.
					if( TimeSinceLastHintChange_Reverse < 0.25f ) return;
					if( !ReverseHintDisplayed )
					{
						DisplayMsgAndAnimR("[FF0000]"+"Start the plane engines!"+"[-]", 0);
					}
					// This is a hint on how to start the engine. May be enough to display from the start really
					if( Persistent.self.engineStarted ) RemoveMsgAndAnimR(0);
					
				}
				break;
				case 3:
				{
					if( TimeSinceLastHintChange_Reverse < 0.25f ) return;
					if( !ReverseHintDisplayed )
					{
						DisplayMsgAndAnimR(
									"[000000]"+"[FF0000]Slowly increase the throttle"+"[-]"+" to taxi the plane in the direction which the driving gear is set to!"+"[-]", -1);
					}
					if(Lever_3DNGUI.Instance.PercentMovement.y >= 0.2f) RemoveMsgAndAnimR(-1);
					
				}
				break;
				case 4:
				{
					// Waits four seconds after the throttle step. It then advances after five
					// seconds or as soon as the gear is back in forward, whichever comes first.
					if( TimeSinceLastHintChange_Reverse < 4 ) return;
					if( !ReverseHintDisplayed )
					{
						DisplayMsgAndAnimR(
									"[000000]"+"Slide the driving gear back into forward gear " + "[228822]when ready" + "[-]" + " to go forward again!"+"[-]", 14);
					}
					if( TimeSinceLastHintChange_Reverse > 5 || ControlHandler.isForward ) RemoveMsgAndAnimR(14);
					
				}
				break;
				default:
					break;
			}
		}
		else if( ReverseHintDisplayed )
		{
			// Runs only when a reverse message is currently visible, and restarts the sequence
			// from step 0. If the sequence ends between messages, ReverseHintState keeps its
			// value.
			ReverseHintTimeout = 0;
			ReverseHintState = 0; ReverseHintDisplayed = false;
			BatteryIndicator.Instance.StopAll(); BatteryIndicator.Instance.ForceStopAllAnim();
		}
		// Stopped near the destination, on the ground, outside the landing area and at 100 or less
		// forward speed. A locked-off engine can't taxi out of this, so it counts as a crash.
		if( DistanceFromDest.Instance.SuperNearLevelEnd && Motorcycle_Controller.Instance.onGround && !BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.forwardSpeed <= 100.0f )
		{
			if(Motorcycle_Controller.Instance.EngineLockedOff)
			{
				// The crash reason is stored before OnCrash and LevelCrash run, so those calls can
				// read it.
				Persistent.self.crash_reason = Persistent.self.CRASH_REASON_NOMOVEGROUND;
				Motorcycle_Controller.Instance.OnCrash();
				Menu_LevelSelect_NGUI.Instance.LevelCrash();
			}
			else
			{
				// Shows the taxi warning only once per spell. It is cleared when any part of the
				// condition stops holding.
				if( !SecondaryHintDisplay )
				{
					BatteryIndicator.Instance.DisplayMsg("[FF0000]"+"You are not in the landing area! "+
					                                 "Taxi the plane to the runway marked with lights!"+"[-]", false, false, 0, 10);
					SecondaryHintDisplay = true;
				}
			}
		}
		else if( SecondaryHintDisplay ) { SecondaryHintDisplay = false; BatteryIndicator.Instance.StopBot(10, true); }
		// Levels 1 to 4 run their steps only when the tutorial is enabled. Levels 5, 8, 14, 16 and
		// 18 run their events regardless, and every other id falls to the joystick hint in
		// default.
		switch( CurLevelID )
		{
			case 1: // Tutorial 1
			{
				if( Persistent.self.tutorialEnabled )
				{
					switch( HintState )
					{
						case 0:
						{
							// The first step also waits until the intro darkening finishes, so the
							// text doesn't appear under it.
							if( TimeSinceLastHintChange < 0.2f || IntroTopDarken.Instance.IsActive ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "We're flying to the nearby airport, it's just a " + "[FF0000]short flight straight ahead" + "[-]" +
									          " to get you started!"+"[-]", -1);
							}
							// Purely timed: the welcome text stays for four seconds after it is
							// first allowed to show.
							if( TimeSinceLastHintChange >= 4 ) RemoveMsgAndAnim(-1);
							break;
						}
						case 1:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "When you're ready to begin!" + "\n\n" +
									          "[FF0000]"+"Tap the ignition to start the plane engine."+"[-]" + "[-]", 0);
							}
							// Each of the next steps waits 0.3 seconds, then advances only when
							// the player does what it asks: start the engine, lock the door, push
							// the throttle past 0.2.
							if( Persistent.self.engineStarted ) RemoveMsgAndAnim(0);
							break;
						}
						case 2:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "Next " + "[FF0000]"+"activate the cabin door lock."+"[-]" + "[-]", 7);
							}
							if( Motorcycle_Controller.Instance.isDoorLocked ) RemoveMsgAndAnim(7);
							break;
						}
						case 3:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "Now we can start moving the plane!" + "\n\n" +
									          "[FF0000]"+"Slide the engine throttle upwards."+"[-]" + "[-]", 1);
							}
							if( Lever_3DNGUI.Instance.PercentMovement.y > 0.2f ) RemoveMsgAndAnim(1);
							break;
						}
						case 4:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"
									          + "This is the " + "[3F9F22]"+"speedometer"+"[-]" + "!" + "\n\n"
									          + "It shows the " + "[FF0000]"+"current speed of the plane."+"[-]" + "[-]", 15);
							}
							// The speedometer and altimeter steps are timed. Each shows for 3.6
							// seconds from the step's start.
							if( TimeSinceLastHintChange >= 3.6f ) RemoveMsgAndAnim(15);
							break;
						}
						case 5:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"
									          + "This is the " + "[3F9F22]"+"altimeter"+"[-]" + "!" + "\n\n"
									          + "It shows the " + "[FF0000]"+"plane altitude"+"[-]" + "[-]", 16);
							}
							if( TimeSinceLastHintChange >= 3.6f ) RemoveMsgAndAnim(16);
							break;
						}
						case 6:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							// The text and animation depend on the control type: 3 for tilt, 21
							// for joystick. Removal passes both ids because either one may be
							// running.
							if( Persistent.self.accelerometer )
							{
								if( !HintDisplayed )
								{
									DisplayMsgAndAnim("[000000]"
								          + "[FF0000]"+"Tilt your device back" +  "[-]" + " when the " + "[3F9F22]"+"speedometer"+"[-]"
										  + " reaches " + "[FF0000]"+"160 knots" + "!" + "[-]" + "[-]", 3);
								}
							}
							else
							{
								if( !HintDisplayed )
								{
									DisplayMsgAndAnim("[000000]"
								          + "[FF0000]"+"Pull the joystick down" +  "[-]" + " when the " + "[3F9F22]"+"speedometer"+"[-]"
										  + " reaches " + "[FF0000]"+"160 knots" + "!" + "[-]" + "[-]", 21);
								}
							}
							// Counts as a takeoff only when the plane is airborne and altitude is
							// at least 25.
							if( !Motorcycle_Controller.Instance.onGround && Motorcycle_Controller.Instance.altitude >= 25 )
							{
								RemoveMsgAndAnim(new int[2]{3,21});
							}
							break;
						}
						case 7:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( Persistent.self.accelerometer )
							{
								if( !HintDisplayed )
								{
									DisplayMsgAndAnim("[000000]"+
									          "Great job!" + "\n\n" + 
												  "Keep tilting back until you reach a safe altitude of atleast "+
									          "[FF0000]"+
									          "1000 feet"+"[-]"+
									          "!" + "[-]", -1);
								}
							}
							else
							{
								if( !HintDisplayed )
								{
									DisplayMsgAndAnim( "[000000]" +
									          "Great job!" + "\n\n" + 
												  "Keep pulling down until you reach a safe altitude of atleast "+
									          "[FF0000]"+
									          "1000 feet"+"[-]"+
									          "!" + "[-]", -1);
								}
							}
							// Advances when altitude passes 250, or early when the destination is
							// near, so a short flight doesn't leave this text on screen.
							if( Motorcycle_Controller.Instance.altitude > 250 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(-1);
							break;
						}
						case 8:
						{
							// When NearLevelEnd becomes true, steps 8 and 9 skip their delays and
							// remove themselves on the frame they are reached. Steps 7 to 10 then
							// clear at about one per frame, with no text lingering.
							if( TimeSinceLastHintChange < 0.5f && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "[FF0000]"+"Raise the landing gear!" + "[-]" + "\n\n" + 
												  "Leaving it lowered during flight will slow the plane!"
									          , 4);
							}
							// Needs the landing gear lever fully up and at least 4.6 seconds on
							// screen, unless the destination is already near.
							if( (GearStick_LandingGear3D.Instance.PercentMovement.y >= 1.0f && TimeSinceLastHintChange > 4.6f ) || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(4);
							break;
						}
						case 9:
						{
							if( TimeSinceLastHintChange < 2 && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"
									          + "For this flight we're " +
									          "[FF0000]"+"flying to the island up ahead"+"[-]"+"."+"[-]", -1);
							}
							if( TimeSinceLastHintChange > 10 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(-1);
							break;
						}
						case 10:
						{
							// A silent gate: no message is shown, and the tutorial stays here
							// until the plane nears the destination.
							if( !DistanceFromDest.Instance.NearLevelEnd ) return;
							RemoveMsgAndAnim(-1);
							break;
						}
						case 11:
						{
							if( TimeSinceLastHintChange < 1 ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "[FF0000]"+"Approaching landing zone!"+"[-]" + "\n\n" +
									          "Slow the plane to the " + "[289A4A]"+"green"+"[-]" + " zone on the speedometer!"+"[-]", 5);
							}
							// Advances when the throttle drops below 0.4, or skips ahead if the
							// plane has already landed in the landing area.
							if( Lever_3DNGUI.Instance.PercentMovement.y < 0.4f || ( BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(5);
							break;
						}
						case 12:
						{
							if( TimeSinceLastHintChange < 0.5f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "[FF0000]"+"Lower the landing gear" + "[-]" +
									          " in preperation for landing!" + "[-]", 6);
							}
							if( Motorcycle_Controller.Instance.isLandingGearDown || ( BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(6);
							break;
						}
						case 13:
						{
							// Shown only very close to the destination. It clears when altitude
							// falls to 250 or the plane is on the ground in the landing area.
							if( !DistanceFromDest.Instance.SuperNearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "Your altitude is too high for landing! " + 
									          "[FF0000]"+"Lower your altitude to atleast 1000 feet!"+"[-]" + "[-]", -1);
							}
							if( Motorcycle_Controller.Instance.altitude <= 250 || ( BodyTrigger.inLandingArea && Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(-1);
							break;
						}
						case 14:
						{
							// The final instruction waits until the plane is on the ground inside
							// the landing area. Switching the engine off moves HintState past the
							// last case, so no more hints show.
							if( TimeSinceLastHintChange < 1 || !Motorcycle_Controller.Instance.onGround || !BodyTrigger.inLandingArea ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "When the plane has " + "[FF0000]"+"stopped on the runway"+"[-]" +
									          " stop the engine to end the level!" + "[-]", 0);
							}
							if( !Persistent.self.engineStarted ) RemoveMsgAndAnim(0);
							break;
						}
						default:
							break;
					}
				}
				break;
			}
			case 2: // Tutorial 2
			{
				// Runs whether or not the tutorial is enabled. Example: at 20.01 seconds with
				// TimeOnGround at 18.5, 18.5 >= 18.01, so the event is logged. Two seconds off the
				// ground by then prevents it.
				if( TimeSinceLevelStart >= 20f && !HasLv2Recorded20 )
				{
					// Record 20 seconds, once!
					HasLv2Recorded20 = true;
					if( TimeOnGround >= ( TimeSinceLevelStart - 2.0f ) )
					{
						GoogleAnalytics.Instance.LogEvent("20s takeoff level 2", "Player took longer than 20 seconds to take off!", string.Empty, 0);
					}
				}
				// Level 2's steps, each repeating a step from level 1 for players who have only
				// seen it once.
				if( Persistent.self.tutorialEnabled )
				{
					switch( HintState )
					{
						case 0:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "Use what you've learned from your first flight to " +
									          "[FF0000]"+"start the plane and take off"+"[-]"+"!"+"[-]", -1);
							}
							if( Lever_3DNGUI.Instance.PercentMovement.y >= 0.1f) RemoveMsgAndAnim(-1);
							break;
						}
						case 1:
						{
							if( TimeSinceLastHintChange < 0.3f && !Persistent.self.accelerometer && Persistent.self.neverCompletedLevelWithJoystick) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "You're now using " + "[FF0000]"+"Joystick"+"[-]" + " controls!"+ "\n\n" +
									          "Pull the Joystick down to takeoff!"+"[-]", 21);
							}
							if( TimeSinceLastHintChange >= 6f || Persistent.self.accelerometer || !Persistent.self.neverCompletedLevelWithJoystick) RemoveMsgAndAnim(21);
							break;
						}
						case 2:
						{
							// The two-second delay applies only while airborne and away from the
							// destination. On the ground the GPS tip can appear after the previous
							// step without waiting.
							if( TimeSinceLastHintChange < 2 && ( !Motorcycle_Controller.Instance.onGround ) && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" +
								               	"[FF0000]"+"Follow the GPS arrow"+"[-]" + " to reach your destination." + "\n\n" + "\n\n" +"[-]", new int[2]{9, 18});
							}
							// The GPS tip, like the distance and altitude tips after it, clears
							// after eight seconds, or at once when the destination is near.
							if( TimeSinceLastHintChange > 8 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(new int[2]{9,18});
							break;
						}
						case 3:
						{
							if( TimeSinceLastHintChange < 2 && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "This is the " + "[FF0000]"+"distance"+"[-]" + " from the destination airport."+"[-]", 19);
							}
							if( TimeSinceLastHintChange > 8 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(19);
							break;
						}
						case 4:
						{
							if( TimeSinceLastHintChange < 2 && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "This is the " + "[FF0000]"+"altitude"+"[-]" + " of the plane."+"[-]", 20);
							}
							if( TimeSinceLastHintChange > 8 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(20);
							break;
						}
						default:
							break;
					}
				}
				break;
			}
			case 3: // Tutorial 3
			{
				if( Persistent.self.tutorialEnabled )
				{
					switch( HintState )
					{
						case 0:
						{
							if( TimeSinceLastHintChange < 0.3f && !CockpitManager.Instance.isBacklightsEnabled ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "For night flights you'll need to turn the cockpit lighting on! " +
									          "[228822]"+"Tap the backlight switch!"+"[-]"+"[-]", 23);
							}
							if( CockpitManager.Instance.isBacklightsEnabled ) RemoveMsgAndAnim(23);
							break;
						}
						case 1:
						{
							// Same joystick hint as in level 2: only first-time joystick users see
							// it for up to six seconds.
							if( TimeSinceLastHintChange < 0.3f && !Persistent.self.accelerometer && Persistent.self.neverCompletedLevelWithJoystick) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "You're now using " + "[FF0000]"+"Joystick"+"[-]" + " controls!"+ "\n\n" +
									          "Pull the Joystick down to takeoff!"+"[-]", 21);
							}
							if( TimeSinceLastHintChange >= 6f || Persistent.self.accelerometer || !Persistent.self.neverCompletedLevelWithJoystick) RemoveMsgAndAnim(21);
							break;
						}
						case 2:
						{
							// The camera tips show for 11 and then 9 seconds, and both clear as
							// soon as the destination is near.
							if( TimeSinceLastHintChange < 0.5f && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" +
								               	"The plane is equiped with cameras to give extra vision around the plane." + "\n\n" +
								               	"[228822]"+"These buttons switch between camera viewpoints!"+"[-]" + "[-]", 13);
							}
							if( TimeSinceLastHintChange > 11 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(13);
							break;
						}
						case 3:
						{
							if( TimeSinceLastHintChange < 0.5f && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" +
								               	"Additional viewpoints can be helpful with " + "[FF0000]"+"landing"+"[-]" + ", " +
									          	"[FF0000]"+"turning"+"[-]" + " or " +
								               	"[FF0000]"+"reversing"+"[-]" + " on the ground (taxiing)" + "[-]", -1);
							}
							if( TimeSinceLastHintChange > 9 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(-1);
							break;
						}
						default:
							break;
					}
				}
				break;
			}
			case 4: // Tutorial 4
			{
				if( Persistent.self.tutorialEnabled )
				{
					switch( HintState )
					{
						case 0:
						{
							// In level 4 the ground taxiing steps only wait their delay on the
							// ground and away from the destination. Once the plane has been
							// airborne for three seconds in total while currently off the ground,
							// each step clears itself.
							if( TimeSinceLastHintChange < 0.5f && !DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" + ""+
									          "The plane is not facing the runway, you'll need to taxi the plane into position!"+"\n\n"+
							          		"[FF0000]" + "Put the driving gear into reverse!" + "[-]" + "[-]", 2);
							}
							if( !ControlHandler.isForward || DistanceFromDest.Instance.NearLevelEnd || ( TimeOffGround >= 3 && !Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(2);
							break;
						}
						case 1:
						{
							if( TimeSinceLastHintChange < 0.5f && !DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" + ""+
									          "[FF0000]" + "Switch to camera 3" + "[-]" + " to switch to the back of plane viewpoint!" + "[-]", 17);
							}
							// Advances when camera 3 is active, read from DockToCameraPoint.
							if( DockToCameraPoint.Instance.CurActiveCam == 3 || ( TimeOffGround >= 3 && !Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(17);
							break;
						}
						case 2:
						{
							// Steps 2 and 3 wait one second each. Starting the engine or pushing
							// the throttle to 0.2 moves them on, as do the level-end and airborne
							// escapes.
							if( TimeSinceLastHintChange < 1 && !DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[FF0000]" + "Start the plane engines!" + "[-]", 0);
							}
							if( Persistent.self.engineStarted || DistanceFromDest.Instance.NearLevelEnd || ( TimeOffGround >= 3 && !Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(0);
							break;
						}
						case 3:
						{
							if( TimeSinceLastHintChange < 1 && !DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "[FF0000]" + "Slowly increase the throttle" + "[-]" + " to taxi the plane in the direction which the driving gear is set to!" + "[-]", 1);
							}
							if(Lever_3DNGUI.Instance.PercentMovement.y >= 0.2f || DistanceFromDest.Instance.NearLevelEnd || ( TimeOffGround >= 3 && !Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(1);
							break;
						}
						case 4:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							// Only analogue-control players see the runway alignment tip. Everyone
							// else advances straight away through the RemoveMsgAndAnim(-1) call in
							// the else branch.
							if( Persistent.self.analogue )
							{
								if( !HintDisplayed )
								{
									DisplayMsgAndAnim("[000000]"+
									          "Pull the " + "[FF0000]"+"joystick" + "[-]" + " to align the plane with the runway" + "[-]", 22);
								}
							}
							else RemoveMsgAndAnim(-1);
							if( TimeSinceLastHintChange >= 5 ) RemoveMsgAndAnim(22);
							break;
						}
						case 5:
						{
							// The four-second wait is lifted once the plane is airborne or near
							// the destination. Step 5 then clears after 14 seconds or through the
							// usual escapes.
							if( TimeSinceLastHintChange < 4 && !DistanceFromDest.Instance.NearLevelEnd && Motorcycle_Controller.Instance.onGround ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "Slide the driving gear back into forward gear " + "[228822]when ready" + "[-]" + " to go forward again!" + "[-]", 14);
							}
							if( TimeSinceLastHintChange > 14 || DistanceFromDest.Instance.NearLevelEnd || ( TimeOffGround >= 3 && !Motorcycle_Controller.Instance.onGround ) ) RemoveMsgAndAnim(14);
							break;
						}
						case 6:
						{
							// Holds the sequence until the plane leaves the ground, then moves on
							// with no message.
							if( Motorcycle_Controller.Instance.onGround ) return;
							RemoveMsgAndAnim(-1);
							break;
						}
						case 7:
						{
							// The fuel tip appears 15 seconds after takeoff, or at once near the
							// destination. It clears after 23 seconds from the step's start.
							if( TimeSinceLastHintChange < 15 && !DistanceFromDest.Instance.NearLevelEnd ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" +
								               	"[FF0000]" + "Watch your fuel!" + "[-]" + "\n\n" +
									          	"Check out the " + "[0096EF]"+"help menu" + "[-]" + " for tips on keeping your fuel consumption low!" + "[-]", -1);
							}
							if( TimeSinceLastHintChange > 23 || DistanceFromDest.Instance.NearLevelEnd ) RemoveMsgAndAnim(-1);
							break;
						}
						default:
							break;
					}
				}
				break;
			}
			case 5: // New Zealand Windy Level
			{
				// Windy, remember to keep obstacles in mind!
				switch( HintState )
				{
					// A single windy-weather warning. It shows after 0.3 seconds and is removed
					// after five, then HintState 1 has no case.
					case 0:
					{
						// Advise player to keep obstacles in mind on windy days
						if( TimeSinceLastHintChange >= 0.3f )
						{
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]" +
								               	"The wind is getting pretty strong and you might lose control of the plane! Keep clear of obstacles during windy weather!" + "[-]", -1);
							}
							if( TimeSinceLastHintChange > 5 ) RemoveMsgAndAnim(-1);
						}
						break;
					}
					default:
						break;
				}
				break;
			}
			// A one-shot event. HintState is increased directly rather than through
			// RemoveMsgAndAnim, so HintDisplayed and the hint timer stay as they are, and the
			// timed warning is left to BatteryIndicator.
			case 8: // Rijeka Glitch Level
			{
				// Trigger glitch at end of level when near to landing
				switch( HintState )
				{
					case 0:
					{
						// Fires on the first frame the destination counts as near: the warning,
						// the power-cut clip and the electrics shutting off happen together.
						if( DistanceFromDest.Instance.NearLevelEnd )
						{
							BatteryIndicator.Instance.DisplayMsg("[FF0000]" + "Warning: Major Electronics Failure!" + "[-]", false, false, 3f);
							SoundHandler.playClip(SoundHandler.self.clip_powercut, true, false);
							CockpitManager.Instance.SetElectricState(false, true);
							HintState++;
						}
						break;
					}
					default:
						break;
				}
				break;
			}
			case 14: // Greenland Malfunctions
			{
				switch( HintState )
				{
					case 0:
					{
						// Needs the plane off the ground now and five seconds of total airborne
						// time. The GPS fault is then shown on the panel and triggered on the
						// arrow once.
						if( !Motorcycle_Controller.Instance.onGround && TimeOffGround >= 5 )
						{
							CockpitManager.Instance.SetAnnunciatorPanelText("GPS Malfunction!");
							ArrowPointer.Instance.TriggerMalfunction();
							HintState++;
						}
						break;
					}
					default:
						break;
				}
				break;
			}
			case 16: // Australian Level Malfunctions
			{
				switch( HintState )
				{
					case 0:
					{
						// Four stages, one per threshold on PercentDistanceNoY, fired as that
						// value falls to 0.7, 0.6, 0.3 and 0.2. At most one stage runs per frame,
						// so a value already at 0.1 fires all four on four consecutive frames.
						if( DistanceFromDest.Instance.PercentDistanceNoY <= 0.7f )
						{
							// Trigger first 'glitch' event - Fire alert
							SoundHandler.playClip(SoundHandler.self.clip_firealarm, true, true);
							CockpitManager.Instance.SetAnnunciatorPanelText("Fire Alert!");
							CockpitManager.Instance.SetFireStrength(0.5f);
							HintState++;
						}
						break;
					}
					case 1:
					{
						// Raises the fire from 0.5 to full strength and also triggers the GPS
						// arrow fault, on top of the fire alert set in the previous stage.
						if( DistanceFromDest.Instance.PercentDistanceNoY <= 0.6f )
						{
							CockpitManager.Instance.SetAnnunciatorPanelText("ERROR ERROR ERROR ERROR");
							CockpitManager.Instance.SetFireStrength(1.0f);
							ArrowPointer.Instance.TriggerMalfunction();
							HintState++;
						}
						break;
					}
					case 2:
					{
						if( DistanceFromDest.Instance.PercentDistanceNoY <= 0.3f )
						{
							// Trigger battery switch malfunction
							BatteryIndicator.Instance.DisplayMsg("[FF0000]" + "Warning: Major Electronics Failure!" + "[-]", false, false, 5f);
							SoundHandler.playClip(SoundHandler.self.clip_powercut, true, false);
							SoundHandler.playClip(SoundHandler.self.clip_firealarm, false, false);
							CockpitManager.Instance.SetElectricState(false, true);
							HintState++;
						}
						break;
					}
					case 3:
					{
						// The last stage calls ToggleEngine(true) on the controller and shows its
						// own engine failure warning. Afterwards HintState 4 has no case, so
						// nothing further happens.
						if( DistanceFromDest.Instance.PercentDistanceNoY <= 0.2f )
						{
							
							BatteryIndicator.Instance.DisplayMsg("[FF0000]" + "Warning: Major Engine Failure!" + "[-]", false, false, 5f);
							Motorcycle_Controller.Instance.ToggleEngine(true);
							HintState++;
						}
						break;
					}
					default:
						break;
				}
				break;
			}
			// Runs every frame with no step state, rewriting the annunciator panel from the
			// controller's total time in the level.
			case 18: // Corsica Malfunctions
			{
				// Countdown, don't hint, just announce time remaining till night
				float TimeRemain = Mathf.Max(0f, 180.0f - Motorcycle_Controller.Instance.TotalTimeInLevel);
				// Whole minutes of the rounded remaining time, e.g. 125.4 seconds left rounds to
				// 125, giving 2 minutes and 5 seconds, shown as "02:05". Past 180 seconds it stays
				// at "00:00".
				int minutes = Mathf.FloorToInt(Mathf.RoundToInt(TimeRemain) / 60f);
				// Example: 125 seconds remaining gives 125 % 60 = 5 seconds, next to 2 whole
				// minutes.
				int seconds = Mathf.RoundToInt(TimeRemain) % 60;
				// Pads each part to two characters so the panel keeps a fixed mm:ss shape, e.g. 3
				// becomes "03". A value that is already two characters long is not padded.
				string countdown = (minutes.ToString().Length <= 1 ? "0" + minutes.ToString() : minutes.ToString()) + ":" + (seconds.ToString().Length <= 1 ? "0" + seconds.ToString() : seconds.ToString());
				// Writes the text every frame, so the panel shows the countdown continuously on
				// this level.
				CockpitManager.Instance.SetAnnunciatorPanelText(countdown);
				break;
			}
			default:
				// Every other level id, including those with no events of their own, gets only the
				// joystick takeoff hint. It shows just to analogue-control players who have never
				// finished a level with the joystick.
				if( Persistent.self.analogue && Persistent.self.neverCompletedLevelWithJoystick ) {
					switch( HintState )
					{
						case 0:
						{
							if( TimeSinceLastHintChange < 0.3f ) return;
							if( !HintDisplayed )
							{
								DisplayMsgAndAnim("[000000]"+
									          "You're now using " + "[FF0000]"+"Joystick"+"[-]" + " controls!"+ "\n\n" +
									          "Pull the Joystick down to takeoff!"+"[-]", 21);
							}
							// Unlike levels 2 and 3, this hint stays until a real takeoff:
							// airborne with altitude at least 25.
							if( !Motorcycle_Controller.Instance.onGround && Motorcycle_Controller.Instance.altitude >= 25 )
							{
								RemoveMsgAndAnim(21);
							}
							break;
						}
						default:
							break;
					}
				}
				break;
		}
	}
}
