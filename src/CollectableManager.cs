using UnityEngine;

public class CollectableManager : MonoBehaviour {
	public static CollectableManager Instance;
	// The current level's loop; DistanceFromDest waits for its collider to be enabled.
	public Component CurLevelLoopScript;

	void Awake() {
		Instance = this;
	}
}
