// Stand-in for the Unity engine (not the real engine): Camera as data, with a plain perspective WorldToScreenPoint.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public int cullingMask = -1;
		public float[] layerCullDistances = new float[32];

		// Pixels from the bottom left of the full screen; z is the distance along the view (camera scale ignored, as Unity does).
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = v.z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f), w = h * Screen.width / Screen.height;
			return new Vector3((v.x / w + 1f) * 0.5f * Screen.width, (v.y / h + 1f) * 0.5f * Screen.height, v.z);
		}
	}
}
