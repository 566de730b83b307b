/*
 * Holds a static Instance that shows or hides one banner object by toggling its active state.
 */
using UnityEngine;

public class VirtualBannerManager : MonoBehaviour
{
	public static VirtualBannerManager Instance;
	
	public GameObject VirtualBanner;
	
	void Awake()
	{
		Instance = this;
	}
	
	public void ShowBanner()
	{
		VirtualBanner.SetActive(true);
	}
	
	public void HideBanner()
	{
		VirtualBanner.SetActive(false);
	}
}
