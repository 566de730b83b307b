// Stand-in for the Unity engine (not the real engine): Collision, the other side of a contact sent with OnCollisionEnter.
namespace UnityEngine
{
	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public Rigidbody rigidbody => collider.attachedRigidbody;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}
}
