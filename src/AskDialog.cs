using UnityEngine;

public class AskDialog : MonoBehaviour {

	public static AskDialog Instance;

	public delegate void DialogResult(int dialogID, bool option);

	private int DialogID = -1;

	public GameObject DialogGroup;

	public UILabel DialogMessage;

	private bool PauseMemoryState;

	void Awake(){
		// The first instance wins, and later copies do not replace it.
		if(!Instance){
			Instance = this;
		}

		DialogGroup.SetActive(false);
	}

	void DialogOptionSelected(int DialogID, bool IsYes){
		switch(DialogID){
		case 1:
			//Graphics set to high.
			if(IsYes){
				// Only Yes acts here; No just closes the dialog.
				Persistent.self.SetQualityState("LOW");
			}
			break;
		}
	}

	//dialogID is what specific dialog the asked dialog is. (Example, Graphics is one, Exit game another and in there this dialogID will state what the specific dialog was.
	public void ShowDialog(string msg, int InDialogID){
		DialogGroup.SetActive(true);
		DialogMessage.text = msg;
		DialogID = InDialogID;
		// The earlier pause state is stored so that closing restores it rather than always
		// unpausing.
		PauseMemoryState = Persistent.self.paused;
		Persistent.self.TogglePause(true);
	}

	void ResetDialog(){
		DialogGroup.SetActive(false);
		DialogMessage.text = string.Empty;
		DialogID = -1;
		Persistent.self.TogglePause(PauseMemoryState);
		IntroTopDarken.Instance.EndOfTween();
	}

	public void YesClick(){
		// The handler must run before ResetDialog, which sets DialogID to -1.
		DialogOptionSelected(DialogID, true);
		ResetDialog();
	}

	public void NoClick(){
		DialogOptionSelected(DialogID, false);
		ResetDialog();
	}
}
