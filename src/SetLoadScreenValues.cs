/*
 * Fills the load-screen labels with the chosen level's details. When the briefing closes, it may
 * show an interstitial ad before telling the level menu that ad loading is complete. Awake stores
 * the static Instance so other code can call BriefScreenDoneClosing. Each branch of that method,
 * including the coroutine, ends by calling AdLoadingComplete.
 */
using UnityEngine;
using System.Collections;

public class SetLoadScreenValues : MonoBehaviour 
{
	public UILabel TopLoadingLabel, LevelNameLabel, LevelWeatherLabel, LevelTimeLabel, LevelDestinationLabel;

	public static SetLoadScreenValues Instance;
	private float TotalWaitTime = 0f;
	private bool DidInterstitialPop = false;

	void Awake() {
		Instance = this;
	}

	void OnEnable() {
		// briefCache is one-based: subtracting 1 gives the index into the BriefManager lists, and
		// adding it back labels the level. A cache of 3 reads element 2 and shows "Level03".
		int LevelNum = Menu_LevelSelect_NGUI.Instance.briefCache - 1;

		TopLoadingLabel.text = "[b][2C8B0E]Loading...[-][/b]";
		LevelNameLabel.text = "[000000]- Flight Ref:[-] [FF0000]Level" + (LevelNum+1).ToString("00") + "[-]";
		LevelWeatherLabel.text = "[000000]- Weather:[-] [FF0000]" + BriefManager.Instance.WeatherList[LevelNum] + "[-]";
		LevelTimeLabel.text = "[000000]- Departure Time:[-] [FF0000]" + BriefManager.Instance.DepartureTimeList[LevelNum] + "[-]";
		LevelDestinationLabel.text = "[000000]- Destination:[-] [FF0000]" + BriefManager.Instance.DestinationAirportList[LevelNum] + "[-]";
	}

	public void BriefScreenDoneClosing(bool ShouldPopInt = false) {
		if(ShouldPopInt) {
			if(AdMob_Manager.Instance.IntIsReady) {
				Debug.Log("Interstitial ready, showing it now");
				AdMob_Manager.Instance.ShowInterstitial();
				
				Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
			} else {
				StartCoroutine(LoadAndShowInterstitial());
			}
		} else {
			Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
		}
	}

	IEnumerator SimulateEditorWait() {
		TotalWaitTime = 0f;
		while(TotalWaitTime < 3f) {
			TotalWaitTime += Time.deltaTime;
			yield return null;
		}
		
		Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
	}

	IEnumerator LoadAndShowInterstitial() {
		AdMob_Manager.Instance.LoadInterstitial(false);
		
		DidInterstitialPop = false;
		TotalWaitTime = 0f;
		// Polls once per frame for up to 3 seconds of frame time and stops early once an ad is
		// shown. AdLoadingComplete runs whether or not an ad appeared.
		while(!DidInterstitialPop && TotalWaitTime < 3f) {
			TotalWaitTime += Time.deltaTime;
			if(AdMob_Manager.Instance.IntIsReady) {
				AdMob_Manager.Instance.ShowInterstitial();
				DidInterstitialPop = true;
			}
			yield return null;
		}
		if(!DidInterstitialPop) {
			GoogleAnalytics.Instance.LogError("Level interstitial was not initially loaded and we could not load one within 3 seconds!", false);
		}
		
		Menu_LevelSelect_NGUI.Instance.AdLoadingComplete();
	}
}
