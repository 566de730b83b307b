using UnityEngine;

public class Menu_LevelSelect_NGUI : MonoBehaviour {
	public static Menu_LevelSelect_NGUI Instance;

	public int currentLevelID, briefCache;
	public bool has_selected_one_level, playing;

	// Scene objects: the brief screen and the crash label; levelRoot is the root of the level loaded last.
	public GameObject levelRoot, briefScreen;
	public UILabel crashLabel;

	private bool bikeLoaded, levelLoaded;

	void Awake() {
		Instance = this;
	}

	/// <summary> A level button: takes the level and shows the brief screen, which reads briefCache on enable. </summary>
	public void SelectLevel(int id) {
		currentLevelID = briefCache = id;
		has_selected_one_level = true;
		briefScreen.SetActive(false);
		briefScreen.SetActive(true);
	}

	/// <summary> Hides the brief and loads the level anew: the last one goes first, with what it left on the menu side. </summary>
	public void AdLoadingComplete() {
		briefScreen.SetActive(false);
		if (CameraFollow.Instance.CutsceneMode) CameraFollow.Instance.SetCutsceneMode(false);
		FlightReview.Instance.panel.SetActive(false);
		crashLabel.text = "";
		BatteryIndicator.Instance.StopAll(); BatteryIndicator.Instance.ForceStopAllAnim();
		if (levelRoot != null) {
			levelRoot.SetActive(false);
			DestroyImmediate(levelRoot);
		}
		Application.LoadLevelAdditive("Level");
		levelRoot = GameObject.Find("Level");
		// The intro darkening, on the UI side, starts again as the level opens.
		IntroTopDarken.Instance.gameObject.SetActive(false);
		IntroTopDarken.Instance.gameObject.SetActive(true);
	}

	public void RegisterBikeDidLoad() {
		bikeLoaded = true;
		BeginLevel();
	}

	public void RegisterLevelDidLoad() {
		levelLoaded = true;
		BeginLevel();
	}

	void BeginLevel() {
		if (!bikeLoaded || !levelLoaded || !has_selected_one_level) return;
		bikeLoaded = levelLoaded = false;
		LevelEvents.Instance.LevelEnter();
		CockpitManager.Instance.ShowCockpit(true);
		if (weatherConditions.Instance != null) weatherConditions.Instance.setWeather();
		playing = true;
	}

	/// <summary> Ends play once per run (several wheels may hit water in one step). </summary>
	public void LevelCrash() {
		if (!playing) return;
		playing = false;
		Persistent.self.totalChainCrashes++;
		crashLabel.text = Persistent.self.crash_reason;
	}
}
