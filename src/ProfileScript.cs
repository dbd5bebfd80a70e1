/*
 * Fills the profile screen labels from the Controller and KTGameCenter singletons, skipping each
 * block when its singleton is null. When Controller reports isAmazon, the rank labels and
 * leaderboard and achievement buttons are hidden and the value labels move down 32 units to close
 * the gap. Each animation button plays one clip on goatAnim's AudioSource together with a named
 * animation, then goes back to "idleAct" after that animation's length.
 */
using UnityEngine;
using System.Collections;

public class ProfileScript : MonoBehaviour {
	
	public UILabel totalKillsLabel;
	public UILabel totalKillsWorldRankLabel;
	public UILabel totalScoreLabel;
	public UILabel totalScoreWorldRankLabel;
	public UILabel highScoreLabel;
	public UILabel highScoreWorldRankLabel;
	public UILabel goatLevelLabel;
	
	public Animation goatAnim;
	public AudioClip[] clips;

	// Use this for initialization
	void Start () {
		UpdateRanks();
	}
	
	public void UpdateRanks()
	{
		if (Controller.SharedController()) {
			// Each label is the fixed text followed by the value's string form.
			totalKillsLabel.text = "Total Kills: " + Controller.SharedController().GetTotalKills();
			totalScoreLabel.text = "Total Score: " + Controller.SharedController().GetTotalScore();
			highScoreLabel.text = "High Score: " + Controller.SharedController().GetHighScore();
            goatLevelLabel.text = "Your Dino is Level: " + Controller.SharedController().GetLevel();
		}
		
		if (KTGameCenter.SharedCenter()) {
			totalKillsWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().killingsRank;
			totalScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().totalScoreRank;
			highScoreWorldRankLabel.text = "World Rank: " + KTGameCenter.SharedCenter().highScoreRank;
		}
		
		if (Controller.SharedController() && Controller.SharedController().isAmazon)
		{
			totalKillsWorldRankLabel.gameObject.SetActive(false);
			totalScoreWorldRankLabel.gameObject.SetActive(false);
			highScoreWorldRankLabel.gameObject.SetActive(false);
			
			totalKillsLabel.transform.localPosition = new Vector3(totalKillsLabel.transform.localPosition.x, totalKillsLabel.transform.localPosition.y - 32.0f, totalKillsLabel.transform.localPosition.z);
			totalScoreLabel.transform.localPosition = new Vector3(totalScoreLabel.transform.localPosition.x, totalScoreLabel.transform.localPosition.y - 32.0f, totalScoreLabel.transform.localPosition.z);
			highScoreLabel.transform.localPosition = new Vector3(highScoreLabel.transform.localPosition.x, highScoreLabel.transform.localPosition.y - 32.0f, highScoreLabel.transform.localPosition.z);
			
			// The buttons are found by name among the active objects in the scene.
			GameObject.Find("LeaderboardButton").SetActive(false);
			GameObject.Find("AchievementsButton").SetActive(false);
		}
	}
	
	public void Anim1Pressed()
	{
		goatAnim.audio.Stop();
		// clips must hold at least four entries, one for each of the four buttons.
		goatAnim.audio.clip = clips[0];
		goatAnim.audio.Play();
		PlayAnim("attackHigh");
	}
	
	public void Anim2Pressed()
	{
		goatAnim.audio.Stop();
		goatAnim.audio.clip = clips[1];
		goatAnim.audio.Play();
		PlayAnim("roarHigh");
	}
	
	public void Anim3Pressed()
	{
		goatAnim.audio.Stop();
		goatAnim.audio.clip = clips[2];
		goatAnim.audio.Play();
		PlayAnim("attack2");
	}
	
	public void Anim4Pressed()
	{
		goatAnim.audio.Stop();
		goatAnim.audio.clip = clips[3];
		goatAnim.audio.Play();
		PlayAnim("attack3");
	}
	
	void PlayAnim(string animName)
	{
		// An earlier ReturnToIdle is stopped so it can't cut short the newer animation.
		StopCoroutine("ReturnToIdle");
		
		goatAnim.Stop();
		goatAnim.Play(animName);
		
		// Started by name so that StopCoroutine("ReturnToIdle") can stop it; the delay is the
		// played clip's length.
		StartCoroutine("ReturnToIdle", goatAnim.GetClip(animName).length);
	}
	
	IEnumerator ReturnToIdle(float delay) {
		yield return new WaitForSeconds(delay);
		
		goatAnim.Play("idleAct");
	}
}
