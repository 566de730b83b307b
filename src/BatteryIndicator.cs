using UnityEngine;

/// <summary>
/// The cockpit message screen: a top slot for tutorial hints and a bottom slot for one timed or
/// held message, plus the highlights of cockpit parts 0..23.
/// </summary>
public class BatteryIndicator : MonoBehaviour {

	public static BatteryIndicator Instance;

	public UILabel topLabel;
	public UILabel bottomLabel;
	public GameObject[] partHighlights = new GameObject[24];

	// A highlight shown withTop goes with the top slot, otherwise with the bottom one.
	private bool[] highlightWithTop = new bool[24];
	private int bottomID = -1;
	private float bottomTimeLeft;

	void Awake(){
		Instance = this;
	}

	/// <summary>
	/// Append adds the message as a new line under the slot's text. A bottom message lasts duration
	/// seconds, or until StopBot(id) when duration is 0.
	/// </summary>
	public void DisplayMsg(string msg, bool top = false, bool append = false, float duration = 2f, int id = -1){
		UILabel label = top ? topLabel : bottomLabel;
		label.text = (append && !string.IsNullOrEmpty(label.text)) ? label.text + "\n" + msg : msg;
		if(top){
			return;
		}
		bottomID = id;
		bottomTimeLeft = duration;
	}

	void Update(){
		if(bottomTimeLeft > 0f && (bottomTimeLeft -= Time.deltaTime) <= 0f){
			ClearBottom(true);
		}
	}

	public void StopTop(bool withAnims = false){
		topLabel.text = string.Empty;
		if(withAnims) HideAnims(true);
	}

	/// <summary> Clears the bottom slot only while the message with this id is the one shown. </summary>
	public void StopBot(int id, bool withAnims = false){
		if(id == bottomID){
			ClearBottom(withAnims);
		}
	}

	public void StopAll(){
		StopTop();
		ClearBottom(false);
	}

	private void ClearBottom(bool withAnims){
		bottomLabel.text = string.Empty;
		bottomID = -1;
		bottomTimeLeft = 0f;
		if(withAnims) HideAnims(false);
	}

	public void MultiStepAnim(int id, bool state = true, bool withTop = false){
		highlightWithTop[id] = withTop;
		partHighlights[id].SetActive(state);
	}

	private void HideAnims(bool top){
		for(int i=0; i<partHighlights.Length; i++){
			if(highlightWithTop[i] == top) partHighlights[i].SetActive(false);
		}
	}

	public void ForceStopAllAnim(){
		foreach(GameObject Highlight in partHighlights){
			Highlight.SetActive(false);
		}
	}
}
