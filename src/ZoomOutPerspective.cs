/*
 * Slowly swings the camera's field of view between about 50 and 70 degrees at half a degree per
 * second.
 */
using UnityEngine;

public class ZoomOutPerspective : MonoBehaviour
{
	public Camera SelfCamera;
	
	private bool DirectionDown = true;
	
	void Update()
	{
		if (SelfCamera.fieldOfView < 50f)
			DirectionDown = false;
		if (SelfCamera.fieldOfView > 70f)
			DirectionDown = true;
		
		SelfCamera.fieldOfView += ((DirectionDown)? -Time.deltaTime : Time.deltaTime)/2f;
	}
}
