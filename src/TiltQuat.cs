/*
 * Turns the device accelerometer into a two-axis tilt in the range -1 to 1 with dead zones,
 * logging it each frame while tiltEnabled is set; Awake publishes the component as the static
 * Instance.
 */
using UnityEngine;

public class TiltQuat : MonoBehaviour
{
	public static TiltQuat Instance;
	
	public bool tiltEnabled = true;
	
	public float CalibrationPointY = 0.4f;
	public float DeadZoneX = 0.14f;
	public float DeadZoneY = 0.1f;
	public float MaxX = 0.48f;
	public float MaxY = 0.8f;
	
	void Awake()
	{
		Instance = this;
	}
	
	void Update()
	{
		if (!tiltEnabled)
			return;
		
		Vector3 Accel = Input.acceleration.normalized;
		if (Accel.y < 0)
		{
			transform.forward = Accel;
			// Turns the aimed forward by 90*CalibrationPointY degrees (36 by default) about local
			// x, shifting the neutral holding angle.
			transform.Rotate(Vector3.right * (90f*CalibrationPointY));
			Vector3 Tilt = transform.forward;
			
			if (Mathf.Abs(Tilt.y) > DeadZoneY)
			{
				// Maps the part beyond the dead zone onto 0..1: with defaults, |y| 0.45 gives
				// (0.45-0.1)/0.7 = 0.5, and the sign is restored after.
				float Mod = (Mathf.Abs(Tilt.y) - DeadZoneY) / (MaxY - DeadZoneY);
				Mod = Mathf.Clamp(Mod, -1f, 1f);
				Mod *= Mathf.Sign(Tilt.y);
				Tilt.y = Mod;
			}
			else
			{
				Tilt.y = 0;
			}
			
			//Accelerometer X
			if (Mathf.Abs(Accel.x) > DeadZoneX)
			{
				float Mod = (Mathf.Abs(Accel.x) - DeadZoneX) / (MaxX - DeadZoneX);
				Mod = Mathf.Clamp(Mod, -1f, 1f);
				Mod *= Mathf.Sign(Accel.x);
				
				Tilt.x = Mod;
			}
			else
			{
				Tilt.x = 0;
			}
			
			Debug.Log(Tilt);
		}
	}
}
