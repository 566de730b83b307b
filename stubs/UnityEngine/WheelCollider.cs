// Stand-in for the Unity engine (not the real engine): WheelCollider (grounding and support computed by Physics.Simulate), WheelHit, WheelFrictionCurve.
namespace UnityEngine
{
	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float force;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, steerAngle;
		public Vector3 center;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f }, sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };
		// The ground contact of the last physics step (no collider when in the air).
		internal WheelHit hit;

		public bool isGrounded => hit.collider != null;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius));

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = this.hit;
			return isGrounded;
		}
	}
}
