/*
 * Moves its object to one of a list of dock transforms by copying that transform's local position
 * and rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class DockToCameraPoint : MonoBehaviour {
	
	public static DockToCameraPoint Instance;
	
	public List<Transform> CameraDockPoints = new List<Transform>();
	
	private int _CurActiveCam = 1;
	public int CurActiveCam
	{
		get{return _CurActiveCam;}
		private set{_CurActiveCam = value;}
	}
	
	void Awake()
	{
		Instance = this;
	}
	
	public void SwitchToDockPoint(int DockID)
	{
		if (CameraDockPoints.Count <= DockID) {
			Debug.LogError("Dock ID not found! Could not dock camera to dock point!", gameObject);
			return;
		}
		
		// Stored as one-based: dock 0 reports 1, which matches the initial value.
		CurActiveCam = DockID+1;
		
		transform.localPosition = CameraDockPoints[DockID].localPosition;
		transform.localRotation = CameraDockPoints[DockID].localRotation;
	}
}
