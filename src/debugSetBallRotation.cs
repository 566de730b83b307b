/*
 * Each frame sets a 180-degree yaw, with roll BallPosition clamped to ±16 degrees.
 */
using UnityEngine;

public class debugSetBallRotation : MonoBehaviour {
	
	public float BallPosition = 0f;
	
	void Update()
	{
		transform.rotation = Quaternion.Euler(new Vector3(0, 180, Mathf.Clamp(BallPosition, -16, 16)));
	}
}
