/*
 * Measures the bike body's distance to Persistent.self.goalPosition, both in 3D and on the
 * horizontal plane, and shows it on a TextMesh. RegenLevel runs on enable: it clears the proximity
 * flags, sets the cockpit fuel level and records the starting horizontal distance. Update then
 * recomputes both distances each frame, latches the near-end flags, and shows random symbols
 * instead while ArrowPointer reports a malfunction.
 */
using UnityEngine;

public class DistanceFromDest : MonoBehaviour {

	public static DistanceFromDest Instance;
	
	public TextMesh SelfTextMesh;

	private float _PlaneDistance;

	public float PlaneDistance
	{
		get{return _PlaneDistance;}
		private set{_PlaneDistance = value;}
	}
	
	private float _PlaneDistanceNoY;
	public float PlaneDistanceNoY
	{
		get{return _PlaneDistanceNoY;}
		private set{_PlaneDistanceNoY = value;}
	}
	
	public bool NearLevelEnd{get;set;}
	public bool SuperNearLevelEnd{get;set;}
	
	public float PercentDistanceNoY{get;private set;}
	
	/// <summary>
	/// Holds 1 for normal and 2 for malfunction, so the colour is set only when the state changes.
	/// It starts at 0, so the first frame always sets it.
	/// </summary>
	private int LastSetupID;
	
	private string[] MalfunctionSymbols = {"!", "£", "$", "%", "^", "&", "*", "(", ")", "_", "+", "=", "#", "~", "@", "}", "{", "]", "[", "<", ">", "?"};
	
	void Awake()
	{
		Instance = this;
	}
	
	void OnEnable()
	{
		
		
		RegenLevel();
	}
	
	public void RegenLevel()
	{
		NearLevelEnd = false;
		SuperNearLevelEnd = false;
		
		PercentDistanceNoY = 1f;
		
		

    	Vector3 pos = Motorcycle_Controller.Instance.body.transform.position;
    	Vector3 gp = Persistent.self.goalPosition;

		PlaneDistance = (pos-gp).magnitude;
		PlaneDistanceNoY = (new Vector3(pos.x,0f,pos.z)-new Vector3(gp.x,0f,gp.z)).magnitude;

		// Example: a distance of 35750 with zero free distance gives a fuel level of 1.
		CockpitManager.Instance.FuelLevel = (PlaneDistance + LevelEvents.Instance.CurLevelFreeFuelDistance) / 35750f;

		// PercentDistanceNoY is measured against this value, so it starts at 1 and falls towards 0
		// at the goal.
		CurLevelStartingDistance = PlaneDistanceNoY;
	}
	
	public float CurLevelStartingDistance{get;private set;}
	
	void Update()
	{
		if (Menu_LevelSelect_NGUI.Instance == null) return;
		
		
    	Vector3 pos = Motorcycle_Controller.Instance.body.transform.position;
    	Vector3 gp = Persistent.self.goalPosition;
		
		PlaneDistance = (pos-gp).magnitude;
		PlaneDistanceNoY = (new Vector3(pos.x,0f,pos.z)-new Vector3(gp.x,0f,gp.z)).magnitude;
		
		PercentDistanceNoY = Mathf.Clamp(PlaneDistanceNoY / CurLevelStartingDistance,0f,1f);
		
		// Both flags are measured on horizontal distance and stay set until RegenLevel clears
		// them.
		if (PlaneDistanceNoY <= 7500)
		{
			if (!NearLevelEnd)
			{
				NearLevelEnd = true;
				
				// The clip cycles every four levels; for example, level 6 gives 6%4 = 2, which
				// plays the third clip.
				switch (Menu_LevelSelect_NGUI.Instance.currentLevelID%4)
				{
					case 0:
						SoundHandler.playClip(SoundHandler.self.clip_clearforlanding1);
						break;
					case 1:
						SoundHandler.playClip(SoundHandler.self.clip_clearforlanding2);
						break;
					case 2:
						SoundHandler.playClip(SoundHandler.self.clip_clearforlanding3);
						break;
					case 3:
						SoundHandler.playClip(SoundHandler.self.clip_clearforlanding4);
						break;
				}

                BatteryIndicator.Instance.DisplayMsg("Slow down and prepare for landing! Approaching destination airport.", false, false, 5f, 15);
			}
			
			if (PlaneDistanceNoY <= 4000)
			{
                // The super-near flag also needs either no CollectableManager or an enabled
                // collider on its current loop.
                if (!SuperNearLevelEnd && (CollectableManager.Instance == null || CollectableManager.Instance.CurLevelLoopScript.collider.enabled))
				{
					SuperNearLevelEnd = true;   
				}
			}
		}
		
		if (!ArrowPointer.Instance.InMalfunction)
		{
			if (LastSetupID != 1)
			{
				SelfTextMesh.color = new Color(0.12f, 0.42f, 0.06f);
				LastSetupID = 1;
			}
			
			// The readout uses the 3D distance and shows LANDING at 500 or below.
			if (PlaneDistance > 500)
			{
				SelfTextMesh.text = Mathf.RoundToInt(PlaneDistance) + " M";
			}
			else
			{
				SelfTextMesh.text = "LANDING";
			}
		}
		else
		{
			if (LastSetupID != 2)
			{
				SelfTextMesh.color = new Color(0.42f, 0.06f, 0.06f);
				LastSetupID = 2;
			}
			
			int Count = MalfunctionSymbols.Length;
						
			// Six symbols are chosen at random each frame, so the text flickers.
			SelfTextMesh.text = MalfunctionSymbols[Random.Range(0, Count)]+MalfunctionSymbols[Random.Range(0, Count)]+MalfunctionSymbols[Random.Range(0, Count)]+
				MalfunctionSymbols[Random.Range(0, Count)]+MalfunctionSymbols[Random.Range(0, Count)]+MalfunctionSymbols[Random.Range(0, Count)];
		}
	}
}
