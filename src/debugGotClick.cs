/*
 * Logs a fixed message whenever the object receives a click.
 */
using UnityEngine;

public class debugGotClick : MonoBehaviour {
	
	void OnClick () {
		Debug.Log ("I got your click!");
	}
}
