/*
 * Shows a message when an object on layer 8 enters this trigger, then destroys the trigger.
 */
using UnityEngine;
using System;

public class sendToast : MonoBehaviour {
	public string toastMessage;
	void OnTriggerEnter(Collider CollisionObj) {
		if(CollisionObj.gameObject.layer == 8) {
			toastMessage = toastMessage.Replace(@"\n","\n");
			BatteryIndicator.Instance.DisplayMsg(toastMessage);
			Destroy(gameObject);
		}
	}
}
