/*
 * Each click toggles a pulse that moves the alpha of the renderer's second material back and forth
 * between 0 and 1 at ColorLerpSpeed per second, keeping the original colour. Stopping the pulse
 * leaves the alpha where it was.
 */
using UnityEngine;

public class debugFlashLight : MonoBehaviour {
	
	public float ColorLerpSpeed = 1f;
	
	private float TargAlpha = 1f;
	private Material GlassMaterial;
	private float CurAlpha;
	private Color GlassColor;
	
	private bool IsFlashing = false;
	
	void Awake()
	{
		// The renderer needs at least two materials.
		GlassMaterial = GetComponent<Renderer>().materials[1];
		GlassColor = GlassMaterial.color;
	}
	
	void OnClick()
	{
		IsFlashing = !IsFlashing;
	}
	
	void Update()
	{
		if (!IsFlashing) return;
		
		if (TargAlpha == 1f) {
			CurAlpha += ColorLerpSpeed*Time.deltaTime;
		}
		else
		{
			CurAlpha -= ColorLerpSpeed*Time.deltaTime;
		}
		
		// Reverses direction at each end, clamping any overshoot.
		if (CurAlpha >= 1f) {
			CurAlpha = 1f;
			TargAlpha = 0f;
		}
		else if (CurAlpha <= 0f) {
			CurAlpha = 0f;
			TargAlpha = 1f;
		}
		
		GlassMaterial.color = new Color(GlassColor.r, GlassColor.g, GlassColor.b, CurAlpha);
	}
}
