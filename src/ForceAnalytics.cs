/*
 * Logs LogString once as a "Level Triggers" analytics event the first time an object on the
 * Motorcycle layer enters this trigger; later entries are ignored.
 */
using UnityEngine;

#pragma warning disable 0168
public class ForceAnalytics : MonoBehaviour {

	public string LogString;
	
	private bool triggered = false;
	
	void OnTriggerEnter(Collider CollisionObj)
	{
		if (CollisionObj.gameObject.layer == LayerMask.NameToLayer("Motorcycle") && !triggered)	
		{
			GoogleAnalytics.Instance.LogEvent("Level Triggers", LogString, string.Empty, 0);
			triggered = true;
		}
	}
}
