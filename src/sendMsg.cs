/*
 * Shows a message once, when an object on the Motorcycle layer first enters this trigger. It holds
 * for pauseTime if doPause is set, otherwise 2 seconds.
 */
using UnityEngine;
using System;

public class sendMsg : MonoBehaviour {
	
	public int arrowID = -1;
	public string Message;
	public bool doPause=false;
	public float pauseTime;

	private int playerLayer;
	private bool triggered= false;
	
	void Start(){
		playerLayer = LayerMask.NameToLayer("Motorcycle");
		// NameToLayer returns -1 for an unknown layer name, so the object removes itself instead
		// of comparing against -1.
		if(playerLayer < 0){
			Debug.LogWarning("Failed to find the Motorcycle layer in your scene!");
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter(Collider obj){
		if(triggered) return;
		if(obj.gameObject.layer == playerLayer) {
			// Turns literal backslash-n sequences typed into the field into real line breaks.
			Message = Message.Replace(@"\n","\n");
			triggered = true;
			BatteryIndicator.Instance.DisplayMsg(Message, false, false, doPause ? pauseTime : 2f);
		}
	}
}
