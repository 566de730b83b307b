// Stand-in for the Google Analytics plugin (analytics are not rebuilt): events and errors are printed.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
	static GoogleAnalytics instance;
	// The scene's one, or one made on first use.
	public static GoogleAnalytics Instance
	{
		get { if (!instance) instance = new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>(); return instance; }
	}

	void Awake() { instance = this; }

	public void LogEvent(string category, string action, string label, long value = 0)
		=> Debug.Log("Analytics event: " + category + " | " + action + " | " + label + " | " + value);

	public void LogError(string description, bool fatal)
		=> Debug.Log("Analytics error: " + description + (fatal ? " (fatal)" : ""));
}
