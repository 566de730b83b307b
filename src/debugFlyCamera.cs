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
	private float LegProgress = 0f;
	
	void Start()
	{
		StartCoroutine(DoCamFly());
	}
	
	void Update()
	{
		if (LegProgress >= 1f)
		{
			CurCamPoint++;
			if (CurCamPoint >= CameraPoints.Count) CurCamPoint=0;
			// Update sees LegProgress >= 1 only after the previous coroutine has finished, since
			// that coroutine resets LegProgress to 0 when it starts.
			StartCoroutine(DoCamFly());
		}
	}
	
	IEnumerator DoCamFly()
	{
		LegProgress = 0f;
		
		while (LegProgress < 1f)
        {
			DistFromPoint = Vector3.Distance(transform.position, CameraPoints[CurCamPoint].position);
			
            // Lerping from the current position by a growing fraction eases the camera in toward
            // the point.
            transform.position = Vector3.Lerp(transform.position, CameraPoints[CurCamPoint].position, LegProgress);
            transform.rotation = Quaternion.Lerp(transform.rotation, CameraPoints[CurCamPoint].rotation, LegProgress);
			
            yield return null;
            // Progress is scaled by distance so speed stays near CamSpeed; a distance of zero
            // makes LegProgress infinite and ends the leg.
            LegProgress += (CamSpeed * Time.deltaTime)/DistFromPoint;
        }
	}
}
