/*
 * Reads the device's tilt each frame as offsets from a calibration reading, which is taken when
 * Space is released, and logs the result.
 */
using UnityEngine;

public class BrinolorTiltTest : MonoBehaviour {

	Vector3 CurRotation = new Vector3(0f,0f,0f);
	Vector3 CalibrationPoint = Vector3.zero;
	public float LerpSpeed = 20f;

	void Update () 
	{
		if(Input.GetKeyUp(KeyCode.Space))
		{
			CalibrationPoint = Input.acceleration.normalized;
		}

		CurRotation.x = CalibrationPoint.y - Input.acceleration.normalized.y;
		CurRotation.z = Input.acceleration.normalized.x - CalibrationPoint.x;
		CurRotation.y = Input.acceleration.normalized.z;

		Debug.Log(CurRotation);
	}
}
