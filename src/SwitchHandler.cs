using UnityEngine;

/// <summary>
/// One cockpit switch, named as SwitchManager knows it; a tap flips it.
/// </summary>
public class SwitchHandler : MonoBehaviour {

	public bool IsOn = false;
	public Vector3 OnRotation = new Vector3(-30, 0, 0);
	public Vector3 OffRotation = new Vector3(30, 0, 0);

	void OnClick(){
		SwitchManager.Instance.SetSwitch(name, !IsOn, true);
	}

	public void SetState(bool State){
		IsOn = State;
		transform.localEulerAngles = State ? OnRotation : OffRotation;
	}
}
