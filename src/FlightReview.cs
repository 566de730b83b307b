using UnityEngine;

public class FlightReview : MonoBehaviour {
	public static FlightReview Instance;
	public GameObject panel;
	public UILabel feedbackLabel, scoreLabel;

	void Awake() {
		Instance = this;
	}

	/// <summary> Copies the lines at once: the caller clears the list right after. </summary>
	public void UpdateValues(BetterList<string> feedback, float score) {
		string text = "";
		for (int i = 0; i < feedback.size; i++) text += (i > 0 ? "\n" : "") + feedback[i];
		feedbackLabel.text = text;
		scoreLabel.text = Mathf.RoundToInt(score * 100f) + "%";
		panel.SetActive(true);
	}
}
