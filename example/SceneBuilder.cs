/*
 * Builds the menu scene in code and registers the level scene for later loading. Make creates each
 * object inactive, records it by name in Objects, where a later object of the same name replaces
 * the entry, and queues it in wake unless it is asked to stay inactive. Builders fill in component
 * fields while the objects are asleep. Build then activates the queue in creation order, and
 * BuildLevel does the same under a root named "Level". BuildLevel runs through Host each time that
 * scene loads, after the menu built by Build exists.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The game's one scene, built in code as the editor would: objects named, components added and their
/// inspector fields filled before anything wakes, blank placeholders for art and sound, the project's
/// layers and tags. The menu side is active; the level, all under "Level", is the scene that AdLoadingComplete loads.
/// </summary>
public static class SceneBuilder
{
	/// <summary> Every object made, by name (inactive ones too). </summary>
	public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
	/// <summary>
	/// The goal position, 30000 m ahead along z. The destination object, the ground's length and
	/// the positions of several triggers are derived from it.
	/// </summary>
	public static readonly Vector3 Destination = new Vector3(0f, 0f, 30000f);
	/// <summary>
	/// Objects waiting to be activated at the end of Build or BuildLevel, in creation order.
	/// </summary>
	static readonly List<GameObject> wake = new List<GameObject>();

	// Made inactive so no Awake runs before the fields are filled; Build and BuildLevel activate them in order.
	static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f, bool active = true)
	{
		var g = new GameObject(name);
		g.SetActive(false);
		if (parent != null)
		{
			// worldPositionStays is false, so the local position set below is relative to the
			// parent; the parent's layer is copied as well.
			g.transform.SetParent(parent.transform, false);
			g.layer = parent.layer;
		}
		g.transform.localPosition = new Vector3(x, y, z);
		// A duplicate name replaces the earlier entry, so the lookup finds the most recent object.
		Objects[name] = g;
		// An object made with active false is never queued and stays asleep until the game
		// activates it.
		if (active) wake.Add(g);
		return g;
	}

	static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
	/// <summary>
	/// Objects made this way always join the wake queue.
	/// </summary>
	static T Make<T>(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) where T : Component => Add<T>(Make(name, parent, x, y, z));

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel l = Make<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	static BoxCollider Box(GameObject g, float sx, float sy, float sz, float cy = 0f, bool trigger = false)
	{
		BoxCollider b = Add<BoxCollider>(g);
		b.size = new Vector3(sx, sy, sz);
		b.center = new Vector3(0f, cy, 0f);
		b.isTrigger = trigger;
		return b;
	}

	// A touch target of the 3D cockpit UI: a thin trigger box on Ignore Raycast, out of the way of physics.
	static GameObject Ui(string name, GameObject parent, float x, float y, float w, float h)
	{
		GameObject g = Make(name, parent, x, y);
		// Layer 2 replaces the parent's layer, which Make copied.
		g.layer = 2;
		Box(g, w, h, 0.01f, 0f, true);
		return g;
	}

	static GameObject Trigger(string name, GameObject parent, float x, float z, float w, float h, float d, string tag = "Untagged")
	{
		GameObject g = Make(name, parent, x, 0f, z);
		// The box's centre is lifted to h/2 - 5, so it spans from 5 m below the object up to h -
		// 5; for example, h = 60 spans -5 to 55.
		Box(g, w, h, d, h / 2f - 5f, true);
		g.tag = tag;
		return g;
	}

	static Material Mat(string name, params string[] props) => new Material(name, props);
	static Material Lit(string name) => Mat(name, "_Lighting", "_Color", "_MainTex");
	/// <summary>
	/// One second of mono audio at 44100 Hz.
	/// </summary>
	static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

	static Renderer Draw(GameObject g, params Material[] mats)
	{
		Renderer r = Add<Renderer>(g);
		r.materials = mats;
		return r;
	}

	/// <summary> Clears the engine and builds the scene again; returns the objects by name. </summary>
	public static Dictionary<string, GameObject> Build()
	{
		// The engine is cleared before the dictionaries, and the random seed is fixed at 0, so
		// each rebuild starts the same way.
		Host.Reset();
		Random.InitState(0);
		Objects.Clear();
		wake.Clear();
		// Named layers: 8 holds the plane, 9 the rock and 10 the terrain; the plane's ground mask
		// refers to 10.
		Host.SetLayerName(8, "Motorcycle");
		Host.SetLayerName(9, "Buildings");
		Host.SetLayerName(10, "ground_terrain");

		// ---- Menu side: settings, services, sounds, menus and screens.
		Make<Persistent>("Persistent");
		Make<AdMob_Manager>("AdMob_Manager");
		Make<GoogleAnalytics>("GoogleAnalytics");
		Make<StaticBits>("StaticBits");
		SoundHandler sound = Make<SoundHandler>("SoundHandler");
		// Each public AudioClip field of SoundHandler gets a placeholder clip named after the
		// field.
		foreach (FieldInfo f in typeof(SoundHandler).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sound, Clip(f.Name));

		BriefManager brief = Make<BriefManager>("BriefManager");
		string[] weather = "Sunny,Clear skies,Light showers,Overcast,Windy,Storm,Heavy storm,Thunder,Clearing,Sunny spells".Split(',');
		string[] places = "Sunny Dale,SeaCove Airstrip,Long Island,Redpoint,Centity,SeaGrove,Arrowpoint,Harbour Field,Pine Ridge,Cliffside".Split(',');
		// Twenty briefing entries are built from the ten names. For example, i = 3 gives "09:15",
		// and i = 17 gives hour 6 + 1 and minute 425 mod 60, so "07:05". Entries from i = 10 on
		// add " North", as in "Long Island North Airport".
		for (int i = 0; i < 20; i++)
		{
			brief.WeatherList.Add(weather[i % 10]);
			brief.DepartureTimeList.Add((6 + i % 16).ToString("00") + ":" + (i * 25 % 60).ToString("00"));
			brief.DestinationAirportList.Add(places[i % 10] + (i >= 10 ? " North" : "") + " Airport");
		}

		GameObject ui = Make("UIRoot");
		Menu_LevelSelect_NGUI menu = Make<Menu_LevelSelect_NGUI>("Menu_LevelSelect_NGUI", ui);
		menu.crashLabel = Label("CrashLabel", menu.gameObject);
		// The brief screen stays inactive. Its labels are queued, but they stay inactive in the
		// hierarchy until the brief screen itself is switched on.
		GameObject briefScreen = menu.briefScreen = Make("BriefScreen", ui, active: false);
		SetLoadScreenValues load = Add<SetLoadScreenValues>(briefScreen);
		load.TopLoadingLabel = Label("TopLoadingLabel", briefScreen);
		load.LevelNameLabel = Label("LevelNameLabel", briefScreen);
		load.LevelWeatherLabel = Label("LevelWeatherLabel", briefScreen);
		load.LevelTimeLabel = Label("LevelTimeLabel", briefScreen);
		load.LevelDestinationLabel = Label("LevelDestinationLabel", briefScreen);
		Add<SetSelfLevelNum>(Label("LevelNumLabel", briefScreen).gameObject);
		UILabel news = Label("NewsTicker", briefScreen);
		SetNextNewsMessage ticker = Add<SetNextNewsMessage>(news.gameObject);
		ticker.SelfLabel = news;
		ticker.SelfTween = Add<TweenPosition>(news.gameObject);
		// When the tween finishes, it calls OnTweenComplete on the news label's object.
		ticker.SelfTween.eventReceiver = news.gameObject;
		ticker.SelfTween.callWhenFinished = "OnTweenComplete";

		GameObject darken = Make("IntroTopDarken", ui);
		Add<UISprite>(darken);
		Add<IntroTopDarken>(darken);
		AskDialog dialog = Make<AskDialog>("AskDialog", ui);
		dialog.DialogGroup = Make("DialogGroup", dialog.gameObject, active: false);
		dialog.DialogMessage = Label("DialogMessage", dialog.DialogGroup);
		ControlSelection_Manager controls = Make<ControlSelection_Manager>("ControlSelection_Manager", ui);
		controls.panel = Make("ControlSelectionPanel", controls.gameObject, active: false);
		Label("ControlSelectionLabel", controls.panel, "Choose your controls: Tilt or Joystick");
		FlightReview review = Make<FlightReview>("FlightReview", ui);
		review.panel = Make("FlightReviewPanel", review.gameObject, active: false);
		review.feedbackLabel = Label("FeedbackLabel", review.panel);
		review.scoreLabel = Label("ScoreLabel", review.panel);
		BatteryIndicator battery = Make<BatteryIndicator>("BatteryIndicator", ui);
		battery.topLabel = Label("BatteryTopLabel", battery.gameObject);
		battery.bottomLabel = Label("BatteryBottomLabel", battery.gameObject);
		// Twenty-four inactive highlights fill BatteryIndicator's partHighlights array, which has
		// that same length.
		for (int i = 0; i < 24; i++) battery.partHighlights[i] = Make("Highlight" + i, battery.gameObject, active: false);

		GameObject touch = Make("MobileControls", ui);
		// The seven touch textures are made as children before mobileControlsCS is added to their
		// parent.
		foreach (string n in "brake,throttle,left,right,undo,jump,esc".Split(',')) Make<GUITexture>(n, touch);
		Add<mobileControlsCS>(touch);
		GameObject rec = Make("RecIcon", ui);
		Add<UISprite>(rec);
		Add<RecIconBlink>(rec);
		UILabel fps = Label("FPSLabel", ui);
		Add<debugFPS>(fps.gameObject).FPSLabel = fps;
		VirtualBannerManager banner = Make<VirtualBannerManager>("VirtualBannerManager", ui);
		banner.VirtualBanner = Make("VirtualBanner", banner.gameObject, active: false);
		Make<debugLoadAd>("DebugLoadAd", ui);
		GameObject cutsceneUI = Make("CutsceneUI", ui, active: false);
		Label("CutsceneLabel", cutsceneUI, "Flight complete!");

		// ---- The main camera: the menu view, then it follows the plane.
		GameObject cam = Make("MainCamera", null, 0f, 12f, -40f);
		cam.tag = "MainCamera";
		cam.transform.localEulerAngles = new Vector3(10f, 0f, 0f);
		Camera mainCam = Add<Camera>(cam);
		// The camera's rigidbody is kinematic and ignores gravity, so only CameraFollow moves it.
		Rigidbody camBody = Add<Rigidbody>(cam);
		camBody.isKinematic = true;
		camBody.useGravity = false;
		CameraFollow follow = Add<CameraFollow>(cam);
		follow.SelfRigidbody = camBody;
		follow.CutsceneUI = cutsceneUI;
		// ~0 selects every layer for both camera masks.
		follow.DefaultCameraMask = ~0;
		follow.CutsceneCameraMask = ~0;
		Add<SetCullRanges>(cam).SelfCamera = mainCam;
		// BuildLevel is not run here; Host calls it whenever the scene "Level" is loaded.
		Host.AddScene("Level", BuildLevel);
		// Activation follows creation order, so each object wakes after the fields it needs have
		// been filled.
		foreach (GameObject g in wake) g.SetActive(true);
		return Objects;
	}

	/// <summary> The scene "Level", loaded by AdLoadingComplete, anew each time. Children wake in this order. </summary>
	static void BuildLevel()
	{
		// Clearing the queue keeps the menu objects from being activated again when the level
		// loads.
		wake.Clear();
		// This relies on Persistent having woken during Build; the goal is set before any level
		// object wakes.
		Persistent.self.goalPosition = Destination;
		// The root stays inactive until the end, so no child wakes while the level is half built.
		GameObject level = Make("Level", null, active: false);
		GameObject events = Make("LevelEvents", level);
		Add<LevelEvents>(events);
		Add<ScoreJudgement>(events);
		ControlHandler handler = Make<ControlHandler>("ControlHandler", level);
		handler.btnExit = Make<UISprite>("ExitButton", handler.gameObject);
		handler.btnRestart = Make<UISprite>("RestartButton", handler.gameObject);
		CollectableManager collect = Make<CollectableManager>("CollectableManager", level);
		Make<StartPoint>("StartPoint", level, 0f, 2f, 0f);

		// The plane on its rig (Motorcycle_Controller.Start removes the rig when no level was chosen).
		GameObject rig = Make("PlaneRig", level);
		GameObject plane = Make("plane", rig, 0f, 2f, 0f);
		// Layer 8 is set before the plane's children are made, so the wheels, triggers and camera
		// points made under it inherit it.
		plane.layer = 8;
		Rigidbody body = Add<Rigidbody>(plane);
		body.mass = 0.15f;
		Box(plane, 10f, 2f, 12f, 0.5f);
		Motorcycle_Controller pc = Add<Motorcycle_Controller>(plane);
		pc.body = body;
		pc.MainPlaneTransform = plane.transform;
		pc.engineSource = Add<AudioSource>(plane);
		pc.windSource = Add<AudioSource>(plane);
		pc.engineSource.clip = Clip("engine");
		pc.windSource.clip = Clip("wind");
		pc.engineSource.loop = pc.windSource.loop = true;
		// Tuned so a whole flight can be typed: thrust 900 m/s² x enginePercent against the game's 5% velocity
		// damping a step gives about 300 m/s rolling and 360 m/s flying at full throttle; the light body keeps a
		// throttled-back touchdown well under the 350 crash force, while a dive still goes over it.
		pc.accelerationSpeed = 0.5f;
		pc.maxSpeed = 300f;
		pc.forwardForce = 135f;
		// 1 << 10 | 1 << 4 is 1040, covering the terrain layer 10 and layer 4, which the water
		// uses.
		pc.GroundLayerMask = (1 << 10) | (1 << 4);
		// Twenty times, from 120 s up to 120 + 15 x 19 = 405 s.
		for (int i = 0; i < 20; i++) pc.timeArray.Add(120f + 15f * i);
		string[] wheel = { "WheelRearLeft", "WheelRearRight", "WheelFront" };
		for (int i = 0; i < 3; i++)
		{
			// The rear wheels sit at x = -1.5 and 1.5 with z = -1, and the front wheel at x = 0
			// with z = 3, all 1.5 m below the plane.
			WheelCollider w = Make<WheelCollider>(wheel[i], plane, i == 2 ? 0f : i * 3f - 1.5f, -1.5f, i == 2 ? 3f : -1f);
			w.radius = 0.5f;
			w.suspensionDistance = 0.005f;
			Add<WheelWaterCheck>(w.gameObject);
			pc.wheels.Add(w);
		}
		// The body trigger has the same footprint as the solid box but is twice as tall and
		// centred on the plane.
		Add<BodyTrigger>(Box(Make("BodyTrigger", plane), 10f, 4f, 12f, 0f, true).gameObject);
		pc.camTargPosForward = Make("CamTargForward", plane, 0f, 6f, -25f).transform;
		pc.camTargPosReverse = Make("CamTargReverse", plane, 0f, 6f, 25f).transform;
		pc.camTargPosFirstPerson = Make("CamTargFirstPerson", plane, 0f, 1f, 1f).transform;
		Make<SelfSpin>("Propeller", plane, 0f, 0f, 6.2f).SelfMaterial = Mat("PropellerMat", "_Alpha");
		pc.PlaneCamera = Make<Camera>("PlaneCamera", plane, 0f, 1f, 1f);
		DockToCameraPoint dock = Add<DockToCameraPoint>(pc.PlaneCamera.gameObject);
		float[] dockY = { 1f, -1.8f, 4f, 1f }, dockZ = { 1f, 3f, -14f, 0f };
		// The dock points are (0,1,1), (0,-1.8,3), (0,4,-14) and (6,1,0) in the plane's space.
		for (int i = 0; i < 4; i++) dock.CameraDockPoints.Add(Make("Dock" + (i + 1), plane, i == 3 ? 6f : 0f, dockY[i], dockZ[i]).transform);

		// The cockpit: a 3D UI below the world, seen by its own camera, as the levers' drag maths expects.
		CockpitManager cockpit = Make<CockpitManager>("CockpitManager", level);
		// The cockpit sits 50 m below the origin, and its camera sits one unit behind it along z.
		GameObject cp = cockpit.Cockpit = Make("Cockpit", level, 0f, -50f, 0f);
		Add<CockpitScaling>(cp).ApplyMovement = true;
		Camera ui3d = Make<Camera>("UI3DCamera", level, 0f, -50f, -1f);
		// Each public GameObject field of CockpitManager except Cockpit gets a child of the
		// cockpit named after the field. This has to happen before the Draw calls below use
		// PFDInnerCircle and LowFuelIndicator.
		foreach (FieldInfo f in typeof(CockpitManager).GetFields())
			if (f.FieldType == typeof(GameObject) && f.Name != "Cockpit") f.SetValue(cockpit, Make(f.Name, cp));
		Draw(cockpit.PFDInnerCircle, Mat("PFDMat", "_Lighting", "_MainTex"));
		Draw(cockpit.LowFuelIndicator, Mat("LowFuelMat", "_Color")).material.color = new Color(0.2f, 0.8f, 0.2f);
		cockpit.AnnunciatorLabel = Make<TextMesh>("AnnunciatorPanel", cp);
		cockpit.LeftSmoke = Make<ParticleSystem>("SmokeLeft", plane);
		cockpit.MiddleSmoke = Make<ParticleSystem>("SmokeMiddle", plane);
		cockpit.RightSmoke = Make<ParticleSystem>("SmokeRight", plane);
		cockpit.Backlights.Add(Mat("BacklightMat", "_Color"));
		cockpit.Backlights.Add(Mat("GaugeBacklightMat", "_Color"));
		cockpit.ElectricDevices.Add(Mat("RadioScreenMat", "_Lighting"));
		pc.levelTimeLabel = Label("TimeLeftLabel", cp);
		CockpitLightManager lights = Make<CockpitLightManager>("CockpitLights", cp);
		// Each light starts with its renderer disabled. LightRefID and LightRefString are filled
		// in step, so index i of one matches index i of the other.
		foreach (string n in "fuel,gear,seatbelt,door,fire".Split(','))
		{
			GameObject l = Make("Light_" + n, lights.gameObject);
			Draw(l, Mat("LightMat_" + n, "_Color")).enabled = false;
			lights.LightRefID.Add(Add<LightHandler>(l));
			lights.LightRefString.Add(n);
		}
		SwitchManager switches = Make<SwitchManager>("SwitchManager", cp);
		string[] names = "engine,electric,backlights,door,seatbelt,coms".Split(',');
		// The six switches sit 0.06 apart, from x = -0.15 to 0.15, with a component list and a
		// name list kept in step.
		for (int i = 0; i < 6; i++)
		{
			switches.SwitchRefID.Add(Add<SwitchHandler>(Ui(names[i], switches.gameObject, 0.06f * i - 0.15f, 0.25f, 0.05f, 0.05f)));
			switches.SwitchRefString.Add(names[i]);
		}
		// Each lever is a touch target with a handle child and a reference to the cockpit camera.
		Lever_3DNGUI throttle = Add<Lever_3DNGUI>(Ui("ThrottleLever", cp, 0.2f, 0f, 0.05f, 0.3f));
		throttle.UI3DCamera = ui3d;
		throttle.LeverObject = Make("ThrottleHandle", throttle.gameObject);
		GearStick_LandingGear3D gear = Add<GearStick_LandingGear3D>(Ui("LandingGearLever", cp, 0.3f, 0f, 0.05f, 0.3f));
		gear.UI3DCamera = ui3d;
		gear.LeverObject = Make("LandingGearHandle", gear.gameObject);
		GearStick_DrivingGear3D drive = Add<GearStick_DrivingGear3D>(Ui("DrivingGearLever", cp, -0.2f, -0.2f, 0.3f, 0.05f));
		drive.UI3DCamera = ui3d;
		drive.LeverObject = Make("DrivingGearHandle", drive.gameObject);
		Joystick_NGUI stick = Add<Joystick_NGUI>(Ui("Joystick", cp, -0.3f, 0f, 0.2f, 0.2f));
		stick.Thumb = Make("JoystickThumb", stick.gameObject).transform;
		GameObject readout = Make("DistanceReadout", cp, 0f, 0.2f);
		Add<DistanceFromDest>(readout).SelfTextMesh = Add<TextMesh>(readout);
		GameObject arrow = Make("GPSArrow", cp, 0f, 0.1f);
		ArrowPointer pointer = Add<ArrowPointer>(arrow);
		pointer.GreenArrowMat = Mat("GreenArrowMat", "_Color");
		pointer.RedArrowMat = Mat("RedArrowMat", "_Color");
		pointer.ArrowRenderer = Draw(arrow, pointer.GreenArrowMat);
		Camera zoom = Make<Camera>("ZoomCamera", level);
		Add<ZoomOutPerspective>(zoom.gameObject).SelfCamera = zoom;
		Add<MouseLook>(Make<Camera>("MouseLookCamera", level).gameObject);
		// The main camera already exists from Build, so it can be read from Objects.
		Add<CopyCat>(Make<Camera>("CopyCatCamera", level).gameObject).target = Objects["MainCamera"].transform;
		debugFlyCamera fly = Add<debugFlyCamera>(Make<Camera>("FlyCamera", level, 0f, 50f, -100f).gameObject);
		// The fly points are (-100,60,100), (0,70,300) and (100,80,500).
		for (int i = 0; i < 3; i++) fly.CameraPoints.Add(Make("FlyPoint" + i, level, 100f * (i - 1), 60f + 10f * i, 100f + 200f * i).transform);

		Camera chase = Make<Camera>("ChaseCamera", level, 0f, 8f, -20f);
		CameraFollow2D follow2D = Add<CameraFollow2D>(chase.gameObject);
		follow2D.camLookTarget = plane.transform;
		follow2D.camPosTarget = pc.camTargPosForward.gameObject;

		// ---- World: destination, ground, water, hill, weather and light, props and triggers.
		GameObject dest = Make("Destination", level, Destination.x, Destination.y, Destination.z);
		// The landing area is a tagged trigger at the destination, 200 m wide, 60 m tall and 1000
		// m deep.
		collect.CurLevelLoopScript = Trigger("LandingArea", dest, 0f, 0f, 200f, 60f, 1000f, "LandingArea").GetComponent<BoxCollider>();
		Material groundMat = Lit("GroundMat"), waterMat = Lit("WaterMat"), buildingMat = Lit("BuildingMat");
		GameObject ground = Make("Ground", level, 0f, 0f, Destination.z / 2f);
		ground.layer = 10;
		// The ground is centred at z = 15000 and is 60000 m deep, so it spans z = -15000 to 45000
		// and x = ±20000; the box runs from y = -10 up to 0.
		Box(ground, 40000f, 10f, Destination.z + 30000f, -5f);
		Draw(ground, groundMat);
		GameObject hill = Make("Hill", level, -2500f, 0f, 4000f);
		hill.layer = 10;
		// The hill rises from the ground to 600 m.
		Box(hill, 1000f, 600f, 1000f, 300f);
		Draw(hill, groundMat);
		GameObject water = Make("Water", level, 600f, 0f, 3000f);
		water.layer = 4;
		water.tag = "Water";
		// The water is a 1 m thick trigger slab spanning y = -0.9 to 0.1.
		Box(water, 400f, 1f, 2000f, -0.4f, true);
		Draw(water, waterMat);
		Add<MovingWater>(water);

		WeatherManager wm = Make<WeatherManager>("WeatherManager", level);
		wm.RainWorld = Make<ParticleSystem>("Rain", wm.gameObject);
		wm.RainSplashController = Make<ParticleSystem>("RainSplash", wm.gameObject);
		wm.Lightning = Make<ParticleSystem>("Lightning", wm.gameObject);
		wm.SunFlare = Make<LensFlare>("Sun", wm.gameObject, 0f, 5000f, 20000f);
		wm.MorningMaterial = Lit("SkyMorning");
		wm.DayMaterial = Lit("SkyDay");
		wm.AlmostNightMaterial = Lit("SkyAlmostNight");
		wm.NightMaterial = Lit("SkyNight");
		GameObject sky = Make("Sky", level);
		wm.SkyBox = Draw(sky, wm.DayMaterial);
		Add<skySpin>(sky).spinSpeed = 1f;
		weatherConditions snow = Make<weatherConditions>("WeatherConditions", level);
		snow.SnowEffect = Make<ParticleSystem>("Snow", snow.gameObject);
		// The sky, ground, water and building materials are all given to UnlitManager.
		Make<UnlitManager>("UnlitManager", level).UnlitFakeLightingMats = new List<Material> { wm.MorningMaterial, wm.DayMaterial, wm.AlmostNightMaterial, wm.NightMaterial, groundMat, waterMat, buildingMat };

		GameObject grass = Make("Grass", level, 30f, 0f, 200f);
		Add<ParticleEmitter>(grass);
		Add<ParticleRenderer>(grass);
		FastGrass fg = Add<FastGrass>(grass);
		fg.myMaterial = new[] { Mat("GrassMat") };
		fg.packedGrassCount = 8;
		for (int i = 0; i < 8; i++)
		{
			// The eight grass points run from x = 30 to 51 and cycle through z = 200, 205 and 210.
			fg.xPositions.Add(30f + 3f * i);
			fg.yPositions.Add(0f);
			fg.zPositions.Add(200f + 5f * (i % 3));
		}
		GameObject billboard = Make("Billboard", level, -40f, 5f, 300f);
		T4MBillBObjSC bill = Add<T4MBillBObjSC>(billboard);
		bill.Render = Draw(billboard, Mat("BillboardMat"));
		bill.Transf = billboard.transform;
		GameObject rock = Make("Rock", level, 80f, 10f, 400f);
		rock.layer = 9;
		Add<AlignToGroundNormal>(rock);
		Box(Make("RockMesh", rock), 4f, 2f, 4f);
		// Box returns the collider, not the object, so the rock mesh is fetched from Objects to
		// draw it.
		Draw(Objects["RockMesh"], buildingMat);
		GameObject trees = Make("Trees", level);
		for (int i = 0; i < 3; i++) Make("Tree" + (i + 1), trees, -60f - 20f * i, 30f, 100f + 50f * i);
		Add<snapChildrenToGround>(trees);
		GameObject crate = Make("Crate", level, 200f, 30f, 500f);
		Rigidbody crateBody = Add<Rigidbody>(crate);
		// The mass times 9.81 comes to 29.1.
		crateBody.mass = 29.1f / 9.81f;
		crateBody.drag = 1f;
		Add<ConstantForce>(crate).force = new Vector3(2f, 0f, 0f);
		Box(crate, 2f, 2f, 2f);
		StopOnCollision stop = Add<StopOnCollision>(crate);
		stop.ConnectedParts = new GameObject[2];
		// Two parts, at 1 m and 2 m up, are held to the crate's body by fixed joints.
		for (int i = 0; i < 2; i++) Add<FixedJoint>(stop.ConnectedParts[i] = Make("CratePart" + (i + 1), crate, 0f, 1f + i, 0f)).connectedBody = crateBody;
		Make<DeleteTestStuff>("TestStuff", level);
		Make<DummyPlane>("DummyPlane", level, 50f, 2f, -50f);
		Make<debugHide>("EditorOnlyMarker", level);
		// The analytics, message and halfway triggers lie across the route at z = 800, 1500 and
		// 15000.
		Add<ForceAnalytics>(Trigger("AnalyticsTrigger", level, 0f, 800f, 300f, 3000f, 20f)).LogString = "Passed the first marker";
		Add<sendMsg>(Trigger("MessageTrigger", level, 0f, 1500f, 300f, 3000f, 20f)).Message = "Welcome aboard!\\nFollow the GPS arrow to the airport.";
		Add<sendToast>(Trigger("ToastTrigger", level, 0f, Destination.z / 2f, 300f, 3000f, 20f)).toastMessage = "Halfway there!";
		Trigger("ReverseZone", level, -300f, 0f, 100f, 20f, 100f, "Reverse");
		// The game area ends 5000 m to each side, 3000 m behind the start and 5000 m past the destination.
		float areaLength = Destination.z + 8000f, areaMiddle = Destination.z / 2f + 1000f;
		Trigger("NoFlyZoneAhead", level, 0f, Destination.z + 10000f, 30000f, 20000f, 10000f, "NoFlyZone");
		Trigger("NoFlyZoneBehind", level, 0f, -8000f, 30000f, 20000f, 10000f, "NoFlyZone");
		Trigger("NoFlyZoneLeft", level, -10000f, areaMiddle, 10000f, 20000f, areaLength, "NoFlyZone");
		Trigger("NoFlyZoneRight", level, 10000f, areaMiddle, 10000f, 20000f, areaLength, "NoFlyZone");

		// The debug widgets; the two tilt loggers print every frame, so they start disabled.
		GameObject dbg = Make("DebugWidgets", level, 0f, -60f, 0f);
		Make<DebugFrontLift>("FrontLiftWidget", dbg);
		Make<debugSetBallRotation>("BallWidget", dbg);
		debugSetTurnCoordinator turn = Make<debugSetTurnCoordinator>("TurnCoordinatorWidget", dbg);
		turn.Ball = Make("TurnBall", turn.gameObject);
		turn.Plane = Make("TurnPlane", turn.gameObject);
		Make<DebugMovePrimaryFlightDisplay>("PFDWidget", dbg);
		Make<debugFlickSwitch>("FlickSwitch", dbg);
		GameObject lamp = Make("FlashLight", dbg);
		Draw(lamp, Mat("LampFrameMat", "_Color"), Mat("LampGlassMat", "_Color"));
		Add<debugFlashLight>(lamp);
		debugSetLodQuality lod = Make<debugSetLodQuality>("LodButton", dbg);
		lod.LodLevelLabel = Label("LodLabel", lod.gameObject);
		Make<debugGotClick>("ClickTest", dbg);
		Make<TiltQuat>("TiltQuat", dbg).enabled = false;
		Make<BrinolorTiltTest>("BrinolorTiltTest", dbg).enabled = false;

		foreach (GameObject g in wake) g.SetActive(true);
		// Activating the root wakes every queued child at once, in hierarchy order.
		level.SetActive(true);
	}
}
