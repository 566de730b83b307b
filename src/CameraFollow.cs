/*
 * Each physics step, moves the camera's rigidbody toward one goal pose: the menu pose captured in
 * Awake, a first-person anchor, or, in third-person play, one of three anchors picked by
 * CurCameraMode. While cutscene mode is on, FixedUpdate returns at once and LateUpdate circles the
 * camera around the vehicle instead. SetThirdPersonView, SetFirstPersonView and SetMenuMode flip
 * the shared view flags that FixedUpdate reads, and they switch the vehicle layer's bit in the
 * camera's culling mask.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

	public static CameraFollow Instance;

	private Vector3 _CameraMenuPosition;
	public Vector3 CameraMenuPosition{
		get{
			return _CameraMenuPosition;
		}
		set{
			_CameraMenuPosition = value;
		}
	}
	private Vector3 _CameraMenuRotation;
	public Vector3 CameraMenuRotation{
		get{
			return _CameraMenuRotation;
		}
		set{
			_CameraMenuRotation = value;
		}
	}

	public Transform CameraPlaneForwardPosition;
	public Transform CameraPlaneReversePosition;
	public Transform CameraPlaneFirstPersonPosition;

	public bool PositionLerp = true;
	public float PositionLerpSpeed = 5f;

	public bool AngleLerp = true;
	public float LerpSpeedX = 5f;
	public float LerpSpeedY = 3f;
	public float LerpSpeedZ = 5f;
	public Transform CameraLookAt;


	private bool isThirdPerson;
	private bool isMenuMode = true;

	public int CurCameraMode;
	private Camera MainCamera;
	public Rigidbody SelfRigidbody;

	void Awake(){
		Instance = this;
		MainCamera = GetComponent<Camera>();

		CameraMenuPosition = transform.position;
		CameraMenuRotation = transform.localRotation.eulerAngles;
	}

	#region Cutscene
	public bool CutsceneMode{
		get;private set;
	}
	public void SetCutsceneMode(bool DoEnable){
		CutsceneMode = DoEnable;
		CockpitManager.Instance.ShowCockpit(!CutsceneMode);
		CutsceneUI.SetActive(CutsceneMode);
		// Clearing this makes the next cutscene frame place the camera afresh beside the target.
		CurCutsceneInit = false;
		if(CutsceneMode){
			MainCamera.cullingMask = CutsceneCameraMask;
		}else{
			MainCamera.cullingMask = DefaultCameraMask;
		}
	}
	public float Speed = 1.0F;
	public float Distance = -100f;
	private float CurRotation = 0.0F;
	private float CurHeight = 20f;
	private bool HeightIsInc = true;
	private float HeightMultiplier = 1f;

	private int CurCutsceneCamMode;
	private float LastCursceneCamChange;
	private bool CurCutsceneInit;

	public GameObject CutsceneUI;
	private float TimeLastFrame;

	void LateUpdate(){
		// Unscaled real time keeps the orbit moving when time scale is zero; clamping stops a long
		// stall, or the first frame when TimeLastFrame is still 0, from making the camera jump.
		float DeltaT = Mathf.Clamp(Time.realtimeSinceStartup - TimeLastFrame, 0f,Time.maximumDeltaTime);
		TimeLastFrame = Time.realtimeSinceStartup;
		if(CutsceneMode){
			Transform Target = Motorcycle_Controller.Instance.MainPlaneTransform;
			LastCursceneCamChange += DeltaT;
			switch(CurCutsceneCamMode){
			case 0:
				//Straight
				if(!CurCutsceneInit){
					// On the first frame only, the camera starts Distance units along world X from
					// the target (default -100).
					transform.position = Target.position+new Vector3(Distance,0f,0f);
					CurCutsceneInit = true;
				}

				// Slows the vertical sweep near its ends: at height 25 the factor is
				// InverseLerp(30,20,25)=0.5, at 20 it is 1, and at 30 it would be 0 but the clamp
				// holds it at 0.1 so the sweep never stalls.
				HeightMultiplier = Mathf.Clamp((CurHeight>=20f)?Mathf.InverseLerp(30f,20f,CurHeight):Mathf.InverseLerp(10f,20f,CurHeight),0.1f,1f);
					CurRotation = DeltaT*Speed;
					CurHeight += DeltaT*(HeightIsInc?Speed:-Speed)*HeightMultiplier;
					// Height sweeps back and forth between 10 and 30 units above the target.
					if(CurHeight >= 30f && HeightIsInc){
						HeightIsInc = false;
					}if(CurHeight <= 10f && !HeightIsInc){
						HeightIsInc = true;
					}
					if(CurRotation >= 360f){
						CurRotation = 0;
					}
					transform.position = new Vector3(transform.position.x,CurHeight+Target.position.y,transform.position.z);
					// Rotating by DeltaT*Speed degrees each frame adds up to Speed degrees per
					// second around the target's up axis.
					transform.RotateAround(Target.position,Target.up,CurRotation);
					transform.LookAt(Target.position);
				break;
			}

		}
	}
	#endregion
	void FixedUpdate () {
		if(CutsceneMode){
			return;
		}
		// During third-person play, the camera holds its pose once the vehicle has crashed.
		if(!isMenuMode && isThirdPerson){
			if(Motorcycle_Controller.Instance.crashed){
				return;
			}
		}
		Vector3 newPos = Vector3.zero;
		if(isThirdPerson && !isMenuMode && Motorcycle_Controller.Instance!= null){
			switch(CurCameraMode){
			case 0:
			default:
				//Default Position
				newPos = CameraPlaneForwardPosition.position;
				PositionLerp = true;
				break;
			case 1:
				//First Person
				newPos = CameraPlaneFirstPersonPosition.position;
				PositionLerp = false;
				break;
			case 2:
				//Reverse Position
				newPos = CameraPlaneReversePosition.position;
				PositionLerp = false;
				break;
			}
		}

		Vector3 GoalPosition = isMenuMode?CameraMenuPosition:(isThirdPerson?(newPos):CameraPlaneFirstPersonPosition.position);
		// With lerping on, each step covers PositionLerpSpeed*fixedDeltaTime of the gap (5*0.02 =
		// 0.1). Modes 1 and 2 switch lerping off so those views snap; outside third-person play
		// the flag keeps its last value.
		SelfRigidbody.MovePosition(PositionLerp ? Vector3.Lerp(transform.position, GoalPosition, PositionLerpSpeed * Time.fixedDeltaTime) : GoalPosition);
		if(isThirdPerson && CameraLookAt != null){
			Vector3 CamDir = CameraLookAt.position - transform.position;
			// Mode 0 aims at CameraLookAt; every other mode copies the vehicle body's rotation.
			Vector3 CamRot = (CurCameraMode <= 0f)?(Quaternion.LookRotation(CamDir).eulerAngles):(Motorcycle_Controller.Instance.body.transform.rotation.eulerAngles);
			// Only pitch is eased; yaw and roll are applied at once.
			SelfRigidbody.MoveRotation(Quaternion.Euler (Mathf.LerpAngle (transform.rotation.eulerAngles.x,CamRot.x,LerpSpeedX*Time.fixedDeltaTime),CamRot.y,CamRot.z));
		}else if(isMenuMode){
			SelfRigidbody.MoveRotation(Quaternion.Euler(CameraMenuRotation));
		}else{
			
			SelfRigidbody.MoveRotation(Motorcycle_Controller.Instance.body.rotation);
		}
	}

	public void SetThirdPersonView (Transform CamLookView){
		// Setting the vehicle layer's bit makes the vehicle visible in third person;
		// SetFirstPersonView clears the same bit.
		MainCamera.cullingMask |= 1 << LayerMask.NameToLayer("Motorcycle");
		CameraLookAt = CamLookView;
		isThirdPerson = true;
	}
	public void SetFirstPersonView (){
		MainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("Motorcycle"));
		CameraLookAt = null;
		isThirdPerson = false;
	}
	public void SetMenuMode(bool state){
		if(state){
			// The third-person branch is checked first in FixedUpdate, so third person must be
			// cleared for the menu rotation to apply.
			SetFirstPersonView();
		}
		isMenuMode = state;
	}

	#region Cutscene
	public LayerMask DefaultCameraMask;
	public LayerMask CutsceneCameraMask;
	#endregion
}
