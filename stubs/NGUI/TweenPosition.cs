// Stand-in for the NGUI kit (not the real NGUI): moves localPosition from `from` to `to` over `duration` while enabled.
using UnityEngine;

public class TweenPosition : MonoBehaviour
{
	public Vector3 from, to;
	public float duration = 1f;
	public GameObject eventReceiver;
	public string callWhenFinished;
	float factor;

	public void ResetToBeginning()
	{
		factor = 0f;
		transform.localPosition = from;
	}

	public void PlayForward() => enabled = true;

	// At the end it disables itself, then sends callWhenFinished to eventReceiver (which may restart it).
	void Update()
	{
		factor += duration > 0f ? Time.deltaTime / duration : 1f;
		transform.localPosition = Vector3.Lerp(from, to, factor);
		if (factor < 1f) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}
}
