/*
 * Each click toggles IsFlicked and sets the world rotation to one of two fixed Euler angles.
 */
using UnityEngine;

public class debugFlickSwitch : MonoBehaviour {
	
	public bool IsFlicked = false;

	void OnClick () {
		IsFlicked = !IsFlicked;
		
		if (IsFlicked) {
			transform.rotation = Quaternion.Euler(new Vector3(130, 0, 210));
		}
		else
		{
			transform.rotation = Quaternion.Euler(new Vector3(-130, 0, 0));
		}
	}
}
