using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pushes one shared light level into every listed material's _Lighting property, so unlit shaders
/// can fake day, night and lightning flashes.
/// </summary>
public class UnlitManager : MonoBehaviour
{
	//Static
	public static UnlitManager Instance;
	
	//Properties
	private float _CurLightLevel;
    public float CurLightLevel
    {
        get
        {
        	return _CurLightLevel;
        }
        private set
        {
        	_CurLightLevel = value;
        }
    }
	
	//Public variables
	public List<Material> UnlitFakeLightingMats;
    
	void Awake()
	{
		Instance = this;
		
		// Starts at full brightness so materials begin in a known state.
		SetLightLevels(1f);
	}
	
	void Update()
	{
		//Test lighting
		if (Input.GetKeyDown(KeyCode.KeypadMinus))
			SetLightLevels(CurLightLevel - 0.1f);
		if (Input.GetKeyDown(KeyCode.KeypadPlus))
			SetLightLevels(CurLightLevel + 0.1f);
	}
	
	/// <summary>
	/// Materials lacking _Lighting are only logged, null entries are skipped, and an empty list
	/// just warns; the level is stored regardless.
	/// </summary>
	public void SetLightLevels(float Lighting)
	{
		CurLightLevel = Lighting;
		
		//By going through the list we don't have to set up an update list. This is great since we're changing lighting infrequently anyway.
		if (UnlitFakeLightingMats.Count > 0)
		{
			foreach (Material TargMat in UnlitFakeLightingMats)
			{
				if (TargMat != null)
				{
					if (TargMat.HasProperty("_Lighting"))
						TargMat.SetFloat("_Lighting", Lighting);
					else
						Debug.Log("Material not using fake lighting shader! ("+TargMat.name+")", TargMat);
				}
			}
		}
		else
			Debug.LogWarning("Attempt to set light levels failed because no lighting materials are set!", gameObject);
	}
}
