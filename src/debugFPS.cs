/*
 * Each frame computes FPS from the frames elapsed over the real time since the previous frame,
 * which gives the latest single-frame rate; for example, 1 frame in 0.02 seconds gives 50. The
 * label is refreshed only every UpdateTime seconds.
 */
using UnityEngine;

public class debugFPS : MonoBehaviour {
	public UILabel FPSLabel;
	public float FPS;
	
	public float UpdateTime = 0.5f;
	private float LastUpdateTime = 0f;
	private int LastFrameCount = 0;
	private float LastTimeCount = 0f;
	
	void Update()
	{
		LastUpdateTime += Time.deltaTime;
		
		FPS = (Time.frameCount - LastFrameCount) / (Time.realtimeSinceStartup - LastTimeCount);
		
		LastFrameCount = Time.frameCount;
		LastTimeCount = Time.realtimeSinceStartup;
		
		if (LastUpdateTime >= UpdateTime) {
			LastUpdateTime = 0f;
			
			FPSLabel.text = "FPS: " + Mathf.RoundToInt(FPS);
		}
	}
}
