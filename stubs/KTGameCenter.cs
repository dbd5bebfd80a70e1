// Stand-in for the game-center service (sign-in, leaderboards, achievements). No server ranks anyone:
// the ranks stay 0. It keeps what was submitted so a caller can read it back.
using System.Collections.Generic;
using UnityEngine;

public class KTGameCenter : MonoBehaviour
{
	static KTGameCenter sharedInstance;

	public int killingsRank;
	public int totalScoreRank;
	public int highScoreRank;

	/// <summary>Achievement ids, in the order submitted.</summary>
	public readonly List<string> achievements = new List<string>();
	/// <summary>"board=value" for each score submitted.</summary>
	public readonly List<string> scores = new List<string>();

	void Awake()
	{
		if (sharedInstance == null) {
			sharedInstance = this;
			DontDestroyOnLoad(gameObject);
		}
	}

	public static KTGameCenter SharedCenter()
	{
		return sharedInstance;
	}

	public void SubmitAchievement(int percent, string achievementId, bool showBanner)
	{
		achievements.Add(achievementId);
		Debug.Log("game center: achievement " + achievementId + " " + percent + "%");
	}

	public void SubmitScore(int score, string leaderboardId)
	{
		scores.Add(leaderboardId + "=" + score);
		Debug.Log("game center: score " + score + " to " + leaderboardId);
	}

	public void SubmitKillsScore(int score, string leaderboardId)
	{
		SubmitScore(score, leaderboardId);
	}

	public void ShowLeaderboard(string leaderboardId)
	{
		Debug.Log("game center: show leaderboard " + leaderboardId);
	}

	public void ShowAchievements()
	{
		Debug.Log("game center: show achievements");
	}
}
