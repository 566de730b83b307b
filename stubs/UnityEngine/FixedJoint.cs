// Stand-in for the Unity engine (not the real engine): FixedJoint as data (no joint solving).
namespace UnityEngine
{
	public class FixedJoint : Component
	{
		public Rigidbody connectedBody;
	}
}
