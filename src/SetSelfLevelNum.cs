/*
 * Shows the current level ID as "Level N" on this object's label each time it is enabled.
 */
using UnityEngine;

public class SetSelfLevelNum : MonoBehaviour 
{
	private UILabel SelfLabel;

	void Awake() {
		SelfLabel = GetComponent<UILabel>();
	}
	
	void OnEnable() {
		SelfLabel.text = "Level " + Menu_LevelSelect_NGUI.Instance.currentLevelID;
	}
}
