/*
 * Tilts the object once at start so its up axis follows the ground under its child collider, then
 * lowers it onto that ground. It does nothing if no collider is found in its children.
 */
using UnityEngine;

public class AlignToGroundNormal : MonoBehaviour {
	private Collider ChildCollider;

	private Vector3 MidPoint;

	private Vector3 upDir;

	// Use this for initialization
	void Start () {
		ChildCollider = GetComponentInChildren<Collider>();
		if(!ChildCollider){
			return;
		}
		MidPoint = transform.position;

		float SizeX = ChildCollider.bounds.size.x / 2f;
		float SizeY = ChildCollider.bounds.size.y / 2f;
		float SizeZ = ChildCollider.bounds.size.z / 2f;

		Vector3 FrontLeft = MidPoint + new Vector3(-SizeX, -SizeY, -SizeZ);
		Vector3 FrontRight = MidPoint + new Vector3(SizeX, -SizeY, -SizeZ);
		Vector3 BackLeft = MidPoint + new Vector3(-SizeX, -SizeY, SizeZ);
		Vector3 BackRight = MidPoint + new Vector3(SizeX, -SizeY, SizeZ);

		RaycastHit CHitFL;
		// Each ray starts one unit above its corner, so it still finds ground that the corner
		// already dips slightly below.
		Physics.Raycast((FrontLeft + Vector3.up), Vector3.down, out CHitFL);

		RaycastHit CHitFR;
		Physics.Raycast((FrontRight + Vector3.up), Vector3.down, out CHitFR);

		RaycastHit CHitBL;
		Physics.Raycast((BackLeft + Vector3.up), Vector3.down, out CHitBL);

		RaycastHit CHitBR;
		Physics.Raycast((BackRight + Vector3.up), Vector3.down, out CHitBR);

		RaycastHit DistanceHit;
		// The object is dropped by the ground distance under its pivot less the bounds' half
		// height. Example: with ground 3 units below and a half height of 0.5, the object drops
		// 2.5, which puts the bottom of its bounds on the hit point.
		Physics.Raycast(MidPoint, Vector3.down, out DistanceHit);

		// Sums the cross products of neighbouring corner hits, taken in order around the quad,
		// with each point shifted down one unit, and normalizes the sum into the new up direction.
		upDir = (Vector3.Cross((CHitFR.point - Vector3.up),(CHitFL.point - Vector3.up)) + Vector3.Cross((CHitFL.point - Vector3.up),(CHitBL.point - Vector3.up)) + Vector3.Cross((CHitBL.point - Vector3.up),(CHitBR.point - Vector3.up))+ Vector3.Cross((CHitBR.point - Vector3.up),(CHitFR.point - Vector3.up))).normalized;

		Debug.DrawRay(CHitFR.point, Vector3.up, Color.red, 100);
		Debug.DrawRay(CHitFL.point, Vector3.up, Color.red, 100);
		Debug.DrawRay(CHitBL.point, Vector3.up, Color.red, 100);
		Debug.DrawRay(CHitBR.point, Vector3.up, Color.red, 100);

		transform.up = upDir;

		//Lower down the transform - applies no matter how much the floor is slanted
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - DistanceHit.distance + SizeY, transform.localPosition.z);
	}
}
