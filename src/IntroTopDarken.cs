/*
 * Marks itself active for duration seconds after each enable, counting down in Update; EndOfTween
 * ends it early and re-enabling restarts it.
 */
using UnityEngine;

public class IntroTopDarken : MonoBehaviour {
	public static IntroTopDarken Instance;
	public float duration = 3f;
	public bool IsActive { get; private set; }
	private float timeLeft;

	void Awake() {
		Instance = this;
	}

	void OnEnable() {
		IsActive = true;
		timeLeft = duration;
	}

	void Update() {
		if (!IsActive) return;
		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0f) EndOfTween();
	}

	public void EndOfTween() {
		IsActive = false;
	}
}
