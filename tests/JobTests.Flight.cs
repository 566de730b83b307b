/*
 * Checks the level brief, level loading, cockpit switches, levers, flight controls, instruments
 * and alerts by sending command lines through GameTest's Run, then reading back scene objects, UI
 * labels and singleton state. Most tests begin with Go, which selects a level (10 unless one is
 * given), closes the brief and lets five frames pass. Start then locks the door, starts the engine
 * and drags the throttle fully up, in that order, because the throttle ignores drags until the
 * door is locked. Frame counts stand in for time, so any check that waits on a timer comes after
 * enough frames. NearVector compares positions within a distance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public partial class JobTests : GameTest
{
	/// <summary>
	/// Loading the level before any level is chosen is expected to leave no PlaneRig and no plane
	/// Start call in the log. The brief labels then carry NGUI colour and bold tags, so the
	/// expected strings must match those tags exactly.
	/// </summary>
	[Fact]
	public void LevelSelectShowsTheBrief()
	{
		// A level loaded before any is chosen takes its plane away, with the sound off too.
		Assert.DoesNotContain("Motorcycle_Controller.Start", Run("call Persistent soundOn false", "call Application LoadLevelAdditive Level", "frames 1"));
		Assert.Null(Obj("PlaneRig"));
		string o = Run("call Menu_LevelSelect_NGUI SelectLevel 3", "labels");
		Assert.Contains("TopLoadingLabel: [b][2C8B0E]Loading...[-][/b]", o);
		Assert.Contains("LevelNameLabel: [000000]- Flight Ref:[-] [FF0000]Level03[-]", o);
		Assert.Contains("LevelWeatherLabel: [000000]- Weather:[-] [FF0000]Light showers[-]", o);
		Assert.Contains("LevelTimeLabel: [000000]- Departure Time:[-] [FF0000]08:50[-]", o);
		Assert.Contains("LevelDestinationLabel: [000000]- Destination:[-] [FF0000]Long Island Airport[-]", o);
		Assert.Contains("LevelNumLabel: Level 3", o);
	}

	/// <summary>
	/// Closing the brief with true defers loading: the Level object does not exist yet, and the ad
	/// is logged within three frames, after which the level is active and the brief is hidden.
	/// </summary>
	[Fact]
	public void LeavingTheBriefShowsAnAdThenLoadsTheLevel()
	{
		Run("call Menu_LevelSelect_NGUI SelectLevel 3", "call SetLoadScreenValues BriefScreenDoneClosing true");
		Assert.Null(Obj("Level"));
		Assert.Contains("AdMob: interstitial shown", Frames(3));
		Assert.True(Obj("Level").activeSelf);
		Assert.False(Obj("BriefScreen").activeSelf);
	}

	[Fact]
	public void LevelStartSetsUpPlaneWeatherFuelAndCockpit()
	{
		Go(3);
		// The plane may settle slightly on spawn, so its position is compared to StartPoint within
		// 0.05 rather than exactly.
		Assert.Equal(Pos("StartPoint"), Plane.transform.position, new NearVector(0.05f));
		Assert.Equal(150f, Plane.timeAllowed);
		Assert.True(Menu_LevelSelect_NGUI.Instance.playing);
		Assert.Equal(4000f, LevelEvents.Instance.CurLevelFreeFuelDistance);
		Assert.True(Obj("Rain").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(400f, Obj("Rain").GetComponent<ParticleSystem>().emissionRate, 0.01);
		// Starting fuel is expected to be the straight-line distance from StartPoint to
		// SceneBuilder.Destination divided by 35750, within 0.0005, so a 30000-unit trip would
		// start at about 0.839.
		Assert.Equal((Pos("StartPoint") - SceneBuilder.Destination).magnitude / 35750f, Cockpit.FuelLevel, 0.0005);
		Assert.False(Persistent.self.engineStarted);
		Assert.True(Obj("electric").GetComponent<SwitchHandler>().IsOn);
		Assert.False(Obj("backlights").GetComponent<SwitchHandler>().IsOn);
		Assert.Equal(Vector2.zero, Lever_3DNGUI.Instance.PercentMovement);
		Assert.True(Obj("ControlSelectionPanel").activeSelf);
		Assert.Equal(0, ControlSelection_Manager.Instance.option);
		Assert.True(Obj("Cockpit").activeSelf);
		// The camera needs time to ease into place, so 120 frames pass before it is expected
		// within 0.1 of the first-person target.
		Frames(120);
		Assert.Equal(Plane.camTargPosFirstPerson.position, Obj("MainCamera").transform.position, new NearVector(0.1f));
	}

	[Fact]
	public void CockpitSwitchesDriveTheirSystems()
	{
		Go();
		Run("call engine OnClick");
		Assert.True(Persistent.self.engineStarted && Plane.engineSource.isPlaying);
		Assert.Equal("[FFFFFF]Engines Enabled[-]", Bottom);
		// The engine switch toggles, so a second click turns the engine off and shows the disabled
		// message.
		Run("call engine OnClick");
		Assert.Equal("[FFFFFF]Engines Disabled[-]", Bottom);
		Assert.False(Obj("engine").GetComponent<SwitchHandler>().IsOn);
		Frames(30);
		Assert.Equal(0f, Cockpit.Backlights[0].color.a);
		// Electric is switched off first and backlights are clicked only afterwards, so the
		// cockpit stays unlit, the plane camera stays off and the backlight alpha stays 0 while
		// there is no power.
		Run("call electric OnClick", "frames 30", "call backlights OnClick", "frames 30");
		Assert.All(Cockpit.ElectricDevices, m => Assert.Equal(0f, m.GetFloat("_Lighting")));
		Assert.Contains("Renderer.material = PFDMat {_Lighting=0,", Run("show PFDInnerCircle"));
		Assert.False(Plane.PlaneCamera.enabled);
		Assert.Equal(0f, Cockpit.Backlights[0].color.a);
		// Power returning is expected to light the backlights that were clicked on while power was
		// off, so the backlight state is kept across the outage.
		Run("call electric OnClick", "frames 30");
		Assert.All(Cockpit.ElectricDevices, m => Assert.Equal(1f, m.GetFloat("_Lighting")));
		Assert.True(Plane.PlaneCamera.enabled);
		Assert.Equal(1f, Cockpit.Backlights[1].color.a);
		Run("call seatbelt OnClick");
		Assert.Equal("[FFFFFF]Passenger Seatbelt Indicator Light Enabled[-]", Bottom);
		Run("call coms OnClick", "call door OnClick");
		Assert.True(Plane.isComsOn && Plane.isSeatbeltOn && Plane.isDoorLocked);
		Assert.Equal("[FFFFFF]Aircraft Door Locked[-]", Bottom);
		// A quick off-and-on of the electric switch, three frames apart, is expected to leave
		// every system restored after 30 more frames.
		Run("call electric OnClick", "frames 3", "call electric OnClick", "frames 30");
		Assert.True(Plane.PlaneCamera.enabled && Cockpit.Backlights[1].color.a == 1f);
		Assert.All(Cockpit.ElectricDevices, m => Assert.Equal(1f, m.GetFloat("_Lighting")));
	}

	[Fact]
	public void ThrottleIsLockedUntilTheDoorIsLockedThenDrivesThePlane()
	{
		Go();
		// The door is still unlocked here, so this drag must leave the throttle at 0.
		Run("call ThrottleLever OnDrag 0,40");
		Assert.Equal(0f, Lever_3DNGUI.Instance.PercentMovement.y);
		Run("call door OnClick", "call engine OnClick", "call ThrottleLever OnDrag 0,40");
		// The same 40-unit drag, once the door is locked and the engine is on, is expected to move
		// the lever to 0.207 within 0.002.
		Assert.Equal(0.207, Lever_3DNGUI.Instance.PercentMovement.y, 0.002);
		Frames(60);
		// Engine power trails the lever, so after 60 frames it lies between 0.05 and the lever
		// value, and the plane has rolled forward between 1 and 100 units.
		Assert.InRange(Plane.enginePercent, 0.05f, 0.207f);
		Assert.InRange(Plane.transform.position.z, 1f, 100f);
		// With the door unlocked again, a second 40-unit drag must be ignored: the lever stays at
		// 0.207 instead of roughly doubling.
		Run("call door OnClick", "call ThrottleLever OnDrag 0,40");
		Assert.Equal(0.207, Lever_3DNGUI.Instance.PercentMovement.y, 0.002);
	}

	[Fact]
	public void LandingGearLeverRaisesAndLowersTheGear()
	{
		Go();
		Run("call LandingGearLever OnClick");
		Assert.True(Playing("clip_gear_up"));
		Frames(70);
		Assert.Equal("[FFFFFF]Landing Gear Raised[-]", Bottom);
		Assert.False(Plane.isLandingGearDown);
		// With the gear raised, every wheel is expected to have zero friction and zero suspension
		// travel, and lowering the gear restores 1, 1 and 0.005.
		Assert.All(Plane.wheels, w => Assert.Equal((0f, 0f, 0f), (w.sidewaysFriction.stiffness, w.forwardFriction.stiffness, w.suspensionDistance)));
		// A two-unit downward drag and release is expected to leave the gear lever at full travel
		// (1) after 15 frames.
		Run("call LandingGearLever OnDrag 0,-2", "call LandingGearLever OnDragEnd", "frames 15");
		Assert.Equal(1f, GearStick_LandingGear3D.Instance.PercentMovement.y);
		Run("call LandingGearLever OnClick");
		Assert.True(Playing("clip_gear_down"));
		Frames(70);
		Assert.Equal("[FFFFFF]Landing Gear Lowered[-]", Bottom);
		Assert.True(Plane.isLandingGearDown);
		Assert.All(Plane.wheels, w => Assert.Equal((1f, 1f, 0.005f), (w.sidewaysFriction.stiffness, w.forwardFriction.stiffness, w.suspensionDistance)));
	}

	[Fact]
	public void DrivingGearLeverShiftsOnTheGroundOnly()
	{
		Go();
		// On the ground, a click, a leftward drag and a release select reverse, and a plain click
		// goes back to forward.
		Run("call DrivingGearLever OnClick", "call DrivingGearLever OnDrag -2,0", "call DrivingGearLever OnDragEnd");
		Assert.False(ControlHandler.isForward);
		Run("call DrivingGearLever OnClick");
		Assert.True(ControlHandler.isForward);
		Run("call DrivingGearLever OnPress true");
		Assert.Equal("", Bottom);
		// At 300 units up the plane is airborne, so after three frames a press and a click show
		// the red message, light Highlight10 and leave the gear on forward.
		At(0, 300, 0);
		Run("frames 3", "call DrivingGearLever OnPress true", "call DrivingGearLever OnClick");
		Assert.Equal("[FF0000]You can't change driving gear while not on the ground![-]", Bottom);
		Assert.True(Obj("Highlight10").activeSelf);
		Assert.True(ControlHandler.isForward);
	}

	[Fact]
	public void FlyingTakesOffClimbsAndRolls()
	{
		Go();
		Start();
		// 240 frames at full throttle give the take-off roll. The stick is then pulled back for
		// 120 frames, and the climb is expected to read as a pitch below -5 degrees.
		Frames(240);
		Run("axis Vertical -1", "frames 120");
		Assert.False(Plane.onGround);
		Assert.True(Plane.hasLeftGround);
		Assert.True(Plane.altitude > 30f && Plane.getPitchDegrees() < -5f);
		Run("axis Vertical 0", "axis Horizontal -1", "frames 30");
		Assert.True(Plane.getRollDegrees() > 5f);
		float pitch = Plane.getPitchDegrees();
		// Pushing the stick forward is expected to raise the pitch reading by more than 5 degrees
		// from the rolled value.
		Run("axis Horizontal 0", "axis Vertical 1", "frames 30");
		Assert.True(Plane.getPitchDegrees() > pitch + 5f);
		// In analogue mode, a 30-unit drag to the right on the on-screen joystick is expected to
		// give right input only, at half deflection.
		Run("axis Horizontal 0", "call Persistent analogue true", "call Joystick OnDrag 30,0", "frames 1");
		Assert.True(ControlHandler.rightDown && !ControlHandler.leftDown);
		Assert.Equal(0.5f, ControlHandler.horzAmount);
	}

	[Fact]
	public void ControlSelectionSetsTheControlModeAndCloses()
	{
		Go();
		Run("call ControlSelection_Manager SelectTilt");
		Assert.True(Persistent.self.accelerometer && !Persistent.self.analogue);
		Assert.False(Obj("ControlSelectionPanel").activeSelf);
		Run("call ControlSelection_Manager SelectJoystick");
		Assert.True(!Persistent.self.accelerometer && Persistent.self.analogue);
	}

	[Fact]
	public void InstrumentsShowAltitudeHeadingFuelAndTime()
	{
		Go();
		// At a height of 300, the cockpit altitude is expected to be plane altitude divided by
		// 0.6944444, so 300 reads about 432. The short altimeter needle turns a tenth of that,
		// about 43.2 degrees, and the compass shows the yaw of 90 degrees.
		At(0, 300, 0, 90);
		Run("call CockpitManager SetFireState true true", "frames 60");
		Assert.Equal(Plane.altitude / 0.6944444f, Cockpit.Altitude, 0.01);
		Assert.Equal(Cockpit.Altitude / 10f, Cockpit.Altimeter_short.transform.localEulerAngles.z, 1.0);
		Assert.Equal(90f, Cockpit.Compass.transform.localEulerAngles.z, 0.5);
		Assert.Equal(" Time: 254s", Plane.levelTimeLabel.text);
		Assert.Equal("ENGINE FIRE ALERT!", Annunciator);
		// With the engine on, full throttle and fuel set to 0.205, 120 frames are expected to burn
		// 0.01, leaving 0.195 and turning the low-fuel light orange.
		Run("call Persistent engineStarted true", "call Lever_3DNGUI PercentMovement 0,1", "call CockpitManager FuelLevel 0.205", "frames 120");
		Assert.Equal(0.195, Cockpit.FuelLevel, 0.0002);
		Assert.Equal(new Color(1f, 0.27f, 0f), Cockpit.LowFuelIndicator.renderer.material.color);
	}

	[Fact]
	public void FlightAlertsWarnAboutHighAltitude()
	{
		Go();
		// Reaching 1400 units up raises both altitude warnings, and dropping back to 300 is
		// expected to clear both texts.
		At(0, 1400, 0);
		Frames(3);
		Assert.Equal("HIGH ALTITUDE!", Annunciator);
		Assert.Equal("[FF0000]Cabin pressure too high! Lower altitude now![-]", Bottom);
		At(0, 300, 0);
		Frames(3);
		Assert.Equal("", Annunciator);
		Assert.Equal("", Bottom);
	}

	[Fact]
	public void DestinationReadoutLandingCallAndGpsFailure()
	{
		Go();
		// The readout starts at 30000 M, and at z 22500 it reads 7500 M (30000 - 22500), which is
		// also when the landing call and its clip are expected.
		Assert.Equal("30000 M", Readout);
		At(0, 2, 22500);
		Frames(2);
		Assert.Equal("7500 M", Readout);
		Assert.Equal("Slow down and prepare for landing! Approaching destination airport.", Bottom);
		Assert.True(Playing("clip_clearforlanding3"));
		// 300 units short of 30000 the readout switches to LANDING instead of a distance.
		At(0, 300, 29700);
		Frames(2);
		Assert.Equal("LANDING", Readout);
		// After a malfunction and 125 frames, the readout is expected to be six symbols from the
		// listed set, and the arrow is expected to turn red.
		Run("call ArrowPointer TriggerMalfunction", "frames 125");
		Assert.True(ArrowPointer.Instance.InMalfunction);
		Assert.Matches(@"^[!£$%^&*()_+=#~@}{\]\[<>?]{6}$", Readout);
		Assert.Equal("RedArrowMat", ArrowPointer.Instance.ArrowRenderer.material.name);
	}
}

/// <summary> Compares vectors within a tolerance. </summary>
public class NearVector : System.Collections.Generic.IEqualityComparer<Vector3>
{
	/// <summary>
	/// This is the largest distance between two vectors that still counts as equal, inclusive.
	/// </summary>
	readonly float d;
	public NearVector(float d) { this.d = d; }
	public bool Equals(Vector3 a, Vector3 b) => (a - b).magnitude <= d;
	/// <summary>
	/// Every vector hashes alike, so any hash-based use falls back to Equals. Distinct hashes could
	/// split vectors that lie within d of each other.
	/// </summary>
	public int GetHashCode(Vector3 v) => 0;
}
