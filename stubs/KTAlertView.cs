// Stand-in for the native alert view: it logs the alert it was asked to show.
using UnityEngine;

namespace KTAlertViewCS
{
	public class KTAlertView
	{
		public static KTAlertView sharedInstance = new KTAlertView();

		public void ShowAlertViewCS(string title, string message, string cancel, string[] buttons, int tag)
		{
			Debug.Log("alert: " + title + " - " + message + " [" + cancel + ", " + string.Join(", ", buttons) + "]");
		}
	}
}
