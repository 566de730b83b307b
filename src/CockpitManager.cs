/*
 * While shown, animates cockpit instruments every frame from the vehicle's pitch, roll, altitude,
 * engine percent, heading and level time, easing most needles toward clamped targets. It also
 * burns fuel, recolours the low-fuel indicator and cuts the engine at zero fuel. Power and
 * backlight switches start coroutines that fade shared material lists. Annunciator text and the
 * fire alarm are set on request. CockpitScaling scales and shifts an object by screen aspect
 * ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CockpitManager : MonoBehaviour {

	public static CockpitManager Instance;

	public GameObject Cockpit;
	public GameObject Altimeter_long;
	public GameObject Altimeter_short;
	public GameObject PFDInnerCircle;
	public GameObject TurnCoordinatorBall;
	public GameObject TurnCoordinatorPlane;
	public GameObject FrontLiftNeedle;
	public GameObject SpeedometerNeedle;
	public GameObject FuelNeedle;
	public GameObject Compass;
	public GameObject LowFuelIndicator;
	public GameObject ClockNeedleLong;
	public GameObject ClockNeedleShort;

	public float Altitude,Speed;
	public float PlaneXRotation,PlaneZRotation;
	private Material PFDICMaterial;
	private Vector3 JoystickInitialPosition;

	private Color LowFuelInitialColor;
	private int LowFuelState;

	public TextMesh AnnunciatorLabel;

	public bool isBacklightsEnabled{get;set;}

	private bool isElectricEnabled;
	public bool electricStateLocked{get;set;}

	private bool isActive;

	void Awake(){
		Instance = this;
		PFDICMaterial = PFDInnerCircle.renderer.material;
		// Adding the PFD material to ElectricDevices makes it fade with the other powered
		// materials, and it puts at least one entry in the list that TweenElectric reads from
		// index 0.
		ElectricDevices.Add(PFDICMaterial);
		// The starting colour is kept so fuel state 0 can restore it.
		LowFuelInitialColor = LowFuelIndicator.renderer.material.GetColor("_Color");
	}

	public void SetAnnunciatorPanelText(string Text){
		AnnunciatorLabel.text = (Text==null || Text=="") ? string.Empty : Text.ToUpper();
	}

	#region ParticleHandlers
	public ParticleSystem LeftSmoke;
	public ParticleSystem MiddleSmoke;
	public ParticleSystem RightSmoke;
	public void SetFireStrength(float FireStrength){
		LeftSmoke.emissionRate = FireStrength;
		MiddleSmoke.emissionRate = FireStrength;
		RightSmoke.emissionRate = FireStrength;
	}
	public void SetFireState(bool isFire,bool isEngine){
		if(isFire){
			SetAnnunciatorPanelText("Fire alert!");
			if(isEngine){
				// The engine message replaces the general one written just above.
				SetAnnunciatorPanelText("Engine fire alert!");
			}
			SoundHandler.playClip(SoundHandler.self.clip_firealarm,true,true,1f);
		}else{
			SetAnnunciatorPanelText(string.Empty);
			SoundHandler.playClip(SoundHandler.self.clip_firealarm,false,false,1f);
		}
	}

	#endregion

	public void SetElectricState(bool isEnabled, bool locked = false){
		// Once locked, every later call is ignored until electricStateLocked is reset through its
		// setter; a call that passes locked=true still applies its state before locking.
		if(electricStateLocked){
			return;
		}
		electricStateLocked = locked;
		isElectricEnabled = isEnabled;
		// On power-up, backlights fade in only if their switch is already on; on power-down they
		// always fade out.
		if(isBacklightsEnabled == isEnabled || !isEnabled){
			StartCoroutine(TweenBacklights(isEnabled));
		}
		StartCoroutine(TweenElectric(isEnabled));
	}
	public void SetBacklightState(bool isEnabled){
		isBacklightsEnabled = isEnabled;
		if(isElectricEnabled){
			StartCoroutine(TweenBacklights(isEnabled));
		}
	}
	/// <summary>
	/// Fades from the first material's current level at 3 per second, so a full fade takes about
	/// 0.33 s. The camera is enabled before a power-up fade and disabled only after a power-down
	/// fade ends. A fade stops early once the power is switched the other way.
	/// </summary>
	private IEnumerator TweenElectric(bool isEnabled){
		// Starting from the current level lets a reversed fade continue from where the previous
		// one stopped rather than jumping.
		float CurVal = ElectricDevices[0].GetFloat("_Lighting");
		if(Motorcycle_Controller.Instance!=null && isEnabled){
			Motorcycle_Controller.Instance.PlaneCamera.enabled = isEnabled;
		}
		while(isElectricEnabled == isEnabled && ((isEnabled && CurVal != 1)||(!isEnabled && CurVal != 0)) ){
			CurVal += (isEnabled?Time.deltaTime:-Time.deltaTime)*3f;
			CurVal = Mathf.Clamp(CurVal, 0f,1f);
			foreach(Material ElectricDevice in ElectricDevices){
				ElectricDevice.SetFloat("_Lighting", CurVal);
			}
			yield return null;
		}
		// isElectricEnabled is checked again so the camera stays on if power was restored during
		// the fade-out.
		if(Motorcycle_Controller.Instance!=null &&  !isEnabled && !isElectricEnabled){
			Motorcycle_Controller.Instance.PlaneCamera.enabled = isEnabled;
		}
	}
	private IEnumerator TweenBacklights(bool isEnabled){
		// Only alpha changes; the first material's RGB is written to every backlight.
		Color BacklightColor = Backlights[0].color;
		float CurBacklightVal = Backlights[0].color.a;
		float WantedAlpha = (isEnabled)?1f:0f;
		// The fade runs only while power and switch together still match its direction; turning
		// the switch off during a fade-in ends it.
		while(CurBacklightVal != WantedAlpha && (isElectricEnabled && isBacklightsEnabled) == isEnabled){
			CurBacklightVal += (isEnabled?Time.deltaTime:-Time.deltaTime)*3f;
			CurBacklightVal = Mathf.Clamp(CurBacklightVal, 0f,1f);
			BacklightColor.a = CurBacklightVal;
			foreach(Material Backlight in Backlights){
				Backlight.color = BacklightColor;
			}
			yield return null;
		}
	}


	public List<Material> Backlights = new List<Material>();
	public List<Material> ElectricDevices = new List<Material>();
	public float FuelLevel = 1f;
	/// <summary>
	/// State 0 restores the original colour, 1 is orange, 2 is red, and any other value falls to
	/// the default case.
	/// </summary>
	void SetFuelState(int StateID){
		LowFuelState = StateID;
		switch(StateID){
		case 0:
		default:
			LowFuelIndicator.renderer.material.SetColor("_Color",LowFuelInitialColor);
			break;
		case 1:
			LowFuelIndicator.renderer.material.SetColor("_Color",new Color(1f,0.27f,0f));
			break;
		case 2:
			LowFuelIndicator.renderer.material.SetColor("_Color",new Color(1f,0f,0f));
			break;
		}
	}
	private float LastDistance = -1f;
	void Update(){
		if(!isActive){
			return;
		}
		PlaneXRotation = Motorcycle_Controller.Instance.getPitchDegrees();
		PlaneZRotation = Motorcycle_Controller.Instance.getRollDegrees();
		Altitude = Motorcycle_Controller.Instance.altitude;
		Speed = Mathf.Clamp(0f, Motorcycle_Controller.Instance.enginePercent,1f);
		// Toggling every frame makes a full-throttle reading alternate by ±0.03, which gives
		// needle jitter: 1.0 becomes 0.97 or 1.03, that is 281.3° or 298.7° after the 290 scale.
		SpeedJumpState = !SpeedJumpState;
		if(Speed >= 0.99f){
			Speed += SpeedJumpState?-0.03f:0.03f;
		}
		Speed *= 290f;

		PlaneZRotation = Mathf.Clamp(PlaneZRotation, -25f, 25f);
		PlaneXRotation = Mathf.Clamp(PlaneXRotation, -40f, 40f);
		Altitude = Mathf.Clamp(Altitude,0,2500);
		if(Altitude >= 2500f){
			// At the cap the reading jitters by ±20. After the division, 1000 becomes 1440° on the
			// long needle and 144° on the short one.
			Altitude += SpeedJumpState?-20f:20f;
		}
		Altitude /= 0.6944444f;

		if(Persistent.self.engineStarted){
			
			// Burns fuel in proportion to the lever's Y movement, 0.005 per second at full travel,
			// so a full tank lasts 200 s at full lever.
			FuelLevel = Mathf.Clamp(FuelLevel -= Lever_3DNGUI.Instance.PercentMovement.y * 0.005f * Time.deltaTime, 0f,1f);
			if(FuelLevel <= 0){
				Motorcycle_Controller.Instance.ToggleEngine(false);
				SetAnnunciatorPanelText("Out of fuel!");
				BatteryIndicator.Instance.DisplayMsg("[FFFFFF]You're out of fuel! The engines have been shut down.[-]",false,false,5f,15);
				BatteryIndicator.Instance.MultiStepAnim(11,true,false);
			}
		}
		// Fuel above 0.2 gives state 0, between 0 and 0.2 gives 1, and empty gives 2; for example
		// 0.15 gives 1. The material is set again only when the state changes.
		int CurFuelState = (FuelLevel>0.2f)?0:(FuelLevel>0)?1:2;
		if(LowFuelState !=CurFuelState ){
			SetFuelState(CurFuelState);
		}
		Altimeter_long.transform.localRotation = Quaternion.Lerp(Altimeter_long.transform.localRotation,Quaternion.Euler(new Vector3(0,0,Altitude)),10f*Time.deltaTime);
		Altimeter_short.transform.localRotation = Quaternion.Lerp(Altimeter_short.transform.localRotation,Quaternion.Euler(new Vector3(0,0,Altitude/10f)),10f*Time.deltaTime);

		// The horizon texture scrolls by pitch/230; 40° of pitch gives an offset of about -0.174.
		PFDICMaterial.SetTextureOffset("_MainTex", Vector2.Lerp(PFDICMaterial.GetTextureOffset("_MainTex"),new Vector2(0,-PlaneXRotation/230f),Time.deltaTime));
		PFDInnerCircle.transform.localRotation = Quaternion.Lerp(PFDInnerCircle.transform.localRotation,Quaternion.Euler(new Vector3(0,0,PlaneZRotation)),Time.deltaTime);
		SpeedometerNeedle.transform.localRotation = Quaternion.Lerp(SpeedometerNeedle.transform.localRotation,Quaternion.Euler(new Vector3(0,0,Mathf.Abs(Speed))),6f*Time.deltaTime);
		// The needle spans ±50°: full fuel gives 50° and empty gives -50°.
		FuelNeedle.transform.localRotation = Quaternion.Lerp(FuelNeedle.transform.localRotation,Quaternion.Euler(new Vector3(0,0,(FuelLevel-0.5f)*100f)),Time.deltaTime);

		// The ball and the plane turn opposite ways by roll/1.6, at most 25/1.6 ≈ 15.6°.
		TurnCoordinatorBall.transform.localRotation = Quaternion.Lerp(TurnCoordinatorBall.transform.localRotation,Quaternion.Euler(new Vector3(0,0,PlaneZRotation/1.6f)),Time.deltaTime);
		TurnCoordinatorPlane.transform.localRotation = Quaternion.Lerp(TurnCoordinatorPlane.transform.localRotation,Quaternion.Euler(new Vector3(0,0,-PlaneZRotation/1.6f)),Time.deltaTime);

		FrontLiftNeedle.transform.localRotation = Quaternion.Lerp(FrontLiftNeedle.transform.localRotation,Quaternion.Euler(new Vector3(0,0,-PlaneXRotation*4.2f)),Time.deltaTime);

		// The compass follows the body's yaw directly, without easing.
		Compass.transform.localRotation = Quaternion.Euler(new Vector3(0,0,Motorcycle_Controller.Instance.body.transform.eulerAngles.y));

		float TimeInLevel = Motorcycle_Controller.Instance.TotalTimeInLevel;
		int Minutes = Mathf.FloorToInt(TimeInLevel/60f);
		// For 125 s: Minutes=2, Seconds=5, so the long needle is at 30° and the short one at 12°.
		// Because Seconds is rounded, 59.6 s gives 60, a full turn.
		int Seconds = Mathf.RoundToInt(TimeInLevel - (60*Minutes));
		ClockNeedleLong.transform.localRotation = Quaternion.Lerp(ClockNeedleLong.transform.localRotation,Quaternion.Euler(new Vector3(0,0,(360f*(Seconds/60f)))),Time.deltaTime);
		ClockNeedleShort.transform.localRotation = Quaternion.Euler(new Vector3(0,0,(360f*(Minutes/60f))));
	}
	private bool SpeedJumpState;
	private float DebugFuelLastedTime;

	/// <summary>
	/// The same flag both shows the model and gates Update.
	/// </summary>
	public void ShowCockpit(bool State){
		Cockpit.SetActive(State);
		isActive = State;
	}
}
/// <summary>
/// Scales its object linearly with screen aspect ratio between niceSquareScale at 1:1 and
/// niceWideScale at 2:1, and can also shift it by the ratio.
/// </summary>
public class CockpitScaling : MonoBehaviour{
	private float screenRatio;
	private float ratioFraction;
	private float scaleRange;
	private float scaleFraction;

	public bool ApplyMovement;

	private bool HasAligned;

	private Vector3 OrigPosition;
	private Quaternion OrigRotation; 
	
	private float wideScreenRatio = 2.0f;
	private float squareScreenRatio = 1.0f;
    public float niceWideScale = 1.15f;
    public float niceSquareScale = 0.6f;

	void Awake(){
		OrigPosition = transform.localPosition;
		OrigRotation = transform.localRotation;
	}
	void OnEnable(){
		// Alignment runs only on the first enable; later calls must go through Align directly.
		if(HasAligned){
			return;
		}
		Align();
	}
	public void Align(){
		// Restoring the pose saved in Awake keeps repeated Align calls from stacking the movement
		// offset.
		transform.localPosition = OrigPosition;
		transform.localRotation = OrigRotation;
		HasAligned = true;
        screenRatio = (float)Screen.width / Screen.height;
        // For 16:9 (≈1.778) the fraction is 0.778 and the scale is 0.6 + 0.778*0.55 ≈ 1.028; for
        // 4:3 it is ≈0.783. Ratios outside 1 to 2 extrapolate past the end scales.
        ratioFraction = (screenRatio - squareScreenRatio) / (wideScreenRatio - squareScreenRatio);
        scaleRange = niceWideScale - niceSquareScale;
        scaleFraction = ratioFraction * scaleRange + niceSquareScale;
        transform.localScale = Vector3.one*scaleFraction;
        
		if(ApplyMovement){
			Vector3 OldPos = transform.localPosition;
			// The object moves by (1.75 − ratio)/8 on y and z: about +0.052 at 4:3 and -0.0035 at
			// 16:9.
			transform.localPosition = new Vector3(OldPos.x,OldPos.y+(1.75f-screenRatio)/8f,OldPos.z+(1.75f-screenRatio)/8f);
		}
	}

}
