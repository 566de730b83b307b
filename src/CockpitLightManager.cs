/*
 * Builds a name-to-handler table in Awake by pairing two inspector lists index by index, then
 * forwards named on/off and flash requests to the matching handler, logging a warning when the
 * name is not known.
 */
using UnityEngine;
using System.Collections.Generic;

public class CockpitLightManager : MonoBehaviour {
	public static CockpitLightManager Instance;
	public List<LightHandler> LightRefID = new List<LightHandler>();
	public List<string> LightRefString = new List<string>();
	public Dictionary<string,LightHandler> LightReference = new Dictionary<string, LightHandler>();

	void Awake () {
		Instance = this;
		for(int i=0; i<LightRefID.Count; i++){
			// Names must be unique, since Dictionary.Add throws on a duplicate key, and
			// LightRefString must be at least as long as LightRefID.
			LightReference.Add(LightRefString[i],LightRefID[i]);
		}
	}
	public void SetLightFlash (string LightName, float FlashSpeed = 1f){
		if(LightReference.ContainsKey(LightName)){
			LightReference[LightName].SetFlashing(FlashSpeed);
		}else{
			Debug.LogWarning("Light: "+LightName+" was not found for SetLightFlash!");
		}
	}
	public void SetLight(string LightName, bool State){
		if(LightReference.ContainsKey(LightName)){
			LightReference[LightName].SetLight(State);
		}else{
			Debug.LogWarning("Light: "+LightName+" was not found for SetLight!");
		}
	}
}
