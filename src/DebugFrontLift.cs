/*
 * Each frame rolls the object to PlaneZRotation, clamped to plus or minus 16 degrees.
 */
using UnityEngine;

public class DebugFrontLift : MonoBehaviour {
	
	public float PlaneZRotation = 0f;
	
	void Update()
	{
		transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(PlaneZRotation, -16f, 16f)));
	}
}
