// Stand-in for the AdMob ads plugin (ads are not rebuilt): interstitials and banners as printed events.
using UnityEngine;

public class AdmobAd
{
	public enum BannerAdType { SMART_BANNER }
	public enum AdLayout { BOTTOM }
}

public class AdMob_Manager : MonoBehaviour
{
	static AdMob_Manager instance;
	// The scene's one, or one made on first use.
	public static AdMob_Manager Instance
	{
		get { if (!instance) instance = new GameObject("AdMob_Manager").AddComponent<AdMob_Manager>(); return instance; }
	}

	// Frames until a requested interstitial is ready; below 0 none comes (no fill).
	public int fillFrames = 1;
	int readyFrame = -1;
	bool showWhenReady;

	public bool IntIsReady => readyFrame >= 0 && Time.frameCount >= readyFrame;

	void Awake() { instance = this; }

	void Update() { if (showWhenReady && IntIsReady) ShowInterstitial(); }

	public void LoadInterstitial(bool showWhenLoaded)
	{
		if (readyFrame < 0 && fillFrames >= 0) readyFrame = Time.frameCount + fillFrames;
		showWhenReady = showWhenLoaded;
	}

	public void ShowInterstitial()
	{
		if (!IntIsReady) return;
		readyFrame = -1;
		showWhenReady = false;
		Debug.Log("AdMob: interstitial shown");
	}

	public void LoadBanner(AdmobAd.BannerAdType type, AdmobAd.AdLayout layout, bool show)
	{
		Debug.Log("AdMob: " + type + " banner loaded at " + layout + (show ? ", shown" : ", hidden"));
	}
}
