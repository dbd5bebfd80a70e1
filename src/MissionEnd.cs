using UnityEngine;

/// <summary>
/// Mission result window; its Home and Restart buttons are TapHandler buttons.
/// </summary>
public class MissionEnd : MonoBehaviour {

	public UILabel killedLabel;
	public UILabel objectsLabel;
	public UILabel scoreLabel;
}
