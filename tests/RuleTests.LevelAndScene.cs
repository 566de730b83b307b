using System.Linq;
using UnityEngine;
using Xunit;

public partial class RuleTests : GameTest
{
	[Theory] // A tutorial step waits for its condition, not for time, then the next one shows.
	[InlineData(1, "call engine OnClick;call door OnClick", "Slide the engine throttle upwards.", "call Lever_3DNGUI OnDrag 0,40", "speedometer")]
	[InlineData(2, "", "start the plane and take off", "call door OnClick;call Lever_3DNGUI OnDrag 0,40", "Pull the Joystick down to takeoff!")]
	[InlineData(3, "", "Tap the backlight switch!", "call backlights OnClick", "Pull the Joystick down to takeoff!")]
	[InlineData(4, "", "Put the driving gear into reverse!", "call ControlHandler SetGear false", "Switch to camera 3")]
	[InlineData(4, "call ControlHandler SetGear false;frames 60", "Switch to camera 3", "call DockToCameraPoint SwitchToDockPoint 2", "Start the plane engines!")]
	public void TutorialStepWaitsForItsCondition(int level, string setup, string hint, string action, string next)
	{
		StartLevel(level);
		Run(setup.Split(';', System.StringSplitOptions.RemoveEmptyEntries));
		Run("frames 400");
		Assert.Contains(hint, Top);
		Run(action.Split(';'));
		Run("frames 70");
		Assert.Contains(next, Top);
	}

	[Theory] // Level 1's timed steps: speedometer and altimeter 3.6 s each, then the takeoff hint for the control mode.
	[InlineData("SelectJoystick", "Pull the joystick down", 21)]
	[InlineData("SelectTilt", "Tilt your device back", 3)]
	public void Level1TimedStepsAndTakeoffHint(string controls, string takeoff, int highlight)
	{
		StartLevel(1);
		Run("call ControlSelection_Manager " + controls, "frames 300", "call engine OnClick", "frames 30", "call door OnClick", "frames 30", "call Lever_3DNGUI OnDrag 0,40", "frames 30");
		Assert.Contains("speedometer", Top);
		Run("frames 170");
		Assert.Contains("speedometer", Top);
		Run("frames 40");
		Assert.Contains("altimeter", Top);
		Run("frames 240");
		Assert.Contains(takeoff, Top);
		Assert.True(On("Highlight" + highlight));
	}

	[Fact] // In a Reverse zone: reverse gear hint, then the camera hint for 5 s, then start the engines.
	public void ReverseTaxiHints()
	{
		StartLevel(6);
		Teleport("-300,2,0", 20);
		Assert.True(BodyTrigger.self.NeedToReverse);
		Assert.Equal("", Top);
		Run("frames 20");
		Assert.Contains("Put the driving gear into reverse!", Top);
		Assert.True(On("Highlight2"));
		Run("call ControlHandler SetGear false", "frames 40");
		Assert.Contains("Switch to camera 3", Top);
		Assert.True(On("Highlight17") && !On("Highlight2"));
		Run("frames 250");
		Assert.Contains("Switch to camera 3", Top);
		Run("frames 30");
		Assert.Equal("[FF0000]Start the plane engines![-]", Top);
		Run("call engine OnClick", "frames 30");
		Assert.Contains("Slowly increase the throttle", Top);
		Assert.Equal(0, LevelEvents.Instance.HintState);
	}

	[Theory] // The wind hint comes once the plane is fast in wind, on level 5 only; level 5 also warns at the start.
	[InlineData(5, true)]
	[InlineData(6, false)]
	public void WindHintOnLevel5Only(int level, bool hint)
	{
		StartLevel(level);
		Run("frames 60");
		Assert.Equal(hint, Top.Contains("The wind is getting pretty strong"));
		Run("call WeatherManager SetWeather 1 false 0 2", "call engine OnClick", "call door OnClick", "call Lever_3DNGUI OnDrag 0,1000", "frames 120");
		Assert.True(Plane.forwardSpeed > 90f);
		Assert.Equal(hint, Bottom == "[FF0000]Don't lose control of your plane in the wind! Pull the plane back up from wind gusts![-]");
	}

	[Fact] // Level 8: the electronics fail once inside 7500 m, locked against the switch.
	public void Level8ElectronicsFailure()
	{
		StartLevel(8);
		Teleport("0,2,22400", 30);
		Assert.False(CockpitManager.Instance.electricStateLocked);
		Teleport("0,2,22600", 30);
		Assert.Equal("[FF0000]Warning: Major Electronics Failure![-]", Bottom);
		Assert.True(CockpitManager.Instance.electricStateLocked);
		Assert.False(Plane.PlaneCamera.enabled);
		Run("call electric OnClick", "frames 30");
		Assert.False(Plane.PlaneCamera.enabled);
		Assert.Equal(1, LevelEvents.Instance.HintState);
	}

	[Fact] // Level 14: the GPS fails after 5 s off the ground, then the readout scrambles.
	public void Level14GpsFailure()
	{
		StartLevel(14);
		Teleport("0,600,0", 290);
		Assert.Equal("", Annunciator);
		Assert.False(ArrowPointer.Instance.Malfunction);
		Run("frames 20");
		Assert.Equal("GPS MALFUNCTION!", Annunciator);
		Assert.True(ArrowPointer.Instance.Malfunction);
		Run("frames 125");
		Assert.True(ArrowPointer.Instance.InMalfunction);
		string t = Obj("DistanceReadout").GetComponent<TextMesh>().text;
		Assert.True(t.Length == 6 && !t.Contains("M"));
	}

	[Fact] // Level 16: fire at 70 %, error and GPS at 60 %, power cut at 30 %, engine failure at 20 % of the distance left.
	public void Level16StagedFailures()
	{
		StartLevel(16);
		Run("call engine OnClick");
		Teleport("0,300,8990");
		Assert.Equal(0, LevelEvents.Instance.HintState);
		Teleport("0,300,9010");
		Assert.Equal("FIRE ALERT!", Annunciator);
		Assert.Equal(0.5f, CockpitManager.Instance.LeftSmoke.emissionRate);
		Teleport("0,300,11990");
		Assert.Equal("FIRE ALERT!", Annunciator);
		Teleport("0,300,12010");
		Assert.Equal("ERROR ERROR ERROR ERROR", Annunciator);
		Assert.Equal(1f, CockpitManager.Instance.RightSmoke.emissionRate);
		Assert.True(ArrowPointer.Instance.Malfunction);
		Teleport("0,300,21010");
		Assert.Equal("[FF0000]Warning: Major Electronics Failure![-]", Bottom);
		Assert.True(CockpitManager.Instance.electricStateLocked);
		Teleport("0,300,24010");
		Assert.Equal("[FF0000]Warning: Major Engine Failure![-]", Bottom);
		Assert.True(Plane.EngineLockedOff && !Persistent.self.engineStarted);
		Assert.Equal(4, LevelEvents.Instance.HintState);
	}

	[Fact] // Jumping past every threshold fires the stages one a frame, in order.
	public void Level16StagesFireOneAFrame()
	{
		StartLevel(16);
		Teleport("0,300,24500", 2);
		Assert.Equal(1, LevelEvents.Instance.HintState);
		Assert.Equal("FIRE ALERT!", Annunciator);
		Run("frames 3");
		Assert.Equal(4, LevelEvents.Instance.HintState);
	}

	[Theory] // Level 18 counts down to night as mm:ss of the rounded time left, held at 00:00 past 180 s.
	[InlineData(1, "03:00")]
	[InlineData(166, "02:05")]
	[InlineData(541, "00:00")]
	[InlineData(751, "00:00")]
	public void Level18Countdown(int frames, string text)
	{
		StartLevel(18);
		Run("call Time fixedDeltaTime 1", "call Time timeScale 20", "frames " + frames);
		Assert.Equal(text, Annunciator);
	}

	[Theory] // Other levels: the joystick takeoff hint only for joystick players who never finished a level with it.
	[InlineData("SelectJoystick", true, true)]
	[InlineData("SelectTilt", true, false)]
	[InlineData("SelectJoystick", false, false)]
	public void JoystickHintOnOtherLevels(string controls, bool never, bool hint)
	{
		StartLevel(9);
		Run("call Persistent neverCompletedLevelWithJoystick " + never, "call ControlSelection_Manager " + controls, "frames 30");
		Assert.Equal(hint, Top.Contains("Pull the Joystick down to takeoff!"));
		Assert.Equal(hint, On("Highlight21"));
	}

	[Theory] // Stopped near the end outside the landing area: taxi hint, or a stranded crash with the engine locked off.
	[InlineData(false)]
	[InlineData(true)]
	public void NotInLandingAreaOrStranded(bool locked)
	{
		StartLevel(6);
		Run("call plane EngineLockedOff " + locked);
		Teleport("300,2,25000");
		Assert.False(Plane.crashed);
		Teleport("300,2,28000");
		Assert.Equal(locked, Plane.crashed);
		Assert.Equal(locked ? "You were stranded outside the landing area!" : "", Label("CrashLabel"));
		if (locked) return;
		Assert.Equal("[FF0000]You are not in the landing area! Taxi the plane to the runway marked with lights![-]", Bottom);
		Teleport("0,2,30000");
		Assert.Equal("", Bottom);
	}

	[Theory] // Pilot report bands: the penalty lines and the score for given flight stats.
	[InlineData("", false, 100, "landing the plane smoothly!")]
	[InlineData("ScoreJudgement TotalLowFlightTime 5", false, 100, "")]
	[InlineData("ScoreJudgement TotalLowFlightTime 5.1", false, 98, "(-2%)")]
	[InlineData("ScoreJudgement TotalLowFlightTime 20", false, 93, "(-7%)")]
	[InlineData("ScoreJudgement TotalLowFlightTime 20.1", false, 85, "(-15%)")]
	[InlineData("ScoreJudgement TotalDangerousNearTerrain 10", false, 100, "")]
	[InlineData("ScoreJudgement TotalDangerousNearTerrain 20", false, 90, "(-10%)")]
	[InlineData("ScoreJudgement TotalDangerousNearTerrain 40", false, 83, "[AD0000](-")]
	[InlineData("ScoreJudgement TotalDangerousNearTerrain 40.1", false, 75, "[AD0000](-")]
	[InlineData("ScoreJudgement PlaneDamage 0.9", false, 100, "smoothly")]
	[InlineData("ScoreJudgement PlaneDamage 0.7", false, 97, "a little bumpy, the pilot should")]
	[InlineData("ScoreJudgement PlaneDamage 0.69", false, 95, "pretty damaged")]
	[InlineData("ScoreJudgement PlaneDamage 0.25", false, 92, "serious repair")]
	[InlineData("ScoreJudgement PlaneDamage -1", false, 90, "wrecked")]
	[InlineData("", true, 99, "had to taxi the plane to the landing zone![-][AD0000](-1%)")]
	[InlineData("ScoreJudgement PlaneDamage 0.8", true, 96, "missed the landing zone")]
	[InlineData("ScoreJudgement PlaneDamage 0.6", true, 95, "pretty damaged")]
	[InlineData("ScoreJudgement DidHitGroundNoWheels true", false, 91, "(-9%)")]
	[InlineData("ScoreJudgement DidRaiseLandingGear false", false, 90, "(-10%)")]
	[InlineData("plane timeLeft 0", false, 70, "(-30%)")]
	public void PilotReportBands(string stat, bool outsideLandingZone, int score, string line)
	{
		StartLevel(6);
		if (outsideLandingZone) Teleport("300,2,28000");
		Run("call ScoreJudgement DidRaiseLandingGear true");
		if (stat != "") Run("call " + stat);
		Run("call ScoreJudgement GeneratePilotReport");
		Assert.Equal(score + "%", Label("ScoreLabel"));
		Assert.Equal(5 + (stat.Contains("NoWheels") ? 1 : 0), Label("FeedbackLabel").Split('\n').Length);
		Assert.Contains(line, Label("FeedbackLabel"));
		Assert.Equal(score == 100, !Label("FeedbackLabel").Contains("[AD0000]"));
	}

	[Theory] // Touchdown damage: hard (70 % of top speed or more) 0.4, else 0.2, of fall/350; only past 25 and after 5 s.
	[InlineData(320, 175, 210, 0.8f)]
	[InlineData(320, 175, 209, 0.9f)]
	[InlineData(320, 24, 300, 1f)]
	[InlineData(200, 175, 300, 1f)]
	public void TouchdownDamage(int frames, int fall, int speed, float damage)
	{
		StartLevel(6);
		Run("frames " + frames, "call plane fallingSpeed " + fall, "call plane forwardSpeed " + speed, "call ScoreJudgement OnGroundTouchdown");
		Near(damage, ScoreJudgement.Instance.PlaneDamage, 0.001f);
	}

	[Theory] // Each crash path: level exit, counted once, its reason on the label, the chase camera stops.
	[InlineData("call plane setPlanePosition 600,1.5,3000 0,0,0;frames 3", "")]
	[InlineData("call plane setPlanePosition 0,4,0 0,0,0;call plane velocity 0,-200,0;frames 3", "You landed too hard!")]
	[InlineData("call plane setPlanePosition 0,3000,-6000 0,0,0;frames 610", "You left the game area!")]
	[InlineData("call plane EngineLockedOff true;call plane setPlanePosition 300,2,28000 0,0,0;frames 3", "You were stranded outside the landing area!")]
	public void CrashPaths(string cause, string reason)
	{
		StartLevel(6);
		Run("call CameraFollow SetThirdPersonView plane", "call LandingGearLever OnClick", "frames 20");
		Run(cause.Split(';'));
		Assert.True(Plane.crashed && !Menu_LevelSelect_NGUI.Instance.playing && CameraFollow.Instance.CameraLookAt == null);
		Assert.Equal(reason, Label("CrashLabel"));
		Assert.False(IntroTopDarken.Instance.IsActive || Persistent.self.paused);
		Assert.Equal("", Top);
		Assert.Equal(1, Persistent.self.TotalCrashes);
		Assert.Equal(1, Persistent.self.totalChainCrashes);
		Run("call BodyTrigger doCrash");
		Assert.Equal(1, Persistent.self.TotalCrashes);
		Assert.Equal(1, Persistent.self.totalChainCrashes);
		Vector3 cam = Pos("MainCamera");
		Teleport("50,2,100", 30);
		Assert.Equal(cam, Pos("MainCamera"));
	}

	[Fact] // A crash stops messages and sounds and unpauses.
	public void CrashStopsMessagesAndSounds()
	{
		StartLevel(1);
		Run("call LandingGearLever OnClick", "frames 1", "call Persistent TogglePause true");
		Assert.Equal("[FFFFFF]Landing Gear Raised[-]", Bottom);
		Assert.Contains(SoundHandler.self.GetComponents<AudioSource>(), s => s.isPlaying);
		Run("call WheelFront OnTriggerEnter Water");
		Assert.Equal("", Bottom);
		Assert.DoesNotContain(SoundHandler.self.GetComponents<AudioSource>(), s => s.isPlaying);
		Assert.False(Persistent.self.paused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Theory] // Closing a dialog restores the pause state it found; only Yes on dialog 1 lowers quality.
	[InlineData(true, 1, "YesClick", "LOW")]
	[InlineData(true, 1, "NoClick", "HIGH")]
	[InlineData(false, 2, "YesClick", "HIGH")]
	public void DialogRestoresPause(bool paused, int id, string click, string quality)
	{
		Run("call Persistent TogglePause " + paused, "call AskDialog ShowDialog Sure? " + id);
		Assert.True(Persistent.self.paused);
		Assert.Equal("", Run("call AskDialog " + click));
		Assert.Equal(paused, Persistent.self.paused);
		Assert.Equal(paused ? 0f : 1f, Time.timeScale);
		Assert.Equal(quality, Persistent.self.GetQualityState());
		Assert.Equal("", Label("DialogMessage"));
	}

	[Theory] // The crash-count story among the random ones, by bracket.
	[InlineData(0, "PLANE INSTRUCTORS NEW CESSNA PILOT IS DOING GREAT WITH NO PLANES DAMAGED YET!")]
	[InlineData(5, "LOCAL CESSNA PILOT HAS DESTROYED 5 PLANES!")]
	[InlineData(6, "PLANE INSTRUCTORS AREN'T HAPPY AS NEW CESSNA PILOT DESTROYS 6 PLANES!")]
	[InlineData(30, "CESSNA PILOT'S FLIGHT HISTORY ISN'T LOOKING GREAT.. WITH 30 PLANES DESTROYED!")]
	[InlineData(50, "A TOTAL OF 50 PLANES HAVE BEEN DESTROYED BY THE LOCAL CESSNA PILOT!")]
	[InlineData(100, "DISASTER AS LOCAL CESSNA PILOT AS DESTROYED A TOTAL OF 100 PLANES!")]
	[InlineData(101, "PLANE INSTRUCTORS MAY GO OUT OF BUSINESS AFTER LOCAL CESSNA PILOT DESTROYS 101 OF THEIR PLANES!")]
	public void NewsCrashCountStories(int crashes, string story)
	{
		Run("call Persistent TotalCrashes " + crashes, "call Menu_LevelSelect_NGUI SelectLevel 1");
		for (int i = 0; i < 100 && !Label("NewsTicker").Contains("CESSNA"); i++) Run("call NewsTicker OnTweenComplete");
		Assert.Equal(story, Label("NewsTicker"));
	}

	[Fact] // The level story comes first; an unknown level has no news; ForceUpper off keeps the case.
	public void NewsLevelStoryFirst()
	{
		Run("call Menu_LevelSelect_NGUI SelectLevel 20");
		Assert.Equal("WARNING! WEATHER REPORTS SHOW HEAVY RAIN AND THUNDER!", Label("NewsTicker"));
		Run("call Menu_LevelSelect_NGUI currentLevelID 21", "call NewsTicker ForceUpper false", "call BriefScreen SetActive false", "call BriefScreen SetActive true");
		Assert.Equal("No news today..", Label("NewsTicker"));
	}

	[Fact] // Light names are exact (an unknown one only warns); flashing defaults to once a second.
	public void CockpitLightNames()
	{
		StartLevel(1);
		Assert.Equal("Warning: Light: Fire was not found for SetLightFlash!", Run("call CockpitLights SetLightFlash Fire").Trim());
		Assert.Equal("", Run("call CockpitLights SetLightFlash fire", "frames 29"));
		LightHandler l = Obj("Light_fire").GetComponent<LightHandler>();
		Assert.True(l.IsOn);
		Run("frames 2");
		Assert.False(l.IsOn);
		Run("call CockpitLights SetLight fire true", "frames 60");
		Assert.True(l.IsOn);
	}

	[Theory] // Touch controls scale X and sizes by width/1024, Y by height/768; exit keeps X 20.
	[InlineData(1024, 768, 878.6f, 20f, 110f, 120f, 670.9f, 95f)]
	[InlineData(1280, 720, 1098.25f, 18.75f, 137.5f, 112.5f, 628.969f, 89.0625f)]
	public void TouchControlLayout(int w, int h, float tx, float ty, float tw, float th, float undoY, float undoSize)
	{
		Run("screen " + w + " " + h, "call MobileControls refresh");
		Rect t = Obj("throttle").GetComponent<GUITexture>().pixelInset, e = Obj("esc").GetComponent<GUITexture>().pixelInset;
		Rect l = Obj("left").GetComponent<GUITexture>().pixelInset;
		Near(tx, t.x); Near(ty, t.y); Near(tw, t.width); Near(th, t.height);
		Near(20f, e.x); Near(undoY, e.y); Near(undoSize, e.width);
		Near(15f * w / 1024f, l.x); Near(22f * h / 768f, l.y); Near(120f * w / 1024f, l.height);
	}

	[Theory] // Cockpit scale 0.6 at 1:1 to 1.15 at 2:1, and moved by (1.75 - ratio) / 8 on y and z.
	[InlineData(1024, 1024, 0.6f, 0.09375f)]
	[InlineData(2048, 1024, 1.15f, -0.03125f)]
	[InlineData(1280, 720, 1.02778f, -0.00347f)]
	public void CockpitScalingForScreen(int w, int h, float scale, float shift)
	{
		StartLevel(1);
		Run("screen " + w + " " + h, "call Cockpit Align", "call Cockpit Align");
		Transform c = Obj("Cockpit").transform;
		Near(scale, c.localScale.x, 0.0001f);
		Near(-50f + shift, c.localPosition.y, 0.0001f);
		Near(shift, c.localPosition.z, 0.0001f);
	}

	[Theory] // SetWeather: sky by day share, flare only at full day, rain rates, light 0.8 x day + 0.2.
	[InlineData(1f, false, 0f, "SkyDay", 1f, 1f)]
	[InlineData(0.6f, true, 0.5f, "SkyMorning", 0f, 0.68f)]
	[InlineData(0.59f, true, 1f, "SkyAlmostNight", 0f, 0.672f)]
	[InlineData(0.29f, false, 0f, "SkyNight", 0f, 0.432f)]
	public void SetWeatherEffects(float day, bool rain, float strength, string sky, float flare, float light)
	{
		StartLevel(7);
		WeatherManager w = WeatherManager.Instance;
		w.SetWeather(day, rain, strength);
		Assert.Equal(sky, w.SkyBox.material.name);
		Assert.Equal(flare, w.SunFlare.brightness);
		Assert.Equal(rain, w.RainWorld.enableEmission && w.RainSplashController.enableEmission);
		Assert.Equal(rain ? strength * 2000f : 2000f, w.RainWorld.emissionRate);
		Near(light, UnlitManager.Instance.UnlitFakeLightingMats[6].GetFloat("_Lighting"), 0.001f);
	}

	[Theory] // Lightning needs rain of 0.6 or more; a flash peaks at full light and falls back to the weather's level.
	[InlineData(0.6f, true)]
	[InlineData(0.59f, false)]
	public void LightningNeedsHeavyRain(float rain, bool flashes)
	{
		StartLevel(1);
		WeatherManager.Instance.SetWeather(0.5f, true, rain);
		float peak = 0f;
		for (int i = 0; i < 3000; i++)
		{
			bool striking = WeatherManager.Instance.Lightning.enableEmission;
			Run("frames 1");
			peak = System.Math.Max(peak, UnlitManager.Instance.CurLightLevel);
			if (striking && !WeatherManager.Instance.Lightning.enableEmission) Assert.Equal(0.6f, UnlitManager.Instance.CurLightLevel);
		}
		Assert.Equal(flashes ? 1f : 0.6f, peak);
		Assert.Equal(flashes, WeatherManager.Instance.Lightning.isPlaying);
	}

	[Fact] // A wind gust lasts 5 s a unit of strength, bounded by it, then calm for at least 2 s.
	public void WindGusts()
	{
		StartLevel(1);
		WeatherManager w = WeatherManager.Instance;
		w.SetWeather(1f, false, 0f, 0.4f);
		Run("frames 60");
		Assert.NotEqual(Vector2.zero, w.WindAmount);
		Assert.True(Mathf.Abs(w.WindAmount.x) <= 0.4f && Mathf.Abs(w.WindAmount.y) <= 0.4f);
		Run("frames 75");
		Assert.Equal(Vector2.zero, w.WindAmount);
		Run("frames 110");
		Assert.Equal(Vector2.zero, w.WindAmount);
	}

	[Fact] // Keypad + and - step the light by 0.1 once a press.
	public void KeypadLightKeys()
	{
		StartLevel(1);
		Run("key KeypadPlus down", "frames 3", "key KeypadPlus up", "frames 1");
		Near(1.1f, UnlitManager.Instance.CurLightLevel, 0.001f);
		Run("key KeypadMinus down", "frames 1", "key KeypadMinus up", "frames 1", "key KeypadMinus down", "frames 1");
		Near(0.9f, UnlitManager.Instance.CurLightLevel, 0.001f);
		Near(0.9f, UnlitManager.Instance.UnlitFakeLightingMats[0].GetFloat("_Lighting"), 0.001f);
	}

	[Theory] // Snow cap 300 + 100 a level, at most 2000.
	[InlineData(1, 400)]
	[InlineData(16, 1900)]
	[InlineData(17, 2000)]
	public void SnowCapByLevel(int level, int cap)
	{
		StartLevel(level);
		Assert.Equal(cap, weatherConditions.Instance.SnowEffect.maxParticles);
	}

	[Fact] // CameraFollow: menu spot until play, then first person, chase modes 0/1/2, cutscene orbit at 100 m.
	public void CameraFollowModes()
	{
		Run("frames 30");
		Assert.Equal(new Vector3(0f, 12f, -40f), Pos("MainCamera"));
		StartLevel(1);
		Run("frames 120");
		Assert.True(Vector3.Distance(Pos("CamTargFirstPerson"), Pos("MainCamera")) < 0.01f);
		Run("call CameraFollow SetThirdPersonView plane", "call CameraFollow CurCameraMode 2", "frames 2");
		Assert.Equal(Pos("CamTargReverse"), Pos("MainCamera"));
		Run("call CameraFollow CurCameraMode 1", "frames 2");
		Assert.Equal(Pos("CamTargFirstPerson"), Pos("MainCamera"));
		Assert.Equal(1 << 8, Obj("MainCamera").GetComponent<Camera>().cullingMask & (1 << 8));
		Run("call CameraFollow SetCutsceneMode true", "frames 60");
		Vector3 d = Pos("MainCamera") - Pos("plane");
		Near(100f, new Vector3(d.x, 0f, d.z).magnitude, 0.1f);
		Assert.InRange(d.y, 20f, 30f);
		Run("call CameraFollow SetCutsceneMode false");
		Assert.True(On("Cockpit") && !On("CutsceneUI"));
	}

	[Fact] // CameraFollow2D: the Y key flips old mode and back; new mode chases behind the target.
	public void CameraFollow2DYKey()
	{
		StartLevel(1);
		Run("key Y down", "frames 1", "key Y up", "frames 240");
		Assert.True(Vector3.Distance(Pos("CamTargForward") + new Vector3(0f, 0f, -3f), Pos("ChaseCamera")) < 0.1f);
		Run("key Y down", "frames 1");
		Assert.True(CameraFollow2D.self.oldMode);
	}

	[Fact] // A dock id past the list logs an error and leaves the camera; ids are reported one-based.
	public void DockPointOutOfRange()
	{
		StartLevel(1);
		Assert.Contains("Error: Dock ID not found! Could not dock camera to dock point!", Run("call DockToCameraPoint SwitchToDockPoint 4"));
		Assert.Equal(1, DockToCameraPoint.Instance.CurActiveCam);
		Run("call DockToCameraPoint SwitchToDockPoint 3");
		Assert.Equal(4, DockToCameraPoint.Instance.CurActiveCam);
		Assert.Equal(new Vector3(6f, 1f, 0f), Obj("PlaneCamera").transform.localPosition);
	}

	[Fact] // Mouse look clamps pitch to 60; FOV sweeps at 0.5/s; CopyCat; cull ranges per layer; the fly-through reaches each point in turn.
	public void OtherCameraScripts()
	{
		StartLevel(1);
		Run("axis \"Mouse X\" 2", "axis \"Mouse Y\" 5", "frames 2", "axis \"Mouse X\" 0", "axis \"Mouse Y\" 0", "frames 1");
		Assert.Equal(new Vector3(300f, 60f, 0f), Obj("MouseLookCamera").transform.localEulerAngles);
		Near(60f - 8f / 120f, Obj("ZoomCamera").GetComponent<Camera>().fieldOfView, 0.001f);
		Assert.Equal(Obj("MainCamera").transform.rotation, Obj("CopyCatCamera").transform.rotation);
		float[] cull = Obj("MainCamera").GetComponent<Camera>().layerCullDistances;
		Assert.Equal(new[] { 2000f, 2000f, 0f }, new[] { cull[0], cull[9], cull[10] });
		Run("call MainCamera CullTerrain true", "call MainCamera SetCullRange 500");
		Assert.Equal(500f, Obj("MainCamera").GetComponent<Camera>().layerCullDistances[10]);
		float d = 1e9f;
		for (int i = 0; i < 400 && d > 0.5f; i++)
		{
			Run("frames 1");
			d = Vector3.Distance(Pos("FlyPoint0"), Pos("FlyCamera"));
		}
		Assert.True(d <= 0.5f);
		Run("frames 30");
		Assert.True(Vector3.Distance(Pos("FlyPoint1"), Pos("FlyCamera")) < Vector3.Distance(Pos("FlyPoint1"), Pos("FlyPoint0")));
	}

	[Fact] // The propeller spins up at 100/s with the engine (sound and blur follow) and back down without it.
	public void PropellerSpin()
	{
		StartLevel(1);
		Material m = Obj("Propeller").GetComponent<SelfSpin>().SelfMaterial;
		Run("call Time fixedDeltaTime 1", "call Time timeScale 15", "call engine OnClick", "frames 60");
		Near(0.75f, Plane.engineSource.pitch, 0.002f);
		Near(0.5f, m.GetFloat("_Alpha"), 0.01f);
		Run("call engine OnClick", "frames 20");
		Near(0.5f, Plane.engineSource.volume, 0.002f);
		Near(1f, m.GetFloat("_Alpha"));
	}

	[Fact] // The crate loses its sideways push on a collision; lift stays 9.7 a connected part.
	public void CrateStopsOnCollision()
	{
		StartLevel(1);
		Run("call Crate MovePosition 200,0.5,500", "frames 2");
		ConstantForce f = Obj("Crate").GetComponent<ConstantForce>();
		Assert.Equal(0f, f.force.x);
		Near(29.1f, f.force.y);
	}

	[Fact] // The water scrolls and breathes its alpha with time.
	public void MovingWaterAnimates()
	{
		StartLevel(1);
		Material m = Obj("Water").GetComponent<Renderer>().material;
		Run("frames 60");
		float t = Time.time;
		Near(Mathf.Sin(t) * 0.074f + 0.6f, m.color.a, 0.001f);
		Near(Mathf.Cos(t * 0.28f) * 0.06f + Mathf.Cos(t * 0.24f) * -0.07f, m.mainTextureOffset.y, 0.001f);
	}

	[Fact] // Loading the level without choosing one removes the plane rig and the test stuff.
	public void NoLevelChosenRemovesRigAndTestStuff()
	{
		Run("call Menu_LevelSelect_NGUI AdLoadingComplete", "frames 2");
		Assert.Null(Obj("PlaneRig"));
		Assert.Null(Obj("TestStuff"));
	}
}
