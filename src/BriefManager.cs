/*
 * Holds per-level brief texts set in the inspector and exposes the latest instance through a
 * static field.
 */
using UnityEngine;
using System.Collections.Generic;

public class BriefManager : MonoBehaviour {
	public static BriefManager Instance;
	// One entry a level, level 1 first.
	public List<string> WeatherList = new List<string>();
	public List<string> DepartureTimeList = new List<string>();
	public List<string> DestinationAirportList = new List<string>();

	void Awake() {
		Instance = this;
	}
}
