using UnityEngine;

/// <summary>
/// The throttle: a vertical lever dragged from 0 to 1 that stays where it is let go. Locked until
/// the door is locked.
/// </summary>
public class Lever_3DNGUI : MonoBehaviour {

	public static Lever_3DNGUI Instance;

	public Camera UI3DCamera;

	public GameObject LeverObject;
	public float MoveDistance = 0.15f;

	private bool IsControlLocked = true;

	private float CurPos = 0f;
	public Vector2 PercentMovement = Vector2.zero;

	void Awake(){
		Instance = this;
	}

	public void SetControlLock(bool State){
		IsControlLocked = State;
	}

	public void ResetPosition(){
		SetPosition(0f);
	}

	void OnDrag(Vector2 Movement){
		if(IsControlLocked){
			return;
		}
		// Pixel drag scaled by the collider's screen height, as the gear levers do.
		Vector3 Upper = UI3DCamera.WorldToScreenPoint(collider.bounds.max);
		Vector3 Lower = UI3DCamera.WorldToScreenPoint(collider.bounds.min);
		SetPosition(CurPos + Movement.y * (MoveDistance / (Upper.y - Lower.y)));
	}

	private void SetPosition(float Position){
		CurPos = Mathf.Clamp(Position, 0f, MoveDistance);
		PercentMovement = new Vector2(0f, CurPos / MoveDistance);
		LeverObject.transform.localPosition = new Vector3(0, CurPos, 0);
	}
}
