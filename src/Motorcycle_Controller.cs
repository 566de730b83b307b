/*
 * Flies a Rigidbody aircraft through one level. Awake registers a single shared Instance. Start
 * places the aircraft at the start point, freezes it and loads the level's time limit. Update then
 * hands control to the player and runs the timers, the engine spool and the forward-motion check.
 * While the aircraft is controllable and neither finished nor crashed, each FixedUpdate reads
 * wheel contacts for hard landings and touchdown or liftoff, applies steering and wind, pushes
 * thrust, caps speed, raycasts altitude, adds lift and raises cockpit warnings; otherwise it only
 * damps motion. The public Change* methods and ToggleEngine let cockpit UI switch door, seatbelt,
 * gear and engine state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Meant to exist once per scene; a second copy destroys its own GameObject in Awake.
/// </summary>
public class Motorcycle_Controller : MonoBehaviour {
    
    /// <summary>
    /// Level time limit in seconds, read from timeArray in Start. It stays 0 when currentLevelID is
    /// 0 or below.
    /// </summary>
    private float _timeAllowed;
    public float timeAllowed {
        get { return _timeAllowed; }
        private set { _timeAllowed = value; }
    }
    /// <summary>
    /// Counts down in LevelTimeCountdown and is held at 0 once it reaches zero.
    /// </summary>
    private float _timeLeft;
    public float timeLeft {
        get { return _timeLeft; }
        private set { _timeLeft = value; }
    }
    private float _vehiclePos;
    public float vehiclePos {
        get { return _vehiclePos; }
        private set { _vehiclePos = value; }
    }
    private bool _crashed;
    public bool crashed {
        get { return _crashed; }
        private set { _crashed = value; }
    }
    /// <summary>
    /// Local-space z velocity written by CalculateSpeeds. It is capped at maxSpeed but can go
    /// negative when moving backwards. forwardSpeed / maxSpeed serves as the speed ratio for lift,
    /// steering, wind and pitch limits.
    /// </summary>
    private float _forwardSpeed;
    public float forwardSpeed {
        get { return _forwardSpeed; }
        set { _forwardSpeed = value; }
    }
    /// <summary>
    /// Set by the first Awake and cleared in Start when no level is selected.
    /// </summary>
    public static Motorcycle_Controller Instance;
    /// <summary>
    /// Indexed by currentLevelID - 1, so level 1 reads element 0. The list needs an entry for every
    /// positive level ID, or the indexer in Start throws.
    /// </summary>
    public List<float> timeArray = new List<float>();
    /// <summary>
    /// Cleared in Start and OnCrash. On any unpaused Update where it is false, GivePlayerControl
    /// sets it back, so the crashed flag is what keeps the gameplay path off after a crash.
    /// </summary>
    [HideInInspector] public bool isControllable = true;
    public Rigidbody body;
    public Transform camTargPosForward;
    public Transform camTargPosReverse;
    public Transform camTargPosFirstPerson;
    
    /// <summary>
    /// doRotations writes wheels[2] whenever the list is non-empty, so a non-empty list needs at
    /// least three entries. Steering only changes indices 1 and up, so index 0 is never steered.
    /// </summary>
    public List<WheelCollider> wheels = new List<WheelCollider>();
    
    /// <summary>
    /// Shared RaycastHit that CalculateAltitude reuses for every wheel raycast.
    /// </summary>
    RaycastHit hit = new RaycastHit();
    
    public AudioSource windSource;
    float windPitch;
    
    //Sounds
    
    public AudioSource engineSource;
    float enginePitch;
    
    /// <summary>
    /// Written from outside this class; NoFlyZoneCountdown reads it every Update.
    /// </summary>
    private bool _isPlayerInNoFlyZone;
    public bool isPlayerInNoFlyZone {
        get {return _isPlayerInNoFlyZone;} set {_isPlayerInNoFlyZone = value;}
    }
    private bool _overWater;
    public bool overWater {
        get {return _overWater;}
        private set {_overWater = value;}
    }
    
    /// <summary>
    /// Seconds left before an out-of-bounds crash. It goes back to 10 as soon as the flag is false.
    /// </summary>
    private float noFlyTimer = 10f;
    
    //Engine
    
    public float accelerationSpeed = 0.05f;
    /// <summary>
    /// Current throttle output. It is lerped toward engineTarg each Update and multiplies both
    /// thrust and lift. It goes negative in reverse, which also flips ground yaw.
    /// </summary>
    private float _enginePercent;
    public float enginePercent {
        get { return _enginePercent;}
        set { _enginePercent = value;}
    }
    /// <summary>
    /// Throttle target written each physics step by SetEngineTarg. It is clamped to -0.1..2.5 only
    /// while airborne at altitude 50 or more.
    /// </summary>
    float engineTarg;
    float pitchTarg;
    float pitchPercent;
    
    /// <summary>
    /// Largest wheel contact force from the last MonitorWheelForce, not a velocity. It is 0 when no
    /// wheel touches a collider.
    /// </summary>
    private float _fallingSpeed;
    public float fallingSpeed {
        get { return _fallingSpeed; }
        private set { _fallingSpeed = value; }
    }
    /// <summary>
    /// Hard-landing threshold. It is halved with the gear up, so 350 becomes 175.
    /// </summary>
    private float _maxFallingSpeed = 350f;
    public float maxFallingSpeed {
        get { return _maxFallingSpeed; }
        private set { _maxFallingSpeed = value; }
    }
    
    /// <summary>
    /// Both a cap on forwardSpeed and the divisor for every speed ratio, so raising it weakens
    /// lift, steering and wind effects at the same airspeed.
    /// </summary>
    public float _maxSpeed = 30000f;
    public float maxSpeed {
        get { return _maxSpeed; }
        set { _maxSpeed = value; }
    }
    public float _forwardForce = 700f;
    public float forwardForce {
        get { return _forwardForce; }
        set { _forwardForce = value; }
    }
    /// <summary>
    /// Height above ground, averaged from wheel raycasts, minus a 25-unit offset. It is 0 while
    /// grounded, and it falls back to world y when no non-water surface is hit.
    /// </summary>
    private float _altitude;
    public float altitude {
        get { return _altitude; }
        private set { _altitude = value; }
    }
    private float _prevFixedAltitude;
    public float prevFixedAltitude {
        get { return _prevFixedAltitude; }
        private set { _prevFixedAltitude = value; }
    }
    /// <summary>
    /// World y of the body each physics step. Together with prevFixedAltitude it drives the
    /// rapid-descent warning.
    /// </summary>
    private float _fixedAltitude;
    public float fixedAltitude {
        get { return _fixedAltitude; }
        private set { _fixedAltitude = value; }
    }
    private bool _onGround;
    public bool onGround {
        get { return _onGround; }
        private set { _onGround = value; }
    }
    /// <summary>
    /// Adds Time.deltaTime in Update while onGround is true and drops to 0 otherwise.
    /// </summary>
    private float timeOffGround;
    /// <summary>
    /// Set true the first time the aircraft is airborne at altitude 30 or more. Nothing in this
    /// class sets it back to false.
    /// </summary>
    private bool _hasLeftGround;
    public bool hasLeftGround {
        get { return _hasLeftGround; }
        set { _hasLeftGround = value; }
    }
    /// <summary>
    /// The total time spent in a stage
    /// </summary>
    public float TotalTimeInLevel {get; private set;}
    
    /// <summary>
    /// Throttles refreshes of the time label to one every 0.1 s.
    /// </summary>
    float TimeSinceLastTopUpdate;
    
    /// <summary>
    /// Layers hit by both the altitude raycasts and the forward terrain raycast.
    /// </summary>
    public LayerMask GroundLayerMask;
    
    private bool TriggeredLv1Skim = false;
    private bool TriggeredLv1SkimP2 = false;
    
    //Handling
    private bool _landingGearDown = true;
    public bool isLandingGearDown {
        get { return _landingGearDown; }
        set { _landingGearDown = value; }
    }
    
    bool hasTurnedAtAll = false;
    
    /// <summary>
    /// Smoothed copy of altitude, moved 5 * deltaTime of the way each step; with a 0.02 s step that
    /// is 10%.
    /// </summary>
    private float PrevAltitude;
    
    private bool _lowAltitudeActive;
    public bool lowAltitudeActive {
        get { return _lowAltitudeActive; } private set { _lowAltitudeActive = value; }
    }
    private bool _terrainHitActive;
    public bool terrainHitActive {
        get { return _terrainHitActive; } private set { _terrainHitActive = value; }
    }
    /// <summary>
    /// Cooldown in seconds shared by the low-altitude, high-altitude and terrain warnings, so any
    /// one announcement delays the others by 5 s.
    /// </summary>
    float NextAnnounceCD;
    
    private bool _isDoorLocked;
    public bool isDoorLocked {
        get { return _isDoorLocked; } set { _isDoorLocked = value; }
    }
    private bool _isComsOn;
    public bool isComsOn {
        get { return _isComsOn; } private set { _isComsOn = value; }
    }
    private bool _isSeatbeltOn;
    public bool isSeatbeltOn {
        get { return _isSeatbeltOn; }
        set { _isSeatbeltOn = value; }
    }
    
    public Camera PlaneCamera;
    public Transform MainPlaneTransform;
    public UILabel levelTimeLabel;
    
    /// <summary>
    /// PrevPosition gives the per-frame displacement used to set IsMovingForward, which
    /// SetAntiGravity requires before adding lift.
    /// </summary>
    Vector3 PrevPosition; bool IsMovingForward;

    /// <summary>
    /// Makes the level 5 wind hint appear once for the life of this controller.
    /// </summary>
    bool HasDisplayedWindHintThisLv;

    /// <summary>
    /// Destroy is deferred to the end of the frame, so a duplicate still runs the rest of Awake,
    /// including the camera setup.
    /// </summary>
    void Awake() {
        if (!Instance) {
            Instance = this;
        } else {
            Debug.LogError("The Motorcycle_Controller script was created mulitple times!");
            Destroy(gameObject);
        }

        vehiclePos = 0;

        // Far clip plane by quality setting: LOW gives 10000, MID gives 17500, and any other value
        // gives 20000.
        PlaneCamera.farClipPlane = Persistent.self.GetQualityState() == "LOW" ? 10000 : Persistent.self.GetQualityState() == "MID" ? 17500 : 20000;
    }

    void Start() {
        //Set the level begin position
        if (StartPoint.self != null) {
            // Passing false moves only this transform, not its parent.
            setPlanePosition(StartPoint.self.transform.position, StartPoint.self.transform.rotation, false);
        }

        //Update camera targets
        CameraFollow.Instance.CameraPlaneForwardPosition = camTargPosForward;
        CameraFollow.Instance.CameraPlaneReversePosition = camTargPosReverse;
        CameraFollow.Instance.CameraPlaneFirstPersonPosition = camTargPosFirstPerson;

        //If no level is selected, don't progress.
        if (!Menu_LevelSelect_NGUI.Instance.has_selected_one_level) {
            // Instance is cleared so later checks see no controller. Because Destroy is deferred,
            // the rest of Start still runs, including the audio and load registration.
            Instance = null;
            Destroy(transform.parent.gameObject);
        }
        else {
            // FreezeAll holds the body still until GivePlayerControl removes the constraints on
            // the first unpaused Update.
            body.constraints = RigidbodyConstraints.FreezeAll;
            crashed = false;
            isControllable = false;
            
            //Make the plane drive nice
            ControlHandler.SetGear(true);
            CameraFollow.Instance.SetMenuMode(false);
            CameraFollow.Instance.SetFirstPersonView();

            //Grab the time limits for each level.
            if (Menu_LevelSelect_NGUI.Instance.currentLevelID > 0) {
                // Assigns the same value to timeLeft and timeAllowed; level 3, for example, reads
                // timeArray[2].
                timeLeft = timeAllowed = timeArray[Menu_LevelSelect_NGUI.Instance.currentLevelID - 1];
            }
        }

        //Mute audio sources
        if (!Persistent.self.GetSoundState()) {
            engineSource.mute = true;
            windSource.mute = true;
        }

        Menu_LevelSelect_NGUI.Instance.RegisterBikeDidLoad();
        Menu_LevelSelect_NGUI.Instance.RegisterLevelDidLoad();
    }

    /// <summary>
    /// The guard lets this run once per crash and ignores crashes before control is given. It only
    /// sets flags; after that, FixedUpdate takes its else branch and dampenPlane slows the body.
    /// </summary>
    public void OnCrash() {

        if (!crashed && isControllable) {
            LevelEvents.Instance.LevelExit();
            CameraFollow.Instance.CameraLookAt = null;
            Persistent.self.IncTotalCrashes();
            isControllable = false;
        
            crashed = true;
        }
    }

    public void ChangeDoorState(bool state, bool manual) {
        isDoorLocked = state;
        // The lever's control lock is set to the opposite of the door state. Messages appear only
        // for manual changes.
        Lever_3DNGUI.Instance.SetControlLock(!state);

        if (manual) {
            if (isDoorLocked) {
                BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Aircraft Door Locked[-]");
            }
            else {
                BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Aircraft Door Unlocked[-]");
            }
        }
    }

    public void ChangeComsState(bool state) {
        isComsOn = state;
    }

    public void ChangeSeatbeltState(bool state, bool manual) {
        isSeatbeltOn = state;

        if (manual) {
            if (isSeatbeltOn) {
                BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Passenger Seatbelt Indicator Light Enabled[-]");
            }
            else {
                BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Passenger Seatbelt Indicator Light Disabled[-]");
            }
        }
    }

    public void ChangeDrivingGearState(bool state) {
        ControlHandler.SetGear(state);
    }

    /// <summary>
    /// Announces the change, animates suspension and sets wheel grip: stiffness 1 with the gear
    /// down and 0 with it up, so the wheels slide when the gear is raised.
    /// </summary>
    public void ChangeLandingGearState(bool state) {
        isLandingGearDown = state;

        if (state) {
            BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Landing Gear Lowered[-]");
            SoundHandler.playClip(SoundHandler.self.clip_gear_down, true);
        }
        else {
            BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Landing Gear Raised[-]");
            SoundHandler.playClip(SoundHandler.self.clip_gear_up, true);
        }

        if (wheels.Count > 0) {
            StartCoroutine(LandingGearFolding(state));
            foreach (WheelCollider Wheel in wheels) {
                // WheelFrictionCurve is a struct, so it is copied, changed and assigned back. The
                // sideways curve is also copied over the forward one.
                WheelFrictionCurve Stick = Wheel.sidewaysFriction;
                Stick.stiffness = state ? 1f : 0f;
                Wheel.sidewaysFriction = Stick;
                Wheel.forwardFriction = Stick;
            }
        }
    }

    /// <summary>
    /// Lerps every wheel's suspensionDistance over one second of frame time, from 0 to 0.005 when
    /// lowering and from 0.005 to 0 when raising.
    /// </summary>
    IEnumerator LandingGearFolding(bool state) {

        float TargDistMax = 0.005f;
        float TargDistMin = 0f;

        float Timer = 0;

        while (Timer < 1) {
            // Timer is clamped to 1, so the last pass sets the exact end value before the loop
            // exits.
            Timer = Timer + Time.deltaTime < 1 ? Timer + Time.deltaTime : 1f;

            foreach (WheelCollider Wheel in wheels) {
                Wheel.suspensionDistance = Mathf.Lerp(state ? TargDistMin : TargDistMax, state ? TargDistMax : TargDistMin, Timer);
            }
            yield return null;
        }
    }

    /// <summary>
    /// Records the strongest wheel contact force this step and starts a rough-landing crash when it
    /// passes the threshold.
    /// </summary>
    void MonitorWheelForce() {
        fallingSpeed = 0;
        foreach (WheelCollider Wheel in wheels) {
            WheelHit Hit; Wheel.GetGroundHit(out Hit);
            if (Hit.force > fallingSpeed) {
                // Hit.force is only trusted when the hit has a collider, which filters out wheels
                // not touching anything.
                if (Hit.collider) {
                    fallingSpeed = Hit.force;
                }
            }
        }

        // With the gear down, a force of 400 against a threshold of 350 crashes; with the gear up,
        // 200 against 175 also crashes.
        if (fallingSpeed >= maxFallingSpeed * (isLandingGearDown ? 1f : 0.5f)) {
            // The logged force is rounded to the nearest 50, so 412 becomes 8 * 50 = 400.
            GoogleAnalytics.Instance.LogEvent("Landed too hard", "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID + " (" + (Persistent.self.accelerometer ? "Tilt" : "Joystick") + ")", "Ground hit force (Rounded): " + Mathf.RoundToInt(fallingSpeed / 50f) * 50f);

            // The crash only happens when a BodyTrigger is current.
            if (BodyTrigger.currentTrigger != null) {
                Persistent.self.crash_reason = Persistent.self.CRASH_REASON_ROUGH_LANDING;
                BodyTrigger.currentTrigger.doCrash();
            }
        }
    }

    /// <summary>
    /// Called by FixedUpdate when onGround turns from false to true. Scoring and sound are deferred
    /// until a contact force is seen.
    /// </summary>
    void OnGroundTouchdown() {
        StartCoroutine(GroundHitNextFrame());
    }

    IEnumerator GroundHitNextFrame() {
        // Waits until MonitorWheelForce records a positive force. If none arrives, the coroutine
        // keeps waiting.
        while (fallingSpeed <= 0) {
            yield return new WaitForEndOfFrame();
        }

        ScoreJudgement.Instance.OnGroundTouchdown();

        if (isLandingGearDown) {
            SoundHandler.playClip(SoundHandler.self.clip_touch, true);
        }
        else {
            SoundHandler.playClip(SoundHandler.self.clip_touchmetal, true);
            // Belly landing. The scrape clip gets the speed ratio as an extra argument.
            SoundHandler.playClip(SoundHandler.self.clip_scrapeground, true, true, forwardSpeed / maxSpeed);
        }
    }
    void OnGroundLiftoff() {
        SoundHandler.playClip(SoundHandler.self.clip_scrapeground);
    }

    /// <summary>
    /// Adds frame time to the level totals, counts timeLeft down, and rebuilds the label every 0.1
    /// s or when forced.
    /// </summary>
    public void LevelTimeCountdown(bool forceUpdate = false) {
        float dT = Time.deltaTime;
        TotalTimeInLevel += dT;
        TimeSinceLastTopUpdate += dT;
        // One step can leave timeLeft slightly negative, for example 0.01 - 0.016 = -0.006; the
        // next call sets it to 0.
        timeLeft = timeLeft <= 0 ? 0 : timeLeft - dT;

        if (TimeSinceLastTopUpdate >= 0.1f || forceUpdate == true) {
            TimeSinceLastTopUpdate = 0;
            string FormattedString = string.Empty;

            if (Menu_LevelSelect_NGUI.Instance.currentLevelID > 0) {
                // With timeLeft at 12.6 the label reads " Time: 13s". Once timeLeft reaches 0, or
                // when there is no limit, positive level IDs show " Overtime!". Level 0 shows
                // endless mode, and negative IDs get an empty label.
                if (timeAllowed > 0 && timeLeft > 0) {
                    if (timeLeft < 0) { timeLeft = 0; }
                    FormattedString += " Time: " + Mathf.RoundToInt(timeLeft).ToString() + "s";
                }
                else {
                    FormattedString += " Overtime!";
                }
            }
            else if (Menu_LevelSelect_NGUI.Instance.currentLevelID == 0) {
                FormattedString += " Endless mode!";
            }
            levelTimeLabel.text = FormattedString;
            
        }
    }

    /// <summary>
    /// Shows a rounded countdown while the flag is set. After 10 s it records an out-of-bounds
    /// reason and crashes; once crashed is true, Update stops calling this.
    /// </summary>
    void NoFlyZoneCountdown() {
        if (isPlayerInNoFlyZone) {
            BatteryIndicator.Instance.DisplayMsg("Leaving game area! Turn back (" + Mathf.RoundToInt(noFlyTimer) + ")", false, false, 0f, 0);
            noFlyTimer -= Time.deltaTime;

            if (noFlyTimer <= 0f) {
                Persistent.self.crash_reason = Persistent.self.CRAASH_REASON_OOB;
                Motorcycle_Controller.Instance.OnCrash();
                Menu_LevelSelect_NGUI.Instance.LevelCrash();
            }
        }
        else if (noFlyTimer < 10f) {
            noFlyTimer = 10f;
        }
    }

    /// <summary>
    /// Returns true if any wheel is grounded. An empty wheel list logs an error on every call and
    /// counts as airborne.
    /// </summary>
    private bool CheckPlaneGrounded() {
        if (wheels.Count > 0) {
            foreach (WheelCollider Wheel in wheels) {
                if (Wheel.isGrounded) {
                    return true;
                }
            }
        }
        else {
            Debug.LogError("No wheels have been defined for Motorcycle_Controller!", gameObject);
        }
        return false;
    }

    /// <summary>
    /// Runs from Update on every unpaused frame where isControllable is false. The engine sound
    /// starts only if the engine is already on, while wind always starts for a selected level.
    /// </summary>
    void GivePlayerControl() {
        isControllable = true;
        body.constraints = RigidbodyConstraints.None;

        if (Menu_LevelSelect_NGUI.Instance.has_selected_one_level) {
            if (Persistent.self.engineStarted) { engineSource.Play(); }
            windSource.Play();
        }
    }
    
    /// <summary>
    /// Written by ToggleEngine from its ForceStop argument. While true, a running engine can only
    /// be toggled when there is fuel.
    /// </summary>
    public bool EngineLockedOff { get; set; }
    /// <summary>
    /// Calls the plain toggle only when the requested state differs from the current one, so the
    /// engine ends in the requested state when toggling is allowed.
    /// </summary>
    public void SetEngine(bool State)
    {
        if (Persistent.self.engineStarted && State == false)
        {
            ToggleEngine(false);
        }
        else if (!Persistent.self.engineStarted && State == true)
        {
            ToggleEngine(false);
        }
        
    }

    public void ToggleEngine(bool ForceStop = false) {
        // Toggling is allowed with fuel left, or with the engine running and not locked off. For
        // example, with 0 fuel and a running, unlocked engine, one call shuts it off; the next
        // call fails and shows the out-of-fuel message.
        if (CockpitManager.Instance.FuelLevel > 0 || (Persistent.self.engineStarted && !EngineLockedOff)) {
            // ForceStop always turns the engine off and sets the lock, and it shows no message.
            // Otherwise the state flips.
            Persistent.self.engineStarted = ForceStop == true ? false : !Persistent.self.engineStarted;
            EngineLockedOff = ForceStop;
            if (!ForceStop) {
                if (Persistent.self.engineStarted) {
                    BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Engines Enabled[-]");
                    if (!engineSource.isPlaying) {
                        engineSource.Play();
                    }
                }
                else {
                    BatteryIndicator.Instance.DisplayMsg("[FFFFFF]Engines Disabled[-]");
                }
            }
        }
        else {
            if (CockpitManager.Instance.FuelLevel <= 0) {
                BatteryIndicator.Instance.DisplayMsg("[FF0000]The plane is completely out of fuel![-]", false, false, 2, 10);
                BatteryIndicator.Instance.MultiStepAnim(11);
            }
            else {
                BatteryIndicator.Instance.DisplayMsg("[FF0000]The plane engine isn't responding![-]", false, false, 2, 10);
            }
        }
    }

    /// <summary>
    /// Only sets the wind volume. forwardSpeed 42 gives 42 * 11 / 925 ≈ 0.5; volume reaches 1 near
    /// 84.1, and negative speed clamps to 0.
    /// </summary>
    void UpdateAudioPitch() {
        if (crashed || !Menu_LevelSelect_NGUI.Instance.playing) {
            windSource.volume = 0f;
            return;
        }
        windSource.volume = Mathf.Clamp((forwardSpeed * 11) / 925, 0f, 1f);
    }

    void Update() {
        UpdateAudioPitch();
        
        // Control is handed over before the gameplay block, so on the first unpaused frame the
        // timers already run.
        if (!Persistent.self.paused) {
            if (!isControllable)
                GivePlayerControl();

            if (isControllable && !BodyTrigger.finish && !crashed) {
                LevelTimeCountdown(false);
                NoFlyZoneCountdown();
                SetEnginePercent();
                
                timeOffGround = onGround ? timeOffGround + Time.deltaTime : 0f;
                
                // Displacement since the last Update. A negative dot with the facing direction
                // means the aircraft is moving backwards. The first frame measures from the zero
                // vector.
                Vector3 CurrentPosition = transform.position;
                Vector3 Velocity = CurrentPosition - PrevPosition;
                PrevPosition = CurrentPosition;
                
                if (Vector3.Dot(transform.forward, Velocity) < 0) {
                    IsMovingForward = false;
                }
                else {
                    IsMovingForward = true;
                }
            }
        }
    }

    /// <summary>
    /// Order matters. Wheel force is read before the grounded check so a touchdown's coroutine sees
    /// the force. Rotation uses the enginePercent set in Update. Thrust uses the altitude from the
    /// previous step, because altitude is recomputed afterwards. Lift uses the forwardSpeed just
    /// computed.
    /// </summary>
    void FixedUpdate() {
        if (!Persistent.self.paused) {
            if (isControllable && !BodyTrigger.finish && !crashed) {
                MonitorWheelForce();

                bool WasOnGround = onGround;
                onGround = CheckPlaneGrounded();
                
                if (onGround && !WasOnGround) { OnGroundTouchdown(); }
                else if (WasOnGround && !onGround) { OnGroundLiftoff(); }

                // Scrape clip level is enginePercent doubled and clamped, so 0.3 gives 0.6.
                SoundHandler.updateClip(SoundHandler.self.clip_scrapeground, Mathf.Clamp(enginePercent * 2, 0f, 1f));
                
                doRotations();
                SetEngineTarg();
                CalculateSpeeds();
                CalculateAltitude();
                SetAntiGravity();
                AltitudeAlertCheck();
            }
            else {
                dampenPlane();
            }
        }
    }

	/// <summary>
	/// Moves enginePercent toward engineTarg by t = accelerationSpeed * rate * deltaTime, clamped
	/// by Mathf.Lerp to 0..1. With rate 1 and dt 0.02, t = 0.001. When IsSlower is set, t is also
	/// scaled by enginePercent * (1 - engineTarg): at 0.8 toward 0.2 with rate 0.5, t = 0.05 * 0.5
	/// * 0.64 * 0.02 = 0.00032. That factor is 0 at enginePercent 0 or engineTarg 1.
	/// </summary>
	float CalcEnginePercent(float ThrottleAccel, bool IsSlower = false) {
		
		if ( IsSlower )
		{
		 return Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * (ThrottleAccel * (enginePercent - (enginePercent*engineTarg))) * Time.deltaTime);
		}
		else
		{
        return Mathf.Lerp(enginePercent, engineTarg, accelerationSpeed * ThrottleAccel * Time.deltaTime);
		}
    }

    #region Constant accel/decel percent speeds
    /// <summary>
    /// Rates passed to CalcEnginePercent. Grounded slow-down rates are larger, so the engine winds
    /// down faster on the ground. Lower target bands brake harder.
    /// </summary>
    private float AccelSpeedUpMaxGrounded = 1f;
    private float AccelSpeedUpMax = 1f;
    private float AccelSlowDownMaxGrounded = 3f;
    private float AccelSlowDownMax = 0.5f;

    private float AccelSpeedUpMidHighGrounded = 0.8f;
    private float AccelSpeedUpMidHigh = 1f;
    private float AccelSlowDownMidHighGrounded = 4f;
    private float AccelSlowDownMidHigh = 1f;

    private float AccelSpeedUpMidLowGrounded = 0.8f;
    private float AccelSpeedUpMidLow = 1f;
    private float AccelSlowDownMidLowGrounded = 5f;
    private float AccelSlowDownMidLow = 2f;
    
    private float AccelSpeedUpMinGrounded = 0.8f;
    private float AccelSpeedUpMin = 1f;

    private float AccelSlowDownMinGrounded = 6.5f;
    private float AccelSlowDownMin = 2.5f;

    private float AccelSpeedUpReverseGrounded = 4f;
    private float AccelSlowDownReverseGrounded = 50f;
    #endregion

    /// <summary>
    /// Picks a rate from gear direction, the engineTarg band (≥0.8, ≥0.5, ≥0.1, &lt;0.1) and
    /// whether the target is above or below the current value. For example, target 0.6 on the
    /// ground with enginePercent 0.3 uses 0.8.
    /// </summary>
    void SetEnginePercent() {
		if ( !ControlHandler.isForward )
		{
			// In reverse, the target is normally at or below zero, so rate 4 drives it down; rate
			// 50 brings it back up.
			if ( engineTarg <= enginePercent )
			{ 
				enginePercent = CalcEnginePercent(AccelSpeedUpReverseGrounded);
			}
			else
			{
				enginePercent = CalcEnginePercent(AccelSlowDownReverseGrounded, onGround ? false : true);
			}
		}
		else
		{
			if ( engineTarg >= 0.8f )
			{
				if ( engineTarg >= enginePercent )
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMaxGrounded : AccelSpeedUpMax);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMaxGrounded : AccelSlowDownMax, onGround ? false : true);
				}
			}
			else if ( engineTarg >= 0.5f )
			{
				if ( engineTarg >= enginePercent )
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidHighGrounded : AccelSpeedUpMidHigh);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidHighGrounded : AccelSlowDownMidHigh, onGround ? false : true);
				}
			}
			else if ( engineTarg >= 0.1f )
			{
				if ( engineTarg >= enginePercent )
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMidLowGrounded : AccelSpeedUpMidLow);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMidLowGrounded : AccelSlowDownMidLow, onGround ? false : true);
				}
			}
			else if ( engineTarg < 0.1f )
			{
				if ( engineTarg >= enginePercent )
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSpeedUpMinGrounded : AccelSpeedUpMin);
				}
				else
				{
					enginePercent = CalcEnginePercent(onGround ? AccelSlowDownMinGrounded : AccelSlowDownMin, onGround ? false : true);
				}
			}
			else
			{
				// The four bands cover every other value, so this is reached only when engineTarg
				// is NaN.
				enginePercent = CalcEnginePercent(1f);
			}
		}
    }
    void SetEngineTarg() {
        #region Accelerator Pedal Control
        if ((!onGround || !BodyTrigger.finish)) {
            if ( Persistent.self.engineStarted ) {
                // Forward gear uses the lever's y clamped to 0..1. Reverse uses a tenth of it,
                // negated, so y 0.5 gives -0.05.
                engineTarg = ControlHandler.isForward ? Mathf.Clamp(Lever_3DNGUI.Instance.PercentMovement.y, 0f, 1f) : -(Lever_3DNGUI.Instance.PercentMovement.y * 0.1f);
            }
            else {
                if ( onGround ) {
                    engineTarg = 0f;
                }
                else {
                    engineTarg = 0f;
                }
            }

            if (altitude >= 50 && !onGround) {
                // Airborne above 50, a positive pitch of 11 degrees adds 0.2 to the target, so 0.9
                // becomes 1.1 before the clamp.
                engineTarg += getPitchDegrees() / 55;
                engineTarg = Mathf.Clamp(engineTarg, -0.1f, 2.5f);
            }
            
            // Thrust along facing, in default force mode: 700 at full engine, and backwards when
            // enginePercent is negative.
            body.AddForce(body.transform.forward * forwardForce * enginePercent);
        #endregion
        
        #region Recalculate drag with ground friction
            // Drag 2 while sliding on the belly with the gear up; drag 0 otherwise.
            if ( onGround && isLandingGearDown == false ) {
                body.drag = 2f;
            } else {
                body.drag = 0f;
            }
        #endregion
        }
    }
    /// <summary>
    /// Speed along the body's own z axis. It is capped only above, so reversing gives negative
    /// values.
    /// </summary>
    void CalculateSpeeds() {
        #region Update Airspeed values
        Vector3 localVelocity = body.transform.InverseTransformDirection(body.velocity);
        forwardSpeed = localVelocity.z;
        
        if (forwardSpeed > maxSpeed) {
            forwardSpeed = maxSpeed;
        }
        #endregion
    }
    void CalculateAltitude() {
        #region Update Ground/water height values
        prevFixedAltitude = fixedAltitude;
        fixedAltitude = body.transform.position.y;

        PrevAltitude = Mathf.Lerp(PrevAltitude, altitude, 5f * Time.deltaTime);
        altitude = 0f;
        overWater = false;
        int objHits = 0;
        if (wheels.Count > 0) {
            foreach (WheelCollider Wheel in wheels) {
				// Each wheel casts straight down up to its collider half-height + 5000 against
				// GroundLayerMask. Water hits only set overWater and are not averaged.
				if ( Physics.Raycast(Wheel.transform.position, -Vector3.up, out hit, Wheel.collider.bounds.extents.y + 5000, GroundLayerMask) == true )
				{
					if (hit.collider.tag == "Water")
					{
						overWater = true;
					}
					else
					{
						altitude += hit.distance;
						objHits++;
					}
				}
            }
            if (objHits > 0) {
                // Hits at 100, 102 and 104 average 102, minus 0.05 gives 101.95, and after the 25
                // offset 76.95. While grounded both steps give 0.
                altitude = Mathf.Clamp(onGround ? 0 : (altitude / objHits) - 0.05f, 0, int.MaxValue);
                altitude = Mathf.Clamp(altitude - 25f, 0, int.MaxValue);
            }
            else {
                // With only water or nothing below, altitude is the raw world y.
                altitude = fixedAltitude;
            }
        }
        #endregion
        
        #region Update "hasLeftGround" value
        if (!hasLeftGround && altitude >= 30f && !onGround) {
            hasLeftGround = true;
        }
        #endregion
    }
    void SetAntiGravity() {
        if (!onGround || !BodyTrigger.finish) {
            // Lift is speed ratio * g * enginePercent * 3.5, capped at g. With ratio 0.4, engine
            // 0.8 and g 9.81, the formula gives 10.99, which is capped to 9.81, fully cancelling
            // gravity.
            float addedForce = (forwardSpeed / maxSpeed) * Mathf.Abs(Physics.gravity.y) * enginePercent * (isLandingGearDown ? 3.5f : 3.5f);

            if (addedForce > Mathf.Abs(Physics.gravity.y))
                addedForce = Mathf.Abs(Physics.gravity.y);

            // Acceleration mode ignores mass. Lift is added only in forward gear while moving
            // forward.
            if (ControlHandler.isForward && IsMovingForward)
                body.AddForce((Vector3.up * addedForce), ForceMode.Acceleration);
        }
    }
    /// <summary>
    /// Runs three warnings with durations and cooldown. Low altitude needs 3 s at or below 125 with
    /// the gear up or over water. High altitude starts at 1250. The terrain warning needs 1 s of
    /// forward raycast hits. Altitude loss triggers on fast descent below 375. High-altitude and
    /// terrain checks run only when the low-altitude condition is false.
    /// </summary>
    void AltitudeAlertCheck() {
        #region Altitude tracking
        NextAnnounceCD = NextAnnounceCD > 0 ? NextAnnounceCD - Time.deltaTime : 0;
        if ((altitude <= 125) && (!isLandingGearDown || overWater)) {
            // While in the low-altitude condition, the terrain timer restarts.
            hasBeenTerrainWarn = 0;
            hasBeenLowAltTime += Time.deltaTime;

            if (hasBeenLowAltTime >= 3 && !lowAltitudeActive && (NextAnnounceCD <= 0)) {
                NextAnnounceCD = 5;
                CockpitManager.Instance.SetAnnunciatorPanelText("Low Altitude!");
                BatteryIndicator.Instance.DisplayMsg("[FF0000]Low Altitude! (Pull up or lower landing gear now)[-]", false, false, 0, 3);

                terrainHitActive = false;

                SoundHandler.playClip(SoundHandler.self.clip_terrain);
                SoundHandler.playClip(SoundHandler.self.clip_pullup, true, true);

                lowAltitudeActive = true;
            }
        }
        else {
            hasBeenLowAltTime = 0;

            if (lowAltitudeActive) {
                CockpitManager.Instance.SetAnnunciatorPanelText(string.Empty);
                BatteryIndicator.Instance.StopBot(3);

                SoundHandler.playClip(SoundHandler.self.clip_pullup, false);
                lowAltitudeActive = false;
            }
        #endregion

        #region High-altitude Tracking
            if (altitude >= 1250) {
                //Trigger
                if (!highAltitudeActive) {
                    if (NextAnnounceCD <= 0) {
                        NextAnnounceCD = 5;
                        CockpitManager.Instance.SetAnnunciatorPanelText("High altitude!");
                        BatteryIndicator.Instance.DisplayMsg("[FF0000]Cabin pressure too high! Lower altitude now![-]", false, false, 0f, 0);

                        terrainHitActive = false;

                        SoundHandler.playClip(SoundHandler.self.clip_terrain);

                        highAltitudeActive = true;
                    }
                }
            }
            else {
                //Disable
                if (highAltitudeActive) {
                    highAltitudeActive = false;
                    CockpitManager.Instance.SetAnnunciatorPanelText(string.Empty);
                    BatteryIndicator.Instance.StopBot(0);
                }
                
                if (!BodyTrigger.inLandingArea && !onGround && !lowAltitudeActive) {
                    // Starts 27 units ahead and 3 up. The direction is facing with y taken from
                    // Vector3.forward, which is 0, so the 1500-unit ray is level.
                    if ( Physics.Raycast(body.transform.position + (body.transform.forward * 27f) + (body.transform.up * 3f), new Vector3(body.transform.forward.x, Vector3.forward.y, body.transform.forward.z), 1500f, GroundLayerMask) ) {
                        hasBeenTerrainWarn += Time.deltaTime;
                        if (!terrainHitActive && (hasBeenTerrainWarn >= 1f) && (NextAnnounceCD <= 0)) {
                            NextAnnounceCD = 5;
                            terrainHitActive = true;
                            BatteryIndicator.Instance.DisplayMsg("[FF0000]Terrain collision warning! (Pull up to avoid collision)[-]", false, false, 0, 3);
                            SoundHandler.playClip(SoundHandler.self.clip_terrain, true, true);
                        }
                    }
                    else {
                        hasBeenTerrainWarn = 0;
                        if (terrainHitActive) {
                            terrainHitActive = false;
                            SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
                            BatteryIndicator.Instance.StopBot(2);
                        }
                    }
                }
                else {
                    hasBeenTerrainWarn = 0;
                    if (terrainHitActive) {
                        terrainHitActive = false;
                        SoundHandler.playClip(SoundHandler.self.clip_terrain, false);
                        BatteryIndicator.Instance.StopBot(2);
                    }
                }
            }
        #endregion
        }

        #region Altitude-loss tracking
        // A drop of 1 unit per physics step, which is 50 units/s with a 0.02 s step. Time under
        // 375 is added to the counter, and the alarm starts once the counter reaches 1 s.
        if ((prevFixedAltitude - fixedAltitude) >= 1f) {
            if (altitude <= 375f) {
                hasBeenLossAltitudeWarn += Time.deltaTime;
                if (hasBeenLossAltitudeWarn >= 1f && !LossAltWarnPlaying) {
                    LossAltWarnPlaying = true;

                    SoundHandler.playClip(SoundHandler.self.clip_alarm, true);
                    BatteryIndicator.Instance.DisplayMsg("[FF0000]Warning! You are dropping altitude quickly![-]", false, false, 0, 15);
                }
            }
        }
        else {
            if (LossAltWarnPlaying) {
                LossAltWarnPlaying = false;
                SoundHandler.playClip(SoundHandler.self.clip_alarm, false);
                BatteryIndicator.Instance.StopBot(15);
            }
        }
        #endregion
    }

    /// <summary>
    /// Timers and flags for AltitudeAlertCheck.
    /// </summary>
    float hasBeenLowAltTime = 0;
    float hasBeenTerrainWarn = 0;
    bool highAltitudeActive = false;
    bool LossAltWarnPlaying;
    float hasBeenLossAltitudeWarn = 0;
    /// <summary>
    /// Scales velocities on each call. It runs from the FixedUpdate else branch and at the start of
    /// doRotations, so normal flight loses 5% of its airborne speed every step: 100, then 95, then
    /// 90.25.
    /// </summary>
    void dampenPlane() {
        if (BodyTrigger.finish || crashed) {
            if (!onGround) {
                body.angularVelocity = body.angularVelocity * 0.84f;
                body.velocity *= 0.96f;
            }
            else {
                body.angularVelocity = body.angularVelocity * 0.90f;
                body.velocity *= 0.96f;
            }
        }
        else if (onGround) {
            body.angularVelocity = body.angularVelocity * 0.8f;
            body.velocity *= 0.94f;
        }
        else {
            body.angularVelocity = body.angularVelocity * 0.8f;
            body.velocity *= 0.95f;
        }
    }
    void doRotations(bool goodToGo = true) {
        dampenPlane();
        
        #region Control surface diminish with speed
        // enginePercent to the fourth power, clamped to 0.2..0.45. Engine 0.5 gives 0.0625, raised
        // to 0.2; 0.8 gives 0.41; 1 gives 0.45.
        float surfaceCalc = (enginePercent * enginePercent * enginePercent * enginePercent);
        float surfaceMult = Mathf.Clamp(surfaceCalc, 0.2f, 0.45f);
        // Tilt and joystick differ only in pitch rate: 0.3 versus 0.25.
        float yawBy = (Persistent.self.accelerometer ? 0.1f : 0.1f) * surfaceMult;
        float rollBy = (Persistent.self.accelerometer ? 0.2f : 0.2f) * surfaceMult;
        float pitchBy = (Persistent.self.accelerometer ? 0.3f : 0.25f) * surfaceMult;
        #endregion

        #region Bool - rotation control/Yaw rectifier
        bool isNotRolling = false;
        bool isNotPitching = false;
        bool flippedDown = false;
        bool flippedUp = false;
        #endregion
        
        #region Reset Steer to ensure no drifting
        if (wheels.Count > 0) {
            // Resets one wheel's steer every step; the others are set by the steering and roll
            // blocks below.
            wheels[2].steerAngle = 0;
        }
        #endregion

        if (!onGround || !BodyTrigger.finish) {
            
            #region L1 scoring event for momentous turns
            if (ControlHandler.leftDown || ControlHandler.rightDown || ControlHandler.upDown || ControlHandler.downDown)
                hasTurnedAtAll = true;
            #endregion

            #region Wind amount
            // Above a 0.3 speed ratio, wind.x adds world-up yaw, plus roll about facing while
            // airborne. wind.y / 4 adds rotation about the right axis. Quaternion.identity leaves
            // the vectors unchanged.
            if (WeatherManager.Instance.WindAmount != Vector2.zero) {
                if (forwardSpeed / maxSpeed >= 0.3f) {
                    if (!HasDisplayedWindHintThisLv && Menu_LevelSelect_NGUI.Instance.currentLevelID == 5) {
                        BatteryIndicator.Instance.DisplayMsg("[FF0000]Don't lose control of your plane in the wind! Pull the plane back up from wind gusts![-]", false, false, 5f, 10);
                        HasDisplayedWindHintThisLv = true;
                    }

                    body.angularVelocity += Quaternion.identity * Vector3.up * (forwardSpeed / maxSpeed) * WeatherManager.Instance.WindAmount.x;
                    if (!onGround) {
                        body.angularVelocity += Quaternion.identity * body.transform.forward * (forwardSpeed / maxSpeed) * WeatherManager.Instance.WindAmount.x;
                    }

                    body.angularVelocity += Quaternion.identity * body.transform.right * (forwardSpeed / maxSpeed) * (WeatherManager.Instance.WindAmount.y / 4f);
                }
            }
            #endregion

            #region Left/Right Controls
            // Airborne, roll is added only while validRoll allows it, with a small right-axis
            // coupling and yaw when validYaw passes. On the ground with the gear down, it yaws at
            // most 0.1 and steers wheels 1 and up by horzAmount * 10 * speed ratio. With the gear
            // up on the ground, it does nothing.
            if (ControlHandler.leftDown) {
                isNotRolling = true;
                if (!onGround) {
                    Vector3 Vector = body.angularVelocity + (Quaternion.identity * body.transform.forward * rollBy * ControlHandler.horzAmount);
                    body.angularVelocity = validRoll(body.transform.localRotation.eulerAngles, 1) ? Vector : body.angularVelocity;
                    body.angularVelocity += Quaternion.identity * body.transform.right * -pitchBy * 0.1f * ControlHandler.horzAmount;

                    if (validYaw()) {
                        body.angularVelocity += Quaternion.identity * Vector3.up * -yawBy * ControlHandler.horzAmount;
                    }
                }
                else {
                    if (isLandingGearDown) {
                        // The sign flips when enginePercent is negative, so steering inverts in
                        // reverse.
                        body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * -ControlHandler.horzAmount * Mathf.Clamp(Mathf.Abs(enginePercent * 2), 0, 0.1f));
                        for (int j = 0; j < wheels.Count; j++) {
                            if (j > 0) {
                                wheels[j].steerAngle = -ControlHandler.horzAmount * 10f * (forwardSpeed / maxSpeed);
                            }
                        }
                    }
                }
            }
            if (ControlHandler.rightDown) {
                isNotRolling = true;
                if (!onGround) {
                    Vector3 Vector = body.angularVelocity + (Quaternion.identity * body.transform.forward * -rollBy * ControlHandler.horzAmount);
                    body.angularVelocity = validRoll(body.transform.localRotation.eulerAngles, 2) ? Vector : body.angularVelocity;
                    body.angularVelocity += Quaternion.identity * body.transform.right * -pitchBy * 0.1f * ControlHandler.horzAmount;

                    if (validYaw()) {
                        body.angularVelocity += Quaternion.identity * Vector3.up * yawBy * ControlHandler.horzAmount;
                    }
                }
                else {
                    if (isLandingGearDown) {
                        body.angularVelocity += Quaternion.identity * ((enginePercent < 0 ? -1 : 1) * Vector3.up * ControlHandler.horzAmount * Mathf.Clamp(Mathf.Abs(enginePercent * 2), 0, 0.1f));
                        for (int j = 0; j < wheels.Count; j++) {
                            if (j > 0) {
                                wheels[j].steerAngle = ControlHandler.horzAmount * 10f * (forwardSpeed / maxSpeed);
                            }
                        }
                    }
                }
            }
            #endregion

            #region Forwards/Backwards Controls
            // Adds right-axis rotation only airborne, in forward gear, while pitch is below 35
            // degrees.
            if (ControlHandler.upDown && !onGround && ControlHandler.isForward && (getPitchDegrees() < 35f)) {
                flippedUp = true;
                body.angularVelocity += Quaternion.identity * (body.transform.right * pitchBy * ControlHandler.vertAmount);
            }
            if (ControlHandler.downDown && ControlHandler.isForward) {
                if (!onGround) {
                    // At altitude 500 or more, the rate and limit scale by 2000 / (4 * altitude),
                    // clamped to 0.2..1; altitude 1000 gives 0.5.
                    float AltMult = (altitude * 4 >= 2000) ? Mathf.Clamp(2000 / (altitude * 4), 0.2f, 1f) : 1f;
                    // The limit is 35 * (1 - 2r) * AltMult. With speed ratio r = 0.25 at altitude
                    // 1000, it is 17.5 * 0.5 = 8.75 degrees.
                    if (getPitchDegrees() > ((-35 * (forwardSpeed / maxSpeed)) + (1f - (forwardSpeed / maxSpeed)) * 35f) * AltMult) {
                        flippedDown = true;
                        body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchBy * ControlHandler.vertAmount * (forwardSpeed / maxSpeed) / 2f * AltMult);
                    }
                }
                else if (getPitchDegrees() > (-35 * (forwardSpeed / maxSpeed))) {
                    flippedDown = true;
                    body.angularVelocity += Quaternion.identity * (body.transform.right * (-pitchBy / 2) * ControlHandler.vertAmount);
                }
            }

            #endregion

            #region Rotation-Control Rectifiers
            // With no left or right input, a roll beyond ±2 degrees gets a 0.1 push opposite its
            // sign, scaled by 0.5 and by the speed ratio when airborne. Steering on wheels 1 and
            // up is zeroed.
            if (!isNotRolling) {
                float Roll = getRollDegrees();
                float engine = forwardSpeed / maxSpeed;
                if (Roll < -2f || Roll > 2f) {
                    float RollDir = Roll / 25;
                    float RollMult = RollDir > 0 ? -0.1f : 0.1f;
                    Vector3 Vector = body.angularVelocity + ((body.transform.forward * 0.5f * ((!onGround) ? engine : 1f) * RollMult));
                    body.angularVelocity = Vector;
                }

                for (int j = 0; j < wheels.Count; j++) {
                    if (j > 0) {
                        wheels[j].steerAngle = 0;
                    }
                }
            }

            // isNotPitching stays false in this method, so this runs every step. With no pitch
            // input this step, a pitch beyond ±2 degrees gets a 0.01 push opposite its sign.
            // Airborne at a speed ratio of 0.5 or less, it instead gets a push of 0.1 * (0.5 - r)
            // about the right axis; r = 0.2 gives 0.03.
            if (!isNotPitching) {
                float Pitch = getPitchDegrees();
                float engine = forwardSpeed / maxSpeed;
                if (Pitch < -2f || Pitch > 2f || ((engine <= 0.5f) && !onGround)) {
                    if (!flippedDown && !flippedUp) {
                        float PitchDir = Pitch / 35f;
                        float PitchMult = ((engine <= 0.5f) && !onGround) ? 0.5f - engine : PitchDir > 0 ? -0.1f : 0.1f;
                        body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * PitchMult);
                    }
                }
            }
            #endregion
        }
    }
    
    /// <summary>
    /// With parent true, the parent transform moves instead, carrying this object with it.
    /// </summary>
    public void setPlanePosition(Vector3 position, Quaternion rotation, bool parent = false) {
        if (parent) {
            transform.parent.position = position;
            transform.parent.rotation = rotation;
        }
        else {
            transform.position = position;
            transform.rotation = rotation;
        }
    }

    /// <summary>
    /// Formats one decimal. 0.05 gives "0.0", 0.5 gives ".5" then "0.5", 3 gives "3.0", and 12.34
    /// gives "12.3".
    /// </summary>
    private string formatTime(float inVal) {
        string ReturnValue = inVal.ToString("#.#");
        ReturnValue = inVal < 0.1 ? "0.0" : inVal < 1 ? "0" + ReturnValue : (ReturnValue.IndexOf(".") == -1 ? ReturnValue + ".0": ReturnValue);
        return ReturnValue;
    }

    /// <summary>
    /// Wraps an angle to -180..180. 270 becomes -90, -30 becomes 330 and then -30, and 360 becomes
    /// 0.
    /// </summary>
    public float fixDegrees(float iVal) {
        float CurrentRoll = iVal;
        while (CurrentRoll < 0f) { CurrentRoll += 360f; }
        while (CurrentRoll > 360f) { CurrentRoll -= 360f; }
        if (CurrentRoll > 180f) { CurrentRoll -= 360f; }
        return (CurrentRoll);
    }

    public bool validPitch() {
        return true;
    }

    /// <summary>
    /// The wrapped yaw is at most 180 in magnitude, so this is false only at exactly 180.
    /// </summary>
    public bool validYaw() {
        float IDegrees = fixDegrees(body.transform.localEulerAngles.y);
        return ((Mathf.Abs(IDegrees) < 180f));
    }

    /// <summary>
    /// Direction 1 allows rolling while the wrapped z is under 25. Any other direction needs it
    /// above -25. At 30 degrees, direction 1 is refused and direction 2 is allowed.
    /// </summary>
    public bool validRoll(Vector3 reqRotation, int direction) {
        float IDegrees = fixDegrees(reqRotation.z);
        if (direction == 1) { return (IDegrees < 25f); }
        return (IDegrees > -25f);
    }

    /// <summary>
    /// Local z Euler angle wrapped by fixDegrees; the roll rectifier and airborne steering read it.
    /// </summary>
    public float getRollDegrees() {
        return (fixDegrees(body.transform.localEulerAngles.z));
    }

    /// <summary>
    /// Local x Euler angle wrapped by fixDegrees. It feeds pitch limits, the pitch rectifier and
    /// the engine target.
    /// </summary>
    public float getPitchDegrees() {
        return (fixDegrees(body.transform.localEulerAngles.x));
    }
}
