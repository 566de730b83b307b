/*
 * Each frame offsets the object vertically from its Awake position by PlaneXRotation (clamped to
 * ±3) divided by 60, and rolls it by PlaneZRotation clamped to ±16 degrees.
 */
using UnityEngine;

public class DebugMovePrimaryFlightDisplay : MonoBehaviour {
	
	public float PlaneXRotation = 0f;
	public float PlaneZRotation = 0f;
	
	private Vector3 InitialPosition;
	
	void Awake()
	{
		InitialPosition = transform.localPosition;
	}
	
	void Update()
	{
		transform.localPosition = InitialPosition + new Vector3(0f, Mathf.Clamp(PlaneXRotation, -3f, 3f)/60f);
		
		transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, Mathf.Clamp(PlaneZRotation, -16f, 16f)));
	}
}
