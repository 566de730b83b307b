/*
 * Runs whole-level and scene checks in the same way as the flight tests: a tutorial's timed hints,
 * a full scripted level 1 flight and landing, a hard-landing crash, weather, cameras, a dialog,
 * the news ticker, cockpit lights, screen layout, world scripts, trigger boxes and debug widgets.
 * Each test starts from the freshly built scene that GameTest makes, usually calls StartLevel,
 * then feeds command strings to Run and asserts on labels, active flags and singleton fields.
 * Level1Flight is a shared script that LandingFinishAndReport replays in order. Its frame counts
 * set how long each stick or throttle input is held, so changing one count shifts every later
 * step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public partial class JobTests : GameTest
{
	[Fact] // Level 1 tutorial: first hint after the intro darkening, then ignition, door lock, and the steps in flight.
	public void TutorialSteps()
	{
		StartLevel(1);
		// Counting StartLevel's five frames, the first hint is expected after 150 but by 200
		// frames, and the ignition step by 280.
		Run("call ControlSelection_Manager SelectJoystick", "frames 145");
		Assert.Equal("", Top);
		Run("frames 50");
		Assert.Contains("short flight straight ahead", Top);
		Run("frames 80");
		Assert.Contains("Tap the ignition to start the plane engine.", Top);
		Assert.True(On("Highlight0"));
		// Each completed step hides its own highlight and lights the next one: the ignition uses
		// Highlight0 and the door lock uses Highlight7.
		Run("call engine OnClick", "frames 30");
		Assert.Contains("activate the cabin door lock.", Top);
		Assert.False(On("Highlight0"));
		Assert.True(On("Highlight7"));
		// Full throttle, a 360-frame roll, then a 60-unit pull on the stick held for 60 frames and
		// released; 90 frames later the climb hint is expected, and 210 more bring the landing
		// gear hint with Highlight4.
		Run("call door OnClick", "call Lever_3DNGUI OnDrag 0,1000", "frames 360", "call Joystick_NGUI OnDrag 0,-60", "frames 60", "call Joystick_NGUI OnPress false", "frames 90");
		Assert.Contains("Keep pulling down until you reach a safe altitude", Top);
		Run("frames 210");
		Assert.Contains("Raise the landing gear!", Top);
		Assert.True(On("Highlight4"));
	}

	/// <summary> The README's level 1 flight: take off, climb, level off, cruise, throttle back, glide into the landing area. </summary>
	public static readonly string[] Level1Flight = {
		"call ControlSelection_Manager SelectJoystick", "call engine OnClick", "call door OnClick", "call Lever_3DNGUI OnDrag 0,1000",
		"frames 420", "call Joystick_NGUI OnDrag 0,-30", "frames 60", "call Joystick_NGUI OnPress false", "frames 420",
		"call Joystick_NGUI OnDrag 0,-30", "frames 60", "call Joystick_NGUI OnPress false", "frames 360",
		"call Joystick_NGUI OnDrag 0,30", "frames 6", "call Joystick_NGUI OnPress false", "call LandingGearLever OnClick",
		"frames 2900", "call Lever_3DNGUI OnDrag 0,-126", "call LandingGearLever OnClick", "frames 2250" };

	/// <summary>
	/// The whole script must end on the ground inside the landing area without a crash. Only
	/// stopping the engine ends the level.
	/// </summary>
	[Fact] // A whole level 1 flight, then the next level starts clean.
	public void LandingFinishAndReport()
	{
		StartLevel(1);
		// In the script, each stick input is a drag followed by OnPress false, so it is held for
		// the frames between them. The gear lever is clicked twice, to raise and then lower the
		// gear. The drag of 0,-126 pulls the throttle back for the glide.
		Run(Level1Flight);
		Assert.True(Plane.onGround && BodyTrigger.inLandingArea && !Plane.crashed);
		Assert.Contains("stop the engine to end the level!", Top);
		Assert.False(On("FlightReviewPanel"));
		// Ten frames after the engine stops, the finish flag, review panel and cutscene camera and
		// UI are all expected, with a full score and five feedback lines.
		Run("call engine OnClick", "frames 10");
		Assert.True(BodyTrigger.finish && On("FlightReviewPanel") && CameraFollow.Instance.CutsceneMode && On("CutsceneUI"));
		Assert.Equal("100%", Label("ScoreLabel"));
		Assert.Equal(5, Label("FeedbackLabel").Split('\n').Length);
		Assert.Contains("The pilot did a great job of landing the plane smoothly!", Label("FeedbackLabel"));
		Assert.False(Persistent.self.neverCompletedLevelWithJoystick);
		Assert.Equal(0, Persistent.self.totalChainCrashes);
		Assert.False(On("Cockpit"));
		// Starting level 2 straight after must clear every finish and cutscene state and bring
		// back the cockpit, with the camera returning to first person within 180 frames.
		StartLevel(2);
		Assert.False(CameraFollow.Instance.CutsceneMode || On("CutsceneUI") || On("FlightReviewPanel") || BodyTrigger.finish);
		Assert.True(On("Cockpit") && Menu_LevelSelect_NGUI.Instance.playing);
		Run("frames 180");
		Assert.Equal(Plane.camTargPosFirstPerson.position, Pos("MainCamera"), new NearVector(0.1f));
	}

	[Fact] // Dropping hard onto the ground crashes: level exit, counts, reason, chase camera stops.
	public void RoughLandingCrash()
	{
		StartLevel(6);
		Run("call CameraFollow SetThirdPersonView plane", "frames 20");
		// Zero frames pass after the teleport, so the downward velocity is set before the plane
		// can settle. At 200 units per second from a height of 4, it hits the ground within three
		// frames.
		Teleport("0,4,0", 0);
		string log = Run("call plane velocity 0,-200,0", "frames 3");
		Assert.Contains("Analytics event: Landed too hard | Level 6 (Joystick)", log);
		Assert.True(Plane.crashed && !Menu_LevelSelect_NGUI.Instance.playing);
		Assert.Equal("You landed too hard!", Label("CrashLabel"));
		Assert.Equal(1, Persistent.self.TotalCrashes);
		Assert.Equal(1, Persistent.self.totalChainCrashes);
		Assert.False(IntroTopDarken.Instance.IsActive);
		// After the crash, the chase camera must stay where it was even though the plane is moved
		// 500 units away for 30 frames.
		Vector3 cam = Pos("MainCamera");
		Teleport("50,2,500", 30);
		Assert.Equal(cam, Pos("MainCamera"));
	}

	[Fact] // Level 7's weather: dusk sky, heavy rain, dim light, snow cap, then a lightning flash with thunder.
	public void WeatherAndLight()
	{
		StartLevel(7);
		WeatherManager w = WeatherManager.Instance;
		Assert.Equal("SkyAlmostNight", w.SkyBox.material.name);
		Assert.Equal(0f, w.SunFlare.brightness);
		Assert.True(w.RainWorld.enableEmission);
		Assert.Equal(2000f, w.RainWorld.emissionRate);
		Assert.Equal(50f, w.RainSplashController.emissionRate);
		Near(0.44f, UnlitManager.Instance.UnlitFakeLightingMats[4].GetFloat("_Lighting"), 0.001f);
		Assert.Equal(1000, weatherConditions.Instance.SnowEffect.maxParticles);
		// Lightning comes at a random time, so the test waits up to 300 single frames for it, then
		// two more for the light level and thunder. If it never plays, the checks below fail.
		for (int i = 0; i < 300 && !w.Lightning.isPlaying; i++) Run("frames 1");
		Run("frames 2");
		Assert.True(w.Lightning.enableEmission && UnlitManager.Instance.CurLightLevel > 0.6f);
		Assert.Contains(SoundHandler.self.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name.StartsWith("clip_thunder"));
	}

	[Fact] // Cameras: chase view settles behind the plane, dock point, the 2D chase mode key, cutscene orbit.
	public void Cameras()
	{
		StartLevel(1);
		Run("call CameraFollow SetThirdPersonView plane", "frames 60");
		// The chase view is expected to settle within 0.1 of CamTargForward after 60 frames.
		Assert.True(Vector3.Distance(Pos("CamTargForward"), Pos("MainCamera")) < 0.1f);
		// Dock point 2 is expected to place PlaneCamera at (0, 4, -14) and to report CurActiveCam
		// as 3.
		Run("call DockToCameraPoint SwitchToDockPoint 2");
		Assert.Equal(new Vector3(0f, 4f, -14f), Obj("PlaneCamera").transform.localPosition);
		Assert.Equal(3, DockToCameraPoint.Instance.CurActiveCam);
		Assert.Contains("CameraFollow2D - switching cam modes", Run("key Y down", "frames 1", "key Y up"));
		Assert.False(CameraFollow2D.self.oldMode);
		Run("call CameraFollow SetCutsceneMode true", "frames 2");
		// In cutscene mode the camera is expected at x -100 within 1, with the cockpit hidden.
		Assert.Equal(-100f, Pos("MainCamera").x, 1);
		Assert.False(On("Cockpit"));
	}

	[Fact] // Yes on the graphics dialog, on the menu, sets LOW quality; the dialog pauses while open.
	public void Dialog()
	{
		// No level is started here, so the dialog runs over the menu. While it is open, the game
		// is paused and timeScale is 0. Yes prints nothing, sets LOW quality and restores
		// timeScale to 1.
		Run("call AskDialog ShowDialog \"Lower the graphics quality?\" 1");
		Assert.True(On("DialogGroup") && Persistent.self.paused && Time.timeScale == 0f);
		Assert.Equal("Lower the graphics quality?", Label("DialogMessage"));
		Assert.Equal("", Run("call AskDialog YesClick"));
		Assert.Equal("LOW", Persistent.self.GetQualityState());
		Assert.False(On("DialogGroup") || Persistent.self.paused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact] // The ticker shows the level's story in capitals, sized to the text, then a random one.
	public void NewsTicker()
	{
		Run("call Menu_LevelSelect_NGUI SelectLevel 3", "frames 1");
		UILabel l = Obj("NewsTicker").GetComponent<UILabel>();
		TweenPosition tw = Obj("NewsTicker").GetComponent<TweenPosition>();
		Assert.Equal("TONIGHT'S FORECAST WILL BE LIGHT SHOWERS! PILOTS REMEMBER TO SWITCH YOU PANEL LIGHTS ON!", l.text);
		// The tween runs from the label's printed width x to -x, so the text crosses fully. Its
		// duration is 20 * x / 1300 seconds, so a label 1300 wide takes 20 seconds.
		float x = l.printedSize.x;
		Assert.Equal(new Vector3(x, -2f, 0f), tw.from);
		Assert.Equal(new Vector3(-x, -2f, 0f), tw.to);
		Near(20f * x / 1300f, tw.duration, 0.001f);
		// At 60 frames a second this runs two frames past the tween, so a duration of 13 gives 782
		// frames. By then a new story must be showing and the tween must have restarted from the
		// new width.
		Run("frames " + (int)(tw.duration * 60f + 2f));
		Assert.NotEqual("TONIGHT'S FORECAST WILL BE LIGHT SHOWERS! PILOTS REMEMBER TO SWITCH YOU PANEL LIGHTS ON!", l.text);
		Assert.True(tw.enabled);
		Assert.Equal(l.printedSize.x, tw.from.x);
	}

	[Fact] // Lights by name: steady, flashing at the given speed, and a warning for an unknown name.
	public void CockpitLights()
	{
		StartLevel(1);
		Run("call CockpitLights SetLight fuel true");
		Assert.True(Obj("Light_fuel").GetComponent<Renderer>().enabled);
		// Flashing at speed 2, the gear light is expected to be on at once, off after 16 frames
		// and on again 15 frames later.
		Run("call CockpitLights SetLightFlash gear 2");
		LightHandler g = Obj("Light_gear").GetComponent<LightHandler>();
		Assert.True(g.IsOn);
		Run("frames 16");
		Assert.False(g.IsOn || Obj("Light_gear").GetComponent<Renderer>().enabled);
		Run("frames 15");
		Assert.True(g.IsOn);
		// The name engine has no light, so SetLight logs a warning instead of failing.
		Assert.Contains("Warning: Light: engine was not found for SetLight!", Run("call CockpitLights SetLight engine true"));
	}

	[Fact] // Touch layout for the screen, clearMe, REC blink, FPS label, banners, rate-me URL.
	public void ScreenFurniture()
	{
		// The bottom banner is expected to load in the first frame, before any level starts.
		Assert.Contains("AdMob: SMART_BANNER banner loaded at BOTTOM, shown", Run("frames 1"));
		// At 2048 by 1536, the throttle area is expected 220 wide at x 1757.2, which leaves 70.8
		// pixels to the right edge (2048 - 1757.2 - 220).
		Run("screen 2048 1536", "call MobileControls refresh");
		Assert.Equal(new Rect(1757.2f, 40f, 220f, 240f), Obj("throttle").GetComponent<GUITexture>().pixelInset);
		Run("call mobileControlsCS clearMe");
		Assert.False(On("MobileControls"));
		UISprite rec = Obj("RecIcon").GetComponent<UISprite>();
		// The REC icon is expected to be visible at frame 27 and hidden four frames later.
		Run("frames 27");
		Assert.True(rec.enabled);
		Run("frames 4");
		Assert.False(rec.enabled);
		Assert.Equal("FPS: 60", Label("FPSLabel"));
		Run("call VirtualBannerManager ShowBanner");
		Assert.True(On("VirtualBanner"));
		Run("call VirtualBannerManager HideBanner");
		Assert.False(On("VirtualBanner"));
		// RateMe is expected to log an OpenURL call to the store page.
		Assert.Contains("OpenURL: market://details?id=com.i6.AirplanePilotSimulator3D", Run("call StaticBits RateMe"));
	}

	[Fact] // World scripts once the level runs: grass, snapping, aligning, floating crate, sky, propeller, editor-only marker.
	public void World()
	{
		StartLevel(1);
		// Grass particle 1 is expected at (33, 205) with its centre at half its size, so it rests
		// on the ground.
		Particle p = Obj("Grass").GetComponent<ParticleEmitter>().particles[1];
		Assert.Equal(new Vector3(33f, p.size / 2f, 205f), p.position);
		Assert.Equal(0f, Pos("Tree2").y);
		Assert.Equal(1f, Pos("Rock").y, 3);
		// The floating crate's upward force is expected at 29.1 within 0.01, and the trees and
		// rocks are snapped to heights 0 and 1.
		Near(29.1f, Obj("Crate").GetComponent<ConstantForce>().force.y);
		Assert.False(On("EditorOnlyMarker"));
		Assert.NotNull(DummyPlane.self);
		Assert.NotNull(Obj("TestStuff"));
		float y = Obj("Sky").transform.eulerAngles.y;
		// Starting the engine is expected to turn the sky during the 60 frames and leave the
		// engine sound at volume 0.05.
		Run("call engine OnClick", "frames 60");
		Assert.True(Obj("Sky").transform.eulerAngles.y > y);
		Near(0.05f, Plane.engineSource.volume, 0.002f);
	}

	[Fact] // Trigger boxes: analytics once, message once, toast then gone.
	public void Triggers()
	{
		StartLevel(6);
		// The first marker sends its analytics event during the three frames of the teleport.
		Assert.Contains("Analytics event: Level Triggers | Passed the first marker |  | 0", Teleport("0,2,800"));
		Teleport("0,2,1500");
		Assert.Equal("Welcome aboard!\nFollow the GPS arrow to the airport.", Bottom);
		// StopAll clears the battery messages so that a repeat visit can be checked. Passing both
		// boxes again must send no analytics and show no message, because each box fires only
		// once.
		Run("call BatteryIndicator StopAll");
		string again = Teleport("0,2,800") + Teleport("0,2,1500");
		Assert.DoesNotContain("Analytics", again);
		Assert.Equal("", Bottom);
		// The halfway toast is expected to show its message and then remove its own ToastTrigger
		// object.
		Teleport("0,2,15000");
		Assert.Equal("Halfway there!", Bottom);
		Assert.Null(Obj("ToastTrigger"));
	}

	[Fact] // Debug widgets: clamped needles, flick switch, flash light, LOD toggle, click log, tilt loggers.
	public void DebugWidgets()
	{
		StartLevel(1);
		// Each widget gets an input past its limit. Lift 30, turn 20 and ball -30 are expected to
		// stop at 16 degrees, and 344 is -16 wrapped into 0 to 360. A PFD pitch of 6 is expected
		// to move its widget 0.05 up.
		Run("call FrontLiftWidget PlaneZRotation 30", "call BallWidget BallPosition -30", "call TurnCoordinatorWidget PlaneRotation 20",
			"call PFDWidget PlaneXRotation 6", "call FlickSwitch OnClick", "call FlashLight OnClick", "call LodButton OnClick", "frames 30");
		Near(16f, Obj("FrontLiftWidget").transform.localEulerAngles.z);
		Near(344f, Obj("BallWidget").transform.eulerAngles.z);
		Near(16f, Obj("TurnPlane").transform.eulerAngles.z);
		Near(344f, Obj("TurnBall").transform.eulerAngles.z);
		Near(0.05f, Obj("PFDWidget").transform.localPosition.y);
		Assert.True(Obj("FlickSwitch").GetComponent<debugFlickSwitch>().IsFlicked);
		Near(0.5f, Obj("FlashLight").GetComponent<Renderer>().materials[1].color.a, 0.02f);
		Assert.Equal("YES", Label("LodLabel"));
		Assert.Contains("I got your click!", Run("call ClickTest OnClick"));
		// Both tilt loggers print one line each for the tilt (0.3, -0.6, -0.7) in the first frame.
		string log = Run("tilt 0.3 -0.6 -0.7", "call TiltQuat enabled true", "call BrinolorTiltTest enabled true", "frames 1");
		Assert.Equal("(0.5, -1.0, -0.2)\n(0.6, -0.7, 0.3)\n", log.Replace("\r", ""));
		// Only the last logged line is checked after Space is pressed.
		Assert.EndsWith("(0.0, -0.7, 0.0)\n", Run("key Space down", "frames 1", "key Space up", "frames 1").Replace("\r", ""));
	}
}
