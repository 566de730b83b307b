/*
 * On start, logs a reminder about the debug script and asks AdMob_Manager to load a smart banner
 * at the bottom of the screen.
 */
using UnityEngine;

#pragma warning disable 0168
public class debugLoadAd : MonoBehaviour {
					
	void Start()
	{
		Debug.Log("You still have a debug script being used in your game!", gameObject);
		AdMob_Manager.Instance.LoadBanner (AdmobAd.BannerAdType.SMART_BANNER, AdmobAd.AdLayout.BOTTOM, true);
	}
}
