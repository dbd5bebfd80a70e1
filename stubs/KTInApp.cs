// Stand-in for the in-app billing service. It answers unpaid: a purchase is logged and refused, nothing
// is granted, and nothing in it can be set to pay.
using UnityEngine;

public class KTInApp : MonoBehaviour
{
	static KTInApp sharedInstance;

	void Awake()
	{
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public static KTInApp SharedController()
	{
		return sharedInstance;
	}

	public void InitializeInApps(string[] productIds, string[] names, bool consumable, bool restore)
	{
		Debug.Log("in-app: " + productIds.Length + " products registered");
	}

	public void Purchase(string productId)
	{
		Debug.Log("in-app: purchase of " + productId + " refused (no payment)");
	}
}
