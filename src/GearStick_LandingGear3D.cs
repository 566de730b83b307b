/*
 * Runs a vertical 3D lever for the landing gear, with the same position and percent bookkeeping as
 * a horizontal lever. It reports ChangeLandingGearState false when the lever is fully up and true
 * otherwise. Unlike the driving lever, it has no ground check. OnClick and OnDragEnd share a
 * 0.2-second cooldown, so only the first of them to fire within that time takes effect.
 */
using UnityEngine;

public class GearStick_LandingGear3D : MonoBehaviour {
	
	public static GearStick_LandingGear3D Instance;

	public Camera UI3DCamera;

	public GameObject LeverObject;
	public float MoveDistance = 0.15f;
	
	private bool IsControlLocked = false;
	
	private Vector2 CurPos = Vector2.zero;
	public Vector2 PercentMovement = Vector2.zero;
	
	/// <summary>
	/// Counts down in Update and is refilled by each accepted click or drag end.
	/// </summary>
	private float ClickCooldown = 0f;
	
	void Awake()
	{
		if (Instance != null) {
			Debug.LogWarning("GearStick_LandingGear3D has been used multiple times within the scene!", gameObject);
			Destroy(gameObject);
		}
		else
		{
			Instance = this;
		}
		
		ResetPosition();
	}
	
	private void NotifyGearChange()
	{
		Motorcycle_Controller.Instance.ChangeLandingGearState(PercentMovement.y >= 1f ? false : true);
	}
	
	void Update()
	{
		if (ClickCooldown <= 0f) {
			return;	
		}
		
		ClickCooldown -= Time.deltaTime;
	}
	
	void OnClick()
	{
		if (ClickCooldown > 0f) {
			return;		
		}
		
		ClickCooldown = .2f;

		// Toggles the same way the driving lever does: exactly 1 becomes 0, anything else becomes
		// 1.
		SetPosition(new Vector2(0f, PercentMovement.y == 1f ? 0f : 1f), true);
		CurPos = new Vector2(0f, PercentMovement.y * MoveDistance);

		NotifyGearChange();
	}
	
	void OnDrag(Vector2 Movement)
	{
		if (IsControlLocked) {
			return;		
		}
				
		Vector3 Upper = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.max.y, 0));
		Vector3 Lower = UI3DCamera.WorldToScreenPoint(new Vector3(0, collider.bounds.min.y, 0));

		CurPos += new Vector2(0f, Movement.y * (MoveDistance / (Upper.y-Lower.y)));
		
		SetPosition(CurPos);
	}
	
	void OnDragEnd()
	{
		if (IsControlLocked) {
			return;		
		}
		
		if (ClickCooldown > 0f) {
			return;		
		}
		
		ClickCooldown = .2f;

		// Snaps to the nearer end; for example, with MoveDistance 0.15, an offset of 0.08 goes
		// fully up.
		if (CurPos.y >= MoveDistance/2) {
			CurPos = new Vector2(0, MoveDistance);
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
		CurPos = Vector2.zero;
		SetPosition(CurPos);
	}
	
	public void SetPosition(Vector2 Position, bool IsPercentage=false)
	{
		if (IsPercentage) {
			Position = new Vector2(0f, Position.y*MoveDistance);
		}
		
		Position = new Vector2(0f, Mathf.Clamp(Position.y, 0f, MoveDistance));
		
		// The x component is always 0 here.
		PercentMovement = new Vector2(Position.x / MoveDistance, Position.y / MoveDistance);
		
		LeverObject.transform.localPosition = new Vector3(0, Position.y, 0);
	}
}
