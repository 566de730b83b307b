/*
 * Maps switch names to their handlers, filled in Awake from two parallel lists. Each switch change
 * is sent to the system it controls before the handle is turned to the state that took effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class SwitchManager : MonoBehaviour {
	public static SwitchManager Instance;
	public List<SwitchHandler> SwitchRefID = new List<SwitchHandler>();
	public List<string> SwitchRefString = new List<string>();
	public Dictionary<string,SwitchHandler> SwitchReference = new Dictionary<string, SwitchHandler>();

	void Awake () {
		Instance = this;
		for(int i=0; i<SwitchRefID.Count; i++){
			// The lists must match index for index: a duplicate name throws, and a name list
			// shorter than the handler list throws out of range.
			SwitchReference.Add(SwitchRefString[i],SwitchRefID[i]);
		}
	}

	/// <summary>
	/// Drives what the switch controls, then shows the state that was taken: the engine may refuse
	/// to start, and a locked electric state ignores the switch.
	/// </summary>
	public void SetSwitch(string SwitchName, bool State, bool Manual){
		if(!SwitchReference.ContainsKey(SwitchName)){
			Debug.LogWarning("Switch: "+SwitchName+" was not found for SetSwitch!");
			return;
		}
		switch(SwitchName){
		case "engine":
			Motorcycle_Controller.Instance.SetEngine(State);
			// The handle follows whether the engine actually started, not the request.
			State = Persistent.self.engineStarted;
			break;
		case "electric":
			if(CockpitManager.Instance.electricStateLocked){
				// Returning before SetState leaves the handle where it was.
				return;
			}
			CockpitManager.Instance.SetElectricState(State);
			break;
		case "backlights":
			CockpitManager.Instance.SetBacklightState(State);
			break;
		case "door":
			Motorcycle_Controller.Instance.ChangeDoorState(State, Manual);
			break;
		case "seatbelt":
			Motorcycle_Controller.Instance.ChangeSeatbeltState(State, Manual);
			break;
		case "coms":
			Motorcycle_Controller.Instance.ChangeComsState(State);
			break;
		}
		SwitchReference[SwitchName].SetState(State);
	}
}
