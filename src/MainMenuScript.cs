using UnityEngine;

/// <summary>
/// Main menu labels: energy, and the player's level, high score and high-score world rank.
/// </summary>
public class MainMenuScript : MonoBehaviour {

	public UILabel energyLabel;
	public UILabel levelLabel;
	public UILabel highScoreLabel;
	public UILabel rankLabel;
	public GameObject proPopup;

	void Start () {
		UpdateEnergy();
		UpdateRank();
	}

	public void UpdateEnergy() {
		energyLabel.text = Controller.SharedController().GetEnergyCount().ToString();
	}

	public void UpdateRank() {
		levelLabel.text = "Level: " + Controller.SharedController().GetLevel();
		highScoreLabel.text = "High Score: " + Controller.SharedController().GetHighScore();
		rankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().highScoreRank;
	}

	public void ShowProPopup() {
		proPopup.SetActive(true);
	}
}
