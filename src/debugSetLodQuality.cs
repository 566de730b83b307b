/*
 * Each click toggles the label between NO and YES; Start sets it to NO.
 */
using UnityEngine;
#pragma warning disable 0168
public class debugSetLodQuality : MonoBehaviour {

	public UILabel LodLevelLabel;
	
	void OnClick()
	{
		LodLevelLabel.text = LodLevelLabel.text == "NO" ? "YES" : "NO";
	}

	void Start(){
		LodLevelLabel.text = "NO";
	}

}
