using System.Globalization;
using UnityEngine;
using Xunit;

public partial class RuleTests : GameTest
{
	// Brief exit: no ad asked, a ready ad, and no ad within 3 s (analytics error); each loads the level.
	[Fact]
	public void BriefExitLoadsAtOnceOrAfterTheAdWait()
	{
		Run("call Menu_LevelSelect_NGUI SelectLevel 3", "call SetLoadScreenValues BriefScreenDoneClosing false");
		Assert.True(Obj("Level").activeSelf);
		SceneBuilder.Build();
		string o = Run("call Menu_LevelSelect_NGUI SelectLevel 3", "call AdMob_Manager LoadInterstitial false", "frames 2", "call SetLoadScreenValues BriefScreenDoneClosing true");
		Assert.Contains("Interstitial ready, showing it now\nAdMob: interstitial shown", o.Replace("\r", ""));
		Assert.True(Obj("Level").activeSelf);
		SceneBuilder.Build();
		o = Run("call AdMob_Manager fillFrames -1", "call Menu_LevelSelect_NGUI SelectLevel 3", "call SetLoadScreenValues BriefScreenDoneClosing true", "frames 175");
		Assert.DoesNotContain("Analytics", o);
		Assert.Null(Obj("Level"));
		Assert.Contains("Analytics error: Level interstitial was not initially loaded and we could not load one within 3 seconds!", Frames(10));
		Assert.True(Obj("Level").activeSelf);
	}

	// Levels follow one another in a run: the next is loaded anew, and chained crashes count across them.
	[Fact]
	public void SecondLevelAfterACrashStartsAfresh()
	{
		StartLevel(1);
		Run("call plane velocity 0,-200,0", "frames 3");
		Assert.True(Plane.crashed && Label("CrashLabel") != "");
		StartLevel(3);
		Assert.False(Plane.crashed || Label("CrashLabel") != "");
		Assert.True(IntroTopDarken.Instance.IsActive);
		Assert.True(Menu_LevelSelect_NGUI.Instance.playing && Obj("Rain").GetComponent<ParticleSystem>().enableEmission);
		Assert.Equal(Pos("StartPoint"), Plane.transform.position, new NearVector(0.05f));
		Assert.Equal(150f, Plane.timeAllowed);
		Assert.True(Obj("electric").GetComponent<SwitchHandler>().IsOn && On("Cockpit"));
		Teleport("600,1.5,3000");
		Assert.True(Plane.crashed);
		Assert.Equal(2, Persistent.self.totalChainCrashes);
	}

	// Engine percent after 30 frames: lerp rate 0.5 x the band's rate; air slow-down scaled by e(1 - target).
	[Theory]
	[InlineData(1, 0, false, false, 0.222)]
	[InlineData(0.9, 1, false, false, 0.9468)]
	[InlineData(0.6, 1, false, false, 0.7447)]
	[InlineData(0.3, 1, false, false, 0.4953)]
	[InlineData(0, 1, false, false, 0.1881)]
	[InlineData(0.6, 0, false, false, 0.1091)]
	[InlineData(0.6, 0, false, true, 0.1332)]
	[InlineData(0.6, 1, false, true, 0.9625)]
	[InlineData(1, 0, true, false, -0.0638)]
	[InlineData(0, -0.1, true, false, 0)]
	public void EnginePercentFollowsTheThrottleBand(double lever, double start, bool reverse, bool air, double expected)
	{
		Go();
		if (reverse) Run("call ControlHandler SetGear false");
		if (air) At(0, 40, 0);
		Run("call Persistent engineStarted true", "call Lever_3DNGUI PercentMovement 0," + lever.ToString(CultureInfo.InvariantCulture), "frames 3");
		Run("call plane enginePercent " + start.ToString(CultureInfo.InvariantCulture), "frames 30");
		Assert.Equal(!air, Plane.onGround);
		Assert.Equal(expected, Plane.enginePercent, 0.002);
	}

	// Altitude: first wheel's ray to the ground less 0.05 and 25, floored at 0; over water the world height.
	[Theory]
	[InlineData(0, 100, 0, 73.45, false)]
	[InlineData(0, 20, 0, 0, false)]
	[InlineData(-2500, 700, 4000, 73.45, false)]
	[InlineData(600, 100, 3000, 100, true)]
	public void AltitudeIsMeasuredFromTheFirstWheel(int x, int y, int z, double expected, bool water)
	{
		Go();
		At(x, y, z);
		Frames(3);
		Assert.Equal(expected, Plane.altitude, 0.05);
		Assert.Equal(water, Plane.overWater);
	}

	// Low altitude (<= 125) warns after 3 s with the gear up or over water, never with the gear down over land.
	[Fact]
	public void LowAltitudeWarnsAfterThreeSecondsWithTheGearUp()
	{
		Go();
		At(0, 70, 0);
		Frames(240);
		Assert.Equal("", Annunciator);
		Run("call LandingGearLever OnClick", "frames 175");
		Assert.False(Plane.lowAltitudeActive);
		Frames(10);
		Assert.Equal("LOW ALTITUDE!", Annunciator);
		Assert.Equal("[FF0000]Low Altitude! (Pull up or lower landing gear now)[-]", Bottom);
		Assert.True(Playing("clip_pullup"));
		At(0, 300, 0);
		Frames(3);
		Assert.Equal("", Annunciator);
		Assert.False(Playing("clip_pullup"));
	}

	[Theory]
	[InlineData(1276, false)]
	[InlineData(1278, true)]
	public void HighAltitudeWarnsFrom1250(int y, bool warns)
	{
		Go();
		At(0, y, 0);
		Frames(3);
		Assert.Equal(warns ? "HIGH ALTITUDE!" : "", Annunciator);
	}

	// Terrain ahead within 1500 for 1 s warns, not inside the landing area; it clears when the way is free.
	[Fact]
	public void TerrainProbeWarnsAfterOneSecondAhead()
	{
		Go();
		At(-2500, 300, 3000);
		Frames(3);
		BodyTrigger.inLandingArea = true;
		Frames(67);
		Assert.False(Plane.terrainHitActive);
		BodyTrigger.inLandingArea = false;
		Frames(55);
		Assert.False(Plane.terrainHitActive);
		Frames(10);
		Assert.True(Plane.terrainHitActive);
		Assert.Equal("[FF0000]Terrain collision warning! (Pull up to avoid collision)[-]", Bottom);
		Assert.True(Playing("clip_terrain"));
		At(0, 300, 0);
		Frames(3);
		Assert.False(Plane.terrainHitActive || Playing("clip_terrain"));
	}

	// A fall of 1 unit a fixed step below 375 for 1 s sounds the alarm; it stops when the fall stops.
	[Fact]
	public void FastAltitudeLossSoundsTheAlarm()
	{
		Go();
		At(0, 400, 0);
		for (int i = 0; i < 70; i++) Run("call plane velocity 0,-80,0", "frames 1");
		Assert.Equal("[FF0000]Warning! You are dropping altitude quickly![-]", Bottom);
		Assert.True(Playing("clip_alarm"));
		Run("call plane velocity 0,0,0", "frames 3");
		Assert.False(Playing("clip_alarm"));
		Assert.Equal("", Bottom);
	}

	// Out of the game area (into a NoFlyZone trigger): a 10 s countdown (reset on return), then the crash and its reason.
	[Fact]
	public void LeavingTheGameAreaCountsDownThenCrashes()
	{
		Go();
		At(9000, 3000, 1000);
		Frames(300);
		Assert.True(Plane.isPlayerInNoFlyZone);
		Assert.Equal("Leaving game area! Turn back (5)", Bottom);
		At(0, 3000, -1000);
		Frames(2);
		Assert.False(Plane.isPlayerInNoFlyZone);
		At(0, 3000, -6000);
		Frames(2);
		Assert.Equal("Leaving game area! Turn back (10)", Bottom);
		Frames(595);
		Assert.False(Plane.crashed);
		Frames(5);
		Assert.True(Plane.crashed);
		Assert.Equal("You left the game area!", Obj("CrashLabel").GetComponent<UILabel>().text);
		Assert.Equal(1, Persistent.self.totalChainCrashes);
		Assert.Equal(1, Persistent.self.TotalCrashes);
	}

	// A wheel force of 350 crashes with the gear down, 175 with it up (a 100 m/s fall gives about 237).
	[Theory]
	[InlineData(false, 100, false)]
	[InlineData(true, 100, true)]
	[InlineData(false, 160, true)]
	public void HardLandingCrashesByWheelForce(bool gearUp, int fall, bool crash)
	{
		Go();
		if (gearUp) Run("call LandingGearLever OnClick");
		At(0, 4, 0);
		Run("frames 1", $"call plane velocity 0,-{fall},0", "frames 6");
		Assert.Equal(crash, Plane.crashed);
		Assert.Equal(crash ? "You landed too hard!" : "", Obj("CrashLabel").GetComponent<UILabel>().text);
	}

	// Fuel = (distance + free fuel distance) / 35750; burn 0.005 x lever a second; at 0 the engine stops.
	[Fact]
	public void FuelComesFromDistanceBurnsAndRunsOut()
	{
		Go();
		Run("call DistanceFromDest RegenLevel");
		Assert.Equal((30000.0 + 4000.0) / 35750, Cockpit.FuelLevel, 0.0005);
		Run("call engine OnClick", "call Lever_3DNGUI PercentMovement 0,0.5", "call CockpitManager FuelLevel 0.001", "frames 30");
		Assert.Equal(0f, Cockpit.FuelLevel);
		Assert.False(Persistent.self.engineStarted);
		Assert.Equal("OUT OF FUEL!", Annunciator);
		Assert.Equal("[FFFFFF]You're out of fuel! The engines have been shut down.[-]", Bottom);
		Assert.Equal(new Color(1f, 0f, 0f), Cockpit.LowFuelIndicator.renderer.material.color);
		Assert.True(Obj("Highlight11").activeSelf);
		Run("call engine OnClick", "call engine OnClick");
		Assert.False(Persistent.self.engineStarted || Obj("engine").GetComponent<SwitchHandler>().IsOn);
		Assert.Equal("[FF0000]The plane is completely out of fuel![-]", Bottom);
		Run("call CockpitManager FuelLevel 0.5", "frames 1");
		Assert.Equal(new Color(0.2f, 0.8f, 0.2f), Cockpit.LowFuelIndicator.renderer.material.color);
	}

	// Landing call inside 7500 m of flat distance, the flag inside 4000 m only with the loop collider on.
	[Theory]
	[InlineData(300, 22499, true, false, false)]
	[InlineData(300, 22501, true, true, false)]
	[InlineData(3000, 22600, true, true, false)]
	[InlineData(300, 26001, true, true, true)]
	[InlineData(300, 26001, false, true, false)]
	public void LandingCallAt7500AndFlagAt4000(int y, int z, bool loopOn, bool near, bool superNear)
	{
		Go();
		if (!loopOn) Run("call LandingArea enabled false");
		At(0, y, z);
		Frames(2);
		Assert.Equal(near, DistanceFromDest.Instance.NearLevelEnd);
		Assert.Equal(superNear, DistanceFromDest.Instance.SuperNearLevelEnd);
	}

	// Readout: 3D distance rounded with " M", "LANDING" within 500; a 2 s green, 5 s scrambled cycle on GPS failure.
	[Theory]
	[InlineData(0, 2, 28765, "1235 M")]
	[InlineData(0, 400, 29700, "LANDING")]
	[InlineData(0, 600, 30000, "600 M")]
	public void DistanceReadoutFormats(int x, int y, int z, string text)
	{
		Go();
		Run("call plane isKinematic true");
		At(x, y, z);
		Frames(1);
		Assert.Equal(text, Readout);
		Run("call ArrowPointer TriggerMalfunction", "frames 118");
		Assert.Equal(text, Readout);
		Frames(4);
		Assert.NotEqual(text, Readout);
		Assert.Equal(new Color(0.42f, 0.06f, 0.06f), DistanceFromDest.Instance.SelfTextMesh.color);
		Frames(290);
		Assert.NotEqual(text, Readout);
		Frames(15);
		Assert.Equal(text, Readout);
		Assert.Equal("GreenArrowMat", ArrowPointer.Instance.ArrowRenderer.material.name);
	}

	// Gear lever: a 0.2 s cooldown after a click or release; a drag snaps at half travel; gear up removes grip.
	[Fact]
	public void LandingGearLeverCooldownAndSnap()
	{
		Go();
		Run("call LandingGearLever OnClick", "call LandingGearLever OnClick");
		Assert.False(Plane.isLandingGearDown);
		Run("frames 11", "call LandingGearLever OnClick");
		Assert.False(Plane.isLandingGearDown);
		Run("frames 2", "call LandingGearLever OnClick");
		Assert.True(Plane.isLandingGearDown);
		Run("frames 15", "call LandingGearLever OnDrag 0,120", "call LandingGearLever OnDragEnd");
		Assert.False(Plane.isLandingGearDown);
		Assert.Equal(0f, Plane.wheels[2].sidewaysFriction.stiffness);
		Run("frames 15", "call LandingGearLever OnDrag 0,-125", "call LandingGearLever OnDragEnd");
		Assert.True(Plane.isLandingGearDown);
		Assert.Equal(0f, GearStick_LandingGear3D.Instance.PercentMovement.y);
	}

	// Driving gear: reverse only on the ground (drag past half), forward always; in the air nothing moves.
	[Fact]
	public void DrivingGearReversesOnlyOnTheGround()
	{
		Go();
		Run("call DrivingGearLever OnDrag 120,0", "call DrivingGearLever OnDragEnd");
		Assert.False(ControlHandler.isForward);
		Run("call DrivingGearLever OnDrag -125,0", "call DrivingGearLever OnDragEnd");
		Assert.True(ControlHandler.isForward);
		At(0, 300, 0);
		Run("frames 3", "call ControlHandler SetGear false", "call DrivingGearLever OnDrag 1000,0");
		Assert.True(ControlHandler.isForward);
		Assert.Equal(0f, GearStick_DrivingGear3D.Instance.PercentMovement.x);
	}

	// Touch players see the control selection, on option 3 after 8 chained crashes; tilt players do not.
	[Theory]
	[InlineData(7, false, true, 0)]
	[InlineData(8, false, true, 3)]
	[InlineData(8, true, false, 0)]
	public void ControlSelectionOption3After8ChainedCrashes(int crashes, bool tilt, bool shown, int option)
	{
		Run("call Persistent totalChainCrashes " + crashes, "call Persistent accelerometer " + tilt);
		Go();
		Assert.Equal(shown, Obj("ControlSelectionPanel").activeSelf);
		Assert.Equal(option, ControlSelection_Manager.Instance.option);
	}

	// Speedometer 290 x engine percent (jitter of 0.03 at full), fuel needle (fuel - 0.5) x 100 degrees.
	[Fact]
	public void SpeedAndFuelNeedlesFollowTheirFormulas()
	{
		Go();
		Run("call CockpitManager FuelLevel 0.8", "frames 600");
		Assert.Equal(30f, Cockpit.FuelNeedle.transform.localEulerAngles.z, 0.5);
		Run("call Persistent engineStarted true", "call Lever_3DNGUI PercentMovement 0,0.5", "frames 3", "call plane enginePercent 0.5", "frames 1");
		Assert.Equal(145f, Cockpit.Speed, 0.01);
		Run("call Lever_3DNGUI PercentMovement 0,1", "frames 3", "call plane enginePercent 1", "frames 1");
		float a = Cockpit.Speed;
		Frames(1);
		Assert.Equal(580f, a + Cockpit.Speed, 0.01);
		Assert.Equal(17.4f, System.Math.Abs(a - Cockpit.Speed), 0.01);
	}
}
