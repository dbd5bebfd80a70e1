using UnityEngine;

/// <summary>
/// Shown at a mission's start. A tap hides it and the loading label, which starts the clock and the
/// controls.
/// </summary>
public class MissionStartWindow : MonoBehaviour {

	public UILabel titleLabel;
	public UILabel messageLabel;

	void OnClick() {
		gameObject.SetActive(false);
		GameController.SharedController().loadingLabel.gameObject.SetActive(false);
	}
}
