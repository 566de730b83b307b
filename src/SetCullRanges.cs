/*
 * Limits how far the assigned camera renders objects on the Default and Buildings layers, and
 * optionally the terrain layer. The range is applied once in Awake.
 */
using UnityEngine;

public class SetCullRanges : MonoBehaviour 
{
	public Camera SelfCamera;
	public int MinorObjectViewDistance = 2000;
	public bool CullTerrain = false;

	void Awake ()
	{
		SetCullRange(MinorObjectViewDistance);
	}

	public void SetCullRange(int CullRangeAmount)
	{
		if(!SelfCamera)
		{
			Debug.Log("No camera set for SetCullRanges.cs!", gameObject);
			return;
		}
		
		// One entry per Unity layer; entries left at zero fall back to the camera's far clip
		// distance.
		float[] CullDistance = new float[32];
		CullDistance[LayerMask.NameToLayer("Default")] = CullRangeAmount;
		CullDistance[LayerMask.NameToLayer("Buildings")] = CullRangeAmount;
		if(CullTerrain)
		{
			CullDistance[LayerMask.NameToLayer("ground_terrain")] = CullRangeAmount;
		}
		SelfCamera.layerCullDistances = CullDistance;
	}
}
