using UnityEngine;

/// <summary>
/// Matches only world rotation; position is left alone.
/// </summary>
public class CopyCat : MonoBehaviour {
	
	public Transform target;
	
	
	// Update is called once per frame
	void Update () {
	
		if (target) {
			transform.rotation = target.transform.rotation;
		}
	
	}
}
