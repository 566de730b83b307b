/*
 * Game-wide settings and counters on one instance reached through the static self: engine and
 * pause state, control mode, crash counts and texts, sound and quality.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {
	public static Persistent self;

	public bool engineStarted, paused, accelerometer, analogue, testing;
	public bool tutorialEnabled = true, neverCompletedLevelWithJoystick = true;
	public int totalChainCrashes, TotalCrashes;
	public Vector3 goalPosition;

	public string crash_reason = "";
	public string CRASH_REASON_ROUGH_LANDING = "You landed too hard!";
	public string CRAASH_REASON_OOB = "You left the game area!";
	public string CRASH_REASON_NOMOVEGROUND = "You were stranded outside the landing area!";

	public bool soundOn = true;
	public string qualityState = "HIGH";

	void Awake() {
		self = this;
	}

	public void TogglePause(bool state) {
		paused = state;
		// A time scale of 0 stops deltaTime-driven timers and fixed updates until this is called
		// with false.
		Time.timeScale = state ? 0f : 1f;
	}

	public void SetQualityState(string state) {
		qualityState = state;
	}

	public string GetQualityState() {
		return qualityState;
	}

	public bool GetSoundState() {
		return soundOn;
	}

	public void IncTotalCrashes() {
		TotalCrashes++;
	}

	public bool isMobile() {
		// Only the Android and iOS players count as mobile.
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
}
