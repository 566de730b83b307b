/*
 * Each frame gives Plane and Ball a 180-degree yaw and rolls them in opposite directions by
 * PlaneRotation clamped to ±16 degrees, so the ball mirrors the plane.
 */
using UnityEngine;

public class debugSetTurnCoordinator : MonoBehaviour {
	
	public float PlaneRotation = 0f;
	
	public GameObject Ball;
	public GameObject Plane;	

	void Update()
	{
		Plane.transform.rotation = Quaternion.Euler(new Vector3(0, 180, Mathf.Clamp(PlaneRotation, -16f, 16f)));
		
		Ball.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -Mathf.Clamp(PlaneRotation, -16f, 16f)));
	}
}
