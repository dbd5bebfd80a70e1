// Stand-in for the ad service (interstitials, the more-apps page, rewarded videos). It shows nothing
// and grants nothing: it logs what was asked. A single instance is kept across scenes.
using UnityEngine;

public class AdManager : MonoBehaviour
{
	static AdManager sharedInstance;

	void Awake()
	{
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
	}

	public static AdManager SharedController()
	{
		return sharedInstance;
	}

	public void ShowChartboost(bool isPause)
	{
		Debug.Log("ads: interstitial asked");
	}

	public void ShowChartboostMoreApps()
	{
		Debug.Log("ads: more apps asked");
	}

	public void ShowChartboostVideo()
	{
		Debug.Log("ads: video asked");
	}
}
