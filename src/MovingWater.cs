/*
 * Animates a water material by scrolling its main texture offset along one or two summed
 * sine/cosine waves and optionally pulsing its alpha. Awake caches the material and its starting
 * colour; Update rebuilds both values from Time.time each frame, so the motion depends only on
 * elapsed time.
 */
using UnityEngine;

public class MovingWater : MonoBehaviour
{
    private Material SelfMaterial;
	private Color SelfColor;

	public Vector2 SineAmplitudeXY = new Vector2(0,0.06f);
	public Vector2 SinePeriodXY = new Vector2(0.2f,0.28f);
	public Vector2 SineOffsetXY = Vector2.zero;
	public bool UseSecondSineWave = true;
	public Vector2 SineAmplitudeXY2 = new Vector2(-0.1f,-0.07f);
	public Vector2 SinePeriodXY2 = new Vector2(0.22f,0.24f);
	public Vector2 SineOffsetXY2 = Vector2.zero;
	public bool ChangeTransparency = true;
	public float TransparencyAmplitude = 0.074f;
	public float TransparencyPeriod = 1.0f;
	public float TransparencyOffset = 0.6f;


	void Awake()
	{
		// Reading renderer.material gives this object its own material instance, so the changes
		// below stay local to it.
		SelfMaterial = renderer.material;
		if (SelfMaterial)
		{
			SelfColor = SelfMaterial.color;
		}
		else
			Debug.LogWarning("Failed to find a water material for MovingWater!", gameObject);
	}

	void Update()
	{
		if (SelfMaterial)
		{
			float time = Time.time;
			
			Vector2 uv = new Vector2(Mathf.Sin(time*SinePeriodXY.x)*SineAmplitudeXY.x + SineOffsetXY.x, Mathf.Cos(time*SinePeriodXY.y)*SineAmplitudeXY.y + SineOffsetXY.y);
			if (UseSecondSineWave)
				uv += new Vector2(Mathf.Sin(time*SinePeriodXY2.x)*SineAmplitudeXY2.x + SineOffsetXY2.x, Mathf.Cos(time*SinePeriodXY2.y)*SineAmplitudeXY2.y + SineOffsetXY2.y);
			SelfMaterial.mainTextureOffset = uv;
			
			if (ChangeTransparency)
			{
				float Transparency = Mathf.Sin(time * TransparencyPeriod) * TransparencyAmplitude + TransparencyOffset;
	        	// Only alpha varies; RGB keeps the colour read in Awake. With the defaults alpha
	        	// swings between 0.526 and 0.674.
	        	SelfColor.a = Transparency;
	        	SelfMaterial.color = SelfColor;
			}
		}
	}
}
