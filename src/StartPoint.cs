/*
 * Exposes the latest instance through the static self.
 */
using UnityEngine;

public class StartPoint : MonoBehaviour {
	public static StartPoint self;

	void Awake() {
		self = this;
	}
}
