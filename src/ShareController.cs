/*
 * Holds one shared instance for opening the native share view. The first instance to run Awake
 * becomes the shared one. ShowView calls the native showShareView function only on the iPhone
 * player, passing this object's name and the message; on other platforms it does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ShareController : MonoBehaviour {
	
	/// <summary>
	/// "__Internal" binds the function to native code linked into the iOS build.
	/// </summary>
	[DllImport ("__Internal")]
    private static extern void showShareView(string gameobjectName, string message);
	
	private static ShareController sharedInstance;
	
	void Awake () 
	{
		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	public static ShareController SharedController ()
	{
		return sharedInstance;
	}
	
	public void ShowView(string message)
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			showShareView(gameObject.name, message);	
		}
	}
}
