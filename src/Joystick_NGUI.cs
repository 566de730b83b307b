using UnityEngine;

/// <summary>
/// The on-screen joystick: dragging moves the thumb up to Radius pixels each way, release centres it.
/// </summary>
public class Joystick_NGUI : MonoBehaviour {

	public static Joystick_NGUI Instance;

	public Transform Thumb;
	public float Radius = 60f;

	public Vector2 PercentMovement = Vector2.zero;

	void Awake(){
		Instance = this;
	}

	void OnDrag(Vector2 Movement){
		SetPosition(PercentMovement.x + Movement.x / Radius, PercentMovement.y + Movement.y / Radius);
	}

	void OnPress(bool Pressed){
		if(!Pressed){
			SetPosition(0f, 0f);
		}
	}

	private void SetPosition(float x, float y){
		PercentMovement = new Vector2(Mathf.Clamp(x, -1f, 1f), Mathf.Clamp(y, -1f, 1f));
		Thumb.localPosition = new Vector3(PercentMovement.x * Radius, PercentMovement.y * Radius, 0f);
	}
}
