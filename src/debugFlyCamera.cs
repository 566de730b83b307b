using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Flies the camera through CameraPoints in a loop; at least one point is required.
/// </summary>
public class debugFlyCamera : MonoBehaviour {
	
	public List<Transform> CameraPoints = new List<Transform>();
	private int CurCamPoint = 0;
	
	public float CamSpeed = 10f;
	public float CamTurnSpeed = 2f;
	
	private float DistFromPoint;
	private float i = 0f;
	
	void Start()
	{
		StartCoroutine(DoCamFly());
	}
	
	void Update()
	{
		if (i >= 1f)
		{
			CurCamPoint++;
			if (CurCamPoint >= CameraPoints.Count) CurCamPoint=0;
			// Update sees i >= 1 only after the previous coroutine has finished, since that
			// coroutine resets i to 0 when it starts.
			StartCoroutine(DoCamFly());
		}
	}
	
	IEnumerator DoCamFly()
	{
		i = 0f;
		
		while (i < 1f)
        {
			DistFromPoint = Vector3.Distance(transform.position, CameraPoints[CurCamPoint].position);
			
            // Lerping from the current position by a growing fraction eases the camera in toward
            // the point.
            transform.position = Vector3.Lerp(transform.position, CameraPoints[CurCamPoint].position, i);
            transform.rotation = Quaternion.Lerp(transform.rotation, CameraPoints[CurCamPoint].rotation, i);
			
            yield return null;
            // Progress is scaled by distance so speed stays near CamSpeed; a distance of zero
            // makes i infinite and ends the leg.
            i += (CamSpeed * Time.deltaTime)/DistFromPoint;
        }
	}
}
