/*
 * Spins the object about its local Z axis at a speed that ramps up while the engine runs and down
 * when it stops. That speed also sets the engine audio's volume and pitch and fades a material.
 */
using UnityEngine;
public class SelfSpin : MonoBehaviour {

	private float Speed = 0f;
	public float MaxSpeed = 2000f;
	public bool ForceMaxSpeed = false;
	public Material SelfMaterial;

	void Update () 
	{
		if(!ForceMaxSpeed)
		{
			if(Persistent.self.engineStarted)
			{
				if(Speed < MaxSpeed)
				{
					Speed += Time.deltaTime * 100f;
				}
			}
			else
			{
				if(Speed > 0f)
				{
					Speed -= Time.deltaTime * 100f;
				}
			}

			// Each frame's step of 100 units per second can overshoot either bound, so clamping
			// keeps Speed within 0 to MaxSpeed.
			Speed = Mathf.Clamp(Speed, 0f, MaxSpeed);

			if(Motorcycle_Controller.Instance != null)
			{
				Motorcycle_Controller.Instance.engineSource.volume = Speed/MaxSpeed;
				Motorcycle_Controller.Instance.engineSource.pitch = Speed/MaxSpeed;
			}
		}
		else
		{
			Speed = MaxSpeed;
		}

		transform.Rotate (new Vector3 (0f,0f,Time.deltaTime*Speed) );

		if(SelfMaterial != null)
		{
			// With s = Speed/MaxSpeed the alpha is 2 - 2s clamped to 0.1..1, so it stays 1 up to
			// half speed and drops to 0.1 at 95 percent.
			SelfMaterial.SetFloat("_Alpha", Mathf.Clamp( ((Mathf.InverseLerp(1f, 0f, Speed/MaxSpeed) + 0.5f)*2f) - 1f, 0.1f, 1f));
		}
	}
}
