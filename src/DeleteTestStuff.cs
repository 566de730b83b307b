/*
 * At start, destroys its own object unless the level menu reports that a level was selected.
 */
using UnityEngine;

#pragma warning disable 0168
public class DeleteTestStuff : MonoBehaviour {


	// Use this for initialization
	void Start () {
		if(Menu_LevelSelect_NGUI.Instance.has_selected_one_level==false) Destroy(gameObject);
	}
		
}
