using UnityEngine;

/// <summary>
/// Popup made from the "Window" or "Window2" prefab. The prefab is tagged "Window", which blocks every
/// TapHandler tap while it exists; a tap on the window closes it.
/// </summary>
public class Window : MonoBehaviour {

	public enum WindowType {
		kVideoAd,
		kReview,
		kEnergy,
		kLowLevel,
		kLowDinoLevel,
		kLessEnergy
	}

	public UILabel messageLabel;

	public void Init(WindowType type) {
		string message = string.Empty;
		switch (type) {
		case WindowType.kVideoAd:
			message = "Watch a video to unlock a new map!";
			break;
		case WindowType.kReview:
			message = "Enjoying the game?\nPlease rate it!";
			break;
		case WindowType.kEnergy:
			message = "Each play uses one energy.\nOne energy refills every " + (Controller.SharedController().refillTime / 60) + " minutes.";
			break;
		case WindowType.kLowLevel:
			message = "Level up to unlock this map!";
			break;
		case WindowType.kLowDinoLevel:
			message = "Level up to unlock this dinosaur!";
			break;
		case WindowType.kLessEnergy:
			message = "Not enough energy!\nWait for a refill.";
			break;
		}
		messageLabel.text = message;
	}

	void OnClick() {
		Destroy(gameObject);
	}
}
