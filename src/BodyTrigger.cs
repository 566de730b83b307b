/*
 * Watches trigger contacts to know whether the body is in a landing area, a reverse zone or a
 * no-fly zone, and each frame checks whether the level is finished: on the ground in the landing
 * area, not crashed, engine off, while the menu reports a level in play. Awake resets the static
 * flags, so each load starts unfinished.
 */
using UnityEngine;

public class BodyTrigger : MonoBehaviour {
	public static BodyTrigger self, currentTrigger;
	public static bool finish, inLandingArea;
	public bool NeedToReverse;

	void Awake() {
		self = currentTrigger = this;
		finish = inLandingArea = false;
	}

	void OnTriggerEnter(Collider other) {
		SetArea(other, true);
	}

	void OnTriggerExit(Collider other) {
		SetArea(other, false);
	}

	void SetArea(Collider other, bool inside) {
		// Exit clears what enter set, so leaving one of two overlapping zones with the same tag
		// already reads as outside.
		if (other.tag == "LandingArea") inLandingArea = inside;
		else if (other.tag == "Reverse") NeedToReverse = inside;
		else if (other.tag == "NoFlyZone") Motorcycle_Controller.Instance.isPlayerInNoFlyZone = inside;
	}

	public void doCrash() {
		Motorcycle_Controller.Instance.OnCrash();
		Menu_LevelSelect_NGUI.Instance.LevelCrash();
	}

	public void doCrash(GameObject cause) {
		doCrash();
	}

	/// <summary> The level finishes on the ground in the landing area with the engine stopped. </summary>
	void Update() {
		Motorcycle_Controller plane = Motorcycle_Controller.Instance;
		if (finish || !inLandingArea || plane == null || !plane.onGround || plane.crashed
			|| Persistent.self.engineStarted || !Menu_LevelSelect_NGUI.Instance.playing) return;
		finish = true;
		ScoreJudgement.Instance.GeneratePilotReport();
		CameraFollow.Instance.SetCutsceneMode(true);
		Persistent.self.totalChainCrashes = 0;
		if (!Persistent.self.accelerometer) Persistent.self.neverCompletedLevelWithJoystick = false;
	}
}
