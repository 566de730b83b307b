/*
 * Runs a horizontal 3D lever for the driving gear and reports its state to Motorcycle_Controller:
 * fully across means false, any other position true. Only the first instance is kept. CurPos holds
 * the offset in local units from 0 to MoveDistance. PercentMovement holds the same offset as a
 * fraction, and SetPosition keeps the two in step. Click and drag handlers do nothing in the air,
 * while OnPress warns only then.
 */
using UnityEngine;

public class GearStick_DrivingGear3D : MonoBehaviour {
		
	public static GearStick_DrivingGear3D Instance;

	public Camera UI3DCamera;

	public GameObject LeverObject;
	public float MoveDistance = 0.15f;
	
	private bool IsControlLocked = false;
	
	private Vector2 CurPos = Vector2.zero;
	public Vector2 PercentMovement = Vector2.zero;
	private Vector2 DefaultPercent = Vector2.zero;
	
	void Awake()
	{
		if (Instance != null) {
			Debug.LogWarning("GearStick_DrivingGear3D has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
		}
		
		// ResetPosition restores this starting value, both now and later.
		DefaultPercent = PercentMovement;

		ResetPosition();
	}
	
	private void NotifyGearChange()
	{
		Motorcycle_Controller.Instance.ChangeDrivingGearState(PercentMovement.x >= 1f ? false : true);
	}
	
	void OnPress(bool state)
	{
		if(Motorcycle_Controller.Instance.onGround) {
			return;
		}
		
		if (state) {
			BatteryIndicator.Instance.MultiStepAnim (10, true, false);
			BatteryIndicator.Instance.DisplayMsg("[FF0000]You can't change driving gear while not on the ground![-]", false, false, 2f, 5);
		}
	}
	
	void OnClick()
	{
		if(!Motorcycle_Controller.Instance.onGround) {
			return;
		}
		
		// A click toggles: a percent of exactly 1 becomes 0, and any other value, even 0.6,
		// becomes 1.
		SetPosition(new Vector2(PercentMovement.x == 1f ? 0f : 1f, 0f), true);
		CurPos = new Vector2(PercentMovement.x * MoveDistance, 0f);

		NotifyGearChange();
	}
	
	void OnDrag(Vector2 Movement)
	{
		if(!Motorcycle_Controller.Instance.onGround) {
			return;
		}

		Vector3 Upper = UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.max.x, 0, 0));
		Vector3 Lower = UI3DCamera.WorldToScreenPoint(new Vector3(collider.bounds.min.x, 0, 0));

		// Converts screen pixels to local units. For example, a 200-pixel-wide collider with
		// MoveDistance 0.15 turns a 100-pixel drag into a move of 0.075.
		CurPos += new Vector2(Movement.x * (MoveDistance / (Upper.x-Lower.x)), 0f);
		
		SetPosition(CurPos);
	}
	
	void OnDragEnd()
	{
		if(!Motorcycle_Controller.Instance.onGround) {
			return;
		}

		// Snaps to the nearer end; with MoveDistance 0.15, any offset of 0.075 or more goes to
		// 0.15.
		if (CurPos.x >= MoveDistance/2) {
			CurPos = new Vector2(MoveDistance, 0);
			SetPosition(CurPos);
		}
		else
		{
			CurPos = Vector2.zero;
			SetPosition(CurPos);
		}
		
		NotifyGearChange();
	}
	
	public void ResetPosition() {
		CurPos = DefaultPercent;
		SetPosition(CurPos);
	}
	
	public void SetPosition(Vector2 Position, bool IsPercentage=false)
	{
		if (IsPercentage) {
			Position = new Vector2(Position.x*MoveDistance, 0f);
		}
		
		Position = new Vector2(Mathf.Clamp(Position.x, 0f, MoveDistance), 0f);
		
		PercentMovement = new Vector2(Position.x / MoveDistance, 0f);
		
		// The lever moves along negative x.
		LeverObject.transform.localPosition = new Vector3(-Position.x, 0, 0);
	}
}
