/*
 * Shows the control choice panel and, on a pick, stores tilt or joystick in Persistent as two
 * opposite flags, then hides the panel while keeping the stored option.
 */
using UnityEngine;

public class ControlSelection_Manager : MonoBehaviour {
	public static ControlSelection_Manager Instance;
	public GameObject panel;
	public int option;

	void Awake() {
		Instance = this;
	}

	public void ShowControlSelection(bool show, int option) {
		this.option = option;
		panel.SetActive(show);
	}

	public void SelectTilt() {
		SetControls(true);
	}

	public void SelectJoystick() {
		SetControls(false);
	}

	void SetControls(bool tilt) {
		Persistent.self.accelerometer = tilt;
		Persistent.self.analogue = !tilt;
		ShowControlSelection(false, option);
	}
}
