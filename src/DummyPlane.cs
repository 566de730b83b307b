using UnityEngine;

public class DummyPlane : MonoBehaviour {
	
	public static DummyPlane self;

	// Use this for initialization
	void Start () {
		self = this;
	}

	void Update () {
	}

}
