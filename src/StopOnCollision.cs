/*
 * Pushes the object up with a force that grows with the number of listed parts still held by a
 * FixedJoint.
 */
using UnityEngine;

public class StopOnCollision : MonoBehaviour 
{
	public GameObject[] ConnectedParts;
	
	float CurLiftForce = 38.8f;
	private int CurConnected = 1;

	void Update ()
	{
		CurConnected = 1;
		foreach(GameObject g in ConnectedParts)
		{
			if(g.GetComponent<FixedJoint>() != null) {
				CurConnected ++;
			}
		}
		// The count starts at 1 for this object, so two jointed parts give 3 and a lift of 29.1.
		CurLiftForce = (9.7f*CurConnected);
		GetComponent<ConstantForce>().force = new Vector3(GetComponent<ConstantForce>().force.x, CurLiftForce, 0f);
	}
	
	void OnCollisionEnter (Collision CollisionInfo) 
	{
		// A collision clears the sideways force and keeps only the current lift.
		GetComponent<ConstantForce>().force = new Vector3(0, CurLiftForce, 0);
	}
}
