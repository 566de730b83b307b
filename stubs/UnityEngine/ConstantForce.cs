// Stand-in for the Unity engine (not the real engine): ConstantForce, its force added to the body each Physics.Simulate step.
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}
}
