/*
 * Turns the object about the world Y axis at spinSpeed plus up to 0.2 random degrees per second; a
 * zero or negative speed stops it.
 */
using UnityEngine;

public class skySpin : MonoBehaviour {
	
	public float spinSpeed;
	
	void Update () {
		if(spinSpeed <=0) return;
		
		var randomSpeed=Random.Range(0f, 0.2f);
		var euler = transform.rotation.eulerAngles;
		euler.y +=Time.deltaTime *
			(spinSpeed + randomSpeed);
		transform.rotation = Quaternion.Euler(euler);
	}
}
