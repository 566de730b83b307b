/*
 * Blinks a UI sprite by toggling it every BlinkInterval seconds.
 */
using UnityEngine;

public class RecIconBlink : MonoBehaviour {

	public float BlinkInterval = 0.5f;
	private float LastBlinkTime = 0f;
	private UISprite SelfSprite;
	private float TimeLastFrame = 0f;
	private bool SpriteVisible = true;

	void Awake(){
		SelfSprite = GetComponent<UISprite>();
	}

	void Update () {
		// Real time keeps it blinking when the time scale is zero. The clamp stops the first frame
		// or a stall from causing a jump.
		float DeltaTime = Mathf.Clamp((Time.realtimeSinceStartup - TimeLastFrame), 0f, Time.maximumDeltaTime);
		TimeLastFrame = Time.realtimeSinceStartup;
		LastBlinkTime += DeltaTime;
		if(LastBlinkTime >= BlinkInterval){
			LastBlinkTime = 0f;
			SpriteVisible = !SpriteVisible;
			SelfSprite.enabled = SpriteVisible;
		}
	}
}
