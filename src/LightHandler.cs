using UnityEngine;

/// <summary>
/// One cockpit light shown through its renderer: on, off, or blinking FlashSpeed times a second.
/// </summary>
public class LightHandler : MonoBehaviour {

	public bool IsOn = false;
	public float FlashSpeed = 0f;
	private float FlashTimer;

	public void SetLight(bool State){
		FlashSpeed = 0f;
		Show(State);
	}

	/// <summary> Starts lit; a speed of 0 leaves it steadily on. </summary>
	public void SetFlashing(float Speed){
		FlashSpeed = Speed;
		FlashTimer = 0f;
		Show(true);
	}

	void Update(){
		if(FlashSpeed <= 0f){
			return;
		}
		FlashTimer += Time.deltaTime * FlashSpeed;
		if(FlashTimer >= 0.5f){
			FlashTimer -= 0.5f;
			Show(!IsOn);
		}
	}

	private void Show(bool State){
		IsOn = State;
		renderer.enabled = State;
	}
}
