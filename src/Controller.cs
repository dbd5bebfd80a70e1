/*
 * Keeps one game object alive across scenes to hold store and leaderboard IDs, saved progress and
 * a time-based energy counter. Awake keeps the first instance, copies the pro or free IDs into
 * static fields, and starts authentication. Most progress goes through SaveValue and GetValue,
 * which store an integer inside a '$'-separated string under a name built from the key plus
 * StableHash of it; a few flags use PlayerPrefs directly. Energy is a count up to 8 that refills
 * from the time elapsed since a stored timestamp, so GetEnergyCount, UpdateEnergy, DecreaseEnergy
 * and the notification timing share lastTimeKey and energyKey.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;

/// <summary>
/// Other scripts reach the live instance through SharedController(). The mission methods read
/// envNumber and missionNumber from this instance, so callers set those fields before asking for
/// counts, text, stars or unlocks.
/// </summary>
public class Controller : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake; later copies destroy their game object, so SharedController keeps
	/// returning the first one.
	/// </summary>
	static Controller sharedInstance;
	/// <summary>
	/// Selects the pro IDs and the 360-second refill in Awake and the longer time in
	/// GetMissionTime; isAmazon forces it to true in Awake.
	/// </summary>
	public bool isProVersion = false;
	public bool isAmazon = false;
	public AudioSource source;
	public AudioListener listener;
	/// <summary>
	/// These static IDs are filled in Awake from the inspector fields below, so they hold their
	/// values only after the first Controller has woken.
	/// </summary>
	public static string highScoreId;
	public static string totalScoreId;//id for total score of all games
	public static string totalKillingsId;//id for total number of kills
	public static string energyRefillId;//id for the energy purchase product
	public static string iosAppId;//ios application store number (Pro or free)
	public static string androidPackageName;
	public static int swarmLeaderboardId;
	
	public string androidProPackageName;
	public string iosProAppleId;
	public string androidFreePackageName;
	public string iosFreeAppId;
	
	public string androidHighScore;
	public string androidTotalScore;
	public string androidTotalKills;
	/// <summary>
	/// Copied from the inspector strings in Awake; authenticationSucceededEvent later uses the
	/// high-score one as currentLeaderboardId.
	/// </summary>
	public static string androidHighScoreKey = string.Empty;
	public static string androidTotalScoreKey = string.Empty;
	public static string androidTotalKillsKey = string.Empty;
	
	public string freeHighScoreGCId = string.Empty;
	public string proHighScoreGCId = string.Empty;
	public string freeTotalScoreGCId = string.Empty;
	public string proTotalScoreGCId = string.Empty;
	public string freeTotalKillsGCId = string.Empty;
	public string proTotalKillsGCId = string.Empty;
	public string freeEnergyRefillId = string.Empty;
	public string proEnergyRefillId = string.Empty;
	public string androidFreeEnergyRefillId = string.Empty;
	public string androidProEnergyRefillId = string.Empty;
	
	/// <summary>
	/// Base names for stored values. SaveValue and GetValue append StableHash of the name, and the
	/// level and rider keys are used directly, so changing any of these leaves progress saved under
	/// the old name unreachable.
	/// </summary>
	string gasTankKey = "2eldaskdas";
	string horsesKey = "Hhalsdk";
	string sheepKey = "Soqwekdlask";
	string heartsKey = "Clawkdals";
	string strawKey = "Stlkslkd";
	string pumpkinsKey = "sadpop";
	string cabbageKey = "aspdsaldaslk";
	string hydrantKey = "zcxlk";
	string streelightKey = "sa231op";
	string cowsKey = "Ccklsadka";
	string mailboxesKey = "Maskdas";
	string coinsKey = "aslkdwqoeqlk";
	string riderKey = "Rider";
	string level2Key = "Lalsdkas2";
	string level3Key = "213lkasldaskd";
	string level4Key = "dxasldksaldsak";
	string level5Key = "asdaskasldklklk";
	string missionKey = "Mlksal!";
	string totalKillsKey = "lkasldklkkl";
	string totalScoreKey = "ssaldsdkalkd";
	string highScoreKey = "hksakdaslk";
	string lastTimeKey = "lTklqwkedaslklk";
	string energyKey = "Eaksdsahdjhjh";
	string rainMakerKey = "aksdjaskjdaskjwioeq";
	string snowManKey = "sadlsaldsk";
	string video2Key = "V1ekdwldaksalk";
	string video3Key = "V2kdkllkwldaksalk";
	string video4Key = "V3e;lljkjdwldaksalk";
	string video5Key = "V5las;e;lljkjdwldaksalk";
	string gamePlayCountKey = "GPKaldlwl;llk";
	string restartCountKey = "RSdkasldlPKaldlwl;llk";
	
	[HideInInspector]
	public bool isMissions = false;
	[HideInInspector]
	public bool isDayMission = false;
	[HideInInspector]
	public int missionNumber = -1;
	[HideInInspector]
	public int envNumber = -1;
	/// <summary>
	/// Seconds of elapsed time per energy point; Awake sets 360 for pro and 480 for free builds.
	/// </summary>
	[HideInInspector]
	public int refillTime = 360;
	[HideInInspector]
	public int dinoNumber = -1;
	[HideInInspector]
	public int videoNumber = -1;
	[HideInInspector]
	public static bool shouldAdd = false;
	[HideInInspector]
	public static int killingsScore = 0;
	[HideInInspector]
	public static int totalScore = 0;

	[HideInInspector]
	public static string currentLeaderboardId;
	/// <summary>
	/// Lets the "Unknown error" branch of authenticationFailedEvent run once; Awake clears it
	/// again.
	/// </summary>
	private static bool isChecked = false;
	string[] achIds;
	
	/// <summary>
	/// The IDs are chosen by version before anything else reads the static ID fields, and
	/// authentication runs as a coroutine so it starts only after Awake returns.
	/// </summary>
	void Awake ()
	{
		if (sharedInstance == null) {
						sharedInstance = this;
						DontDestroyOnLoad (gameObject);
				} else {
						Destroy (gameObject);
				}
		
		isMissions = false;
		isDayMission = false;
		missionNumber = -1;
	
		isChecked = false;
		
		// With isAmazon set, the build is treated as pro and gets the pro IDs and the 360-second
		// refill.
		if (isAmazon)
				isProVersion = true;
		if (isProVersion) {
						highScoreId = proHighScoreGCId;
						totalScoreId = proTotalScoreGCId;
						totalKillingsId = proTotalKillsGCId;
						energyRefillId = proEnergyRefillId;
						refillTime = 360;
						iosAppId = iosProAppleId;
						androidPackageName = androidProPackageName;
				} else {
						refillTime = 480;
						highScoreId = freeHighScoreGCId;
						totalScoreId = freeTotalScoreGCId;
						totalKillingsId = freeTotalKillsGCId;
						energyRefillId = freeEnergyRefillId;
						iosAppId = iosFreeAppId;
						androidPackageName = androidFreePackageName;
				}

		//android variables
		androidHighScoreKey = androidHighScore;
		androidTotalKillsKey = androidTotalKills;
		androidTotalScoreKey = androidTotalScore;
		
		print ("awake app");

		// Authenticate waits 0.2 seconds before acting, so the rest of Awake and Reset finish
		// first.
		StartCoroutine (Authenticate ());
		Reset ();
	}
	

	void Start ()
	{
	}


	void OnEnable ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			
		} else {
			print ("onenable app");
		}
	}


	void OnDisable ()
	{
		print ("ondisable app");
	}
	
	
	#region iOS Events

	/// <summary>
	/// Clears shouldAdd and points currentLeaderboardId at the high-score key that Awake copied
	/// from the inspector.
	/// </summary>
	void authenticationSucceededEvent(string param)
	{
		Debug.Log(string.Format("authenticationSucceededEvent: {0}", param));
		shouldAdd = false;
		currentLeaderboardId = androidHighScoreKey;
	}
	
	
	void authenticationFailedEvent(string error)
	{
		Debug.Log(string.Format("authenticationFailedEvent: {0}", error));
		// The string test is exact, so only that literal message takes this branch, and isChecked
		// limits it to once per Awake.
		if (error.Equals("Unknown error") && !isChecked) {
			isChecked = true;
			print ("authenticate after unknown error");
		}
	}


	void licenseCheckFailedEvent()
	{
		Debug.Log(string.Format("licenseCheckFailedEvent"));
	}

	
	/// <summary>
	/// This and the other event handlers in this region only log their arguments and change no
	/// state.
	/// </summary>
	void profileImageLoadedAtPathEvent( string path )
	{
		Debug.Log(string.Format("profileImageLoadedAtPathEvent: {0}", path));
	}
	
	void finishedSharingEvent(string errorOrNull)
	{
		Debug.Log(string.Format("finishedSharingEvent. errorOrNull param: {0}", errorOrNull));
	}
	
	void userSignedOutEvent()
	{
		Debug.Log(string.Format("userSignedOutEvent"));
	}
	
	void reloadDataForKeyFailedEvent(string error)
	{
		Debug.Log(string.Format("reloadDataForKeyFailedEvent: {0}", error));
	}
	
	
	void reloadDataForKeySucceededEvent(string param)
	{
		Debug.Log(string.Format("reloadDataForKeySucceededEvent: {0}", param));
	}
	
	
	void loadCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log(string.Format("loadCloudDataForKeyFailedEvent: {0}", error));
	}
	
	
	void loadCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log(string.Format("loadCloudDataForKeySucceededEvent:{0}", data));
	}
	
	
	void updateCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log(string.Format("updateCloudDataForKeyFailedEvent: {0}", error));
	}
	
	
	void updateCloudDataForKeySucceededEvent(int key, string data)
	{
		Debug.Log(string.Format("updateCloudDataForKeySucceededEvent: {0}", data));
	}
	
	
	void clearCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log(string.Format("clearCloudDataForKeyFailedEvent: {0}", error));
	}
	
	
	void clearCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log(string.Format("clearCloudDataForKeySucceededEvent: {0}", param));
	}
	
	void deleteCloudDataForKeyFailedEvent(string error)
	{
		Debug.Log(string.Format("deleteCloudDataForKeyFailedEvent: {0}", error));
	}
	
	
	void deleteCloudDataForKeySucceededEvent(string param)
	{
		Debug.Log(string.Format("deleteCloudDataForKeySucceededEvent: {0}", param));
	}

	
	void unlockAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log(string.Format("unlockAchievementFailedEvent. achievementId: {0}, error: {1}", achievementId, error));
	}
	
	
	void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log(string.Format("unlockAchievementSucceededEvent. achievementId: {0}, newlyUnlocked: {1}", achievementId, newlyUnlocked));
	}
	
	
	void incrementAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log(string.Format("incrementAchievementFailedEvent. achievementId: {0}, error: {1}", achievementId, error));
	}
	
	
	void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
	{
		Debug.Log(string.Format("incrementAchievementSucceededEvent. achievementId: {0}, newlyUnlocked: {1}", achievementId, newlyUnlocked));
	}
	
	
	void revealAchievementFailedEvent(string achievementId, string error)
	{
		Debug.Log(string.Format("revealAchievementFailedEvent. achievementId: {0}, error: {1}", achievementId, error));
	}
	
	
	void revealAchievementSucceededEvent(string achievementId)
	{
		Debug.Log(string.Format("revealAchievementSucceededEvent: {0}", achievementId));
	}
	
	
	void submitScoreFailedEvent(string leaderboardId, string error)
	{
		Debug.Log(string.Format("submitScoreFailedEvent. leaderboardId: {0}, error: {1}", leaderboardId, error));
	}
	
	
	/// <summary>
	/// Logs the leaderboard ID and then the full score report dictionary.
	/// </summary>
	void submitScoreSucceededEvent(string leaderboardId, Dictionary<string,object> scoreReport)
	{
		Debug.Log(string.Format("submitScoreSucceededEvent for leaderboard= " + leaderboardId));
		Prime31.Utils.logObject(scoreReport);
	}
	
	
	void loadScoresFailedEvent(string leaderboardId, string error)
	{
		Debug.Log(string.Format("loadScoresFailedEvent. leaderboardId: {0}, error: {1}", leaderboardId, error));
	}
	
	#endregion


	/// <summary>
	/// Chooses the rank display by scene name, so it does nothing in other scenes or when the named
	/// object or its script is missing; each Find repeats the lookup.
	/// </summary>
	void UpdateRanksInScene()
	{
		if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			if(GameObject.Find("MainMenu") && GameObject.Find("MainMenu").GetComponent<MainMenuScript>())
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().UpdateRank();
		} else if(Application.loadedLevelName.Equals("ProfileScene"))
		{
			if(GameObject.Find ("Profile") && GameObject.Find ("Profile").GetComponent<ProfileScript>())
				GameObject.Find ("Profile").GetComponent<ProfileScript>().UpdateRanks();
		}
	}
	
	#region Local Game Center and Play Services Events


	/// <summary>
	/// Waits one second, then registers the single energy-refill product under the ID Awake chose,
	/// so it has to start after Awake.
	/// </summary>
	IEnumerator SetupInAppIds ()
	{
		yield return new WaitForSeconds (1f);
		string[] inappIds = new string[1];
		inappIds [0]=energyRefillId;
		string[] names = new string[1];
		names [0]="Energy Refill";
		KTInApp.SharedController().InitializeInApps(inappIds,names,false,false);
	}

	/// <summary>
	/// On iPhone the body does nothing after the wait; elsewhere it only logs.
	/// </summary>
	IEnumerator Authenticate(){
		yield return new WaitForSeconds (.2f);
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
		} else {			
			print ("authenticate play services");
		}
	}

	#endregion


	public void Reset ()
	{
	}

	/// <summary>
	/// Returns null until some Controller has run Awake.
	/// </summary>
	public static Controller SharedController ()
	{
		return sharedInstance;
	}
	

	/// <summary>
	/// Uses the version-dependent energyRefillId; only iPhone builds start a purchase, others just
	/// log the ID.
	/// </summary>
	public void PurchaseEnergy()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			KTInApp.SharedController().Purchase(energyRefillId);
		} else {
			print ("purchase id= "+energyRefillId);
		}
	}

	/// <summary>
	/// Only levels 2 to 5 write a key. The stored text is never read back, because IsLevelUnlocked
	/// checks only that the key exists. Save runs even when nothing was written.
	/// </summary>
	public void UnlockLevel(int level)
	{
				if (level == 2) {
						PlayerPrefs.SetString (level2Key, "sadsadas");
				} else if (level == 3) {
						PlayerPrefs.SetString (level3Key, "opopo");
				} else if (level == 4) {
						PlayerPrefs.SetString (level4Key, "0-0klk");
				} else if (level == 5) {
						PlayerPrefs.SetString (level5Key, ",cxzlklkk");
				}
				PlayerPrefs.Save();
	}

	/// <summary>
	/// Presence of the level's key alone counts as unlocked, whatever text it holds.
	/// </summary>
	public bool IsLevelUnlocked(int level)
	{
			string key = string.Empty;
			if (level == 2) {
					key = level2Key;
			} else if (level == 3) {
					key = level3Key;
			} else if (level == 4) {
					key = level4Key;
			} else if (level == 5) {
					key = level5Key;
			}
			return PlayerPrefs.HasKey (key);
	}

	/// <summary>
	/// A plain PlayerPrefs integer, separate from the hashed store behind GetHighScore; a missing
	/// entry reads as 0.
	/// </summary>
	public int GetScore ()
	{
		return PlayerPrefs.GetInt ("HighestScore");
	}

	/// <summary>
	/// Saves only a strictly higher score and reports whether it did; with nothing stored, any
	/// positive score wins.
	/// </summary>
	public bool SetScore (int score)
	{
		if (score > GetScore ()) {
						PlayerPrefs.SetInt ("HighestScore", score);
						PlayerPrefs.Save ();
						return true;
				}
		return false;
	}

	/// <summary>
	/// Frees unused assets before the load; the scene name is built from the number, e.g. level 3
	/// loads GamePlayScene3.
	/// </summary>
	public void StartGamePlay (int level)
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel ("GamePlayScene" + level);
	}
	

	/// <summary>
	/// Index 1 marks unlimited dynamite ("DM") and 2 unlimited time ("TM"); any other index writes
	/// nothing. Reloading the main menu makes its UI read the new flags.
	/// </summary>
	void CompletePurchase (int index)
	{
		if (index == 1) {
			PlayerPrefs.SetString ("DM", "true");
		} else if (index == 2) {
			PlayerPrefs.SetString ("TM", "true");
		}
		PlayerPrefs.Save ();
		//refresh scene
		if (Application.loadedLevelName == "MainMenuScene") {
			Application.LoadLevel (Application.loadedLevelName);
		}
	}
	
	/// <summary>
	/// Only whether the "TM" key exists matters, not its stored text.
	/// </summary>
	public bool IsUnlimitedTimePurchased ()
	{
		
		if (PlayerPrefs.HasKey ("TM")) {
			return true;
		}
		return false;
	}
	
	public bool IsUnlimitedDynamitePurchased ()
	{
		
		if (PlayerPrefs.HasKey ("DM")) {
			return true;
		}
		return false;
	}
	

	/// <summary>
	/// Adds one to a plain PlayerPrefs integer, starting from 0 when the key is missing, and saves
	/// at once.
	/// </summary>
	void IncrementAchievementCount (string key, int maxValue, string achId)
	{
		int val = PlayerPrefs.GetInt (key);
		val++;
		PlayerPrefs.SetInt (key, val);
		PlayerPrefs.Save();
	}
	
	

	/// <summary>
	/// Only a stored 1 means true; a missing entry reads as 0 and so gives false.
	/// </summary>
	public bool GetRiderValue ()
	{
		int val = PlayerPrefs.GetInt (riderKey);
		if (val == 1) {
			return true;
		}
		return false;
	}

	public void SetRiderValue (bool val)
	{
		if (val) {
						PlayerPrefs.SetInt (riderKey, 1);
				} else {
						PlayerPrefs.SetInt (riderKey, 0);
				}
		PlayerPrefs.Save ();
	}
	
	
	#region Mission Methods
	
	/// <summary>
	/// Mission 1 is always open. Otherwise the key is missionKey followed by envNumber and the
	/// mission as decimal text, because an int's GetHashCode is its own value, and the stored
	/// number must equal their sum. Example: env 2, mission 4 gives key missionKey+"24" and
	/// expected value 6.
	/// </summary>
	public bool IsMissionUnlocked (int missionNumber)
	{
		bool isMission = false;
		if (missionNumber == 1)
			return true;
			
		string key = missionKey + envNumber.GetHashCode () + missionNumber.GetHashCode ();
		int val = missionNumber.GetHashCode () + envNumber.GetHashCode ();
		if (GetValue (key) == val) {
			isMission = true;
		}
		return isMission;
	}

	/// <summary>
	/// Writes exactly what IsMissionUnlocked expects for the current envNumber, so envNumber must
	/// be set before this call.
	/// </summary>
	public void UnlockMission (int missionNumber)
	{
		string key = missionKey + envNumber.GetHashCode () + missionNumber.GetHashCode ();
		int val = missionNumber.GetHashCode () + envNumber.GetHashCode ();
		SaveValue (key, val);
	}

	public int GetStars (int mission)
	{
		// The key concatenates env, mission and the hash of "stars", which StableHash keeps the
		// same in every run.
		string key = string.Empty + envNumber.GetHashCode () + mission.GetHashCode () + StableHash ("stars");
		int val = GetValue (key);
		// Subtracts env and mission back out, leaving the star count SetStars added. Example: env
		// 2, mission 3, 3 stars stores 8, and 8 - 2 - 3 = 3. With nothing stored GetValue gives 0,
		// so num is negative and the result is 0.
		int num = val - envNumber.GetHashCode () - mission.GetHashCode ();
		int threeStars = 3;
		// GetHashCode on an int returns the same number, so these comparisons are against 3, 2 and
		// 1; any other num gives 0 stars.
		threeStars = threeStars.GetHashCode ();
		int twoStars = 2;
		twoStars = twoStars.GetHashCode ();
		int oneStars = 1;
		oneStars = oneStars.GetHashCode ();
		int starCount = 0;
		if (num == threeStars) {
				starCount = 3;
		} else if (num == twoStars) {
				starCount = 2;
		} else if (num == oneStars) {
				starCount =  1;
		} else {
				starCount = 0;
		}
		return starCount;
	}

	/// <summary>
	/// Works on the mission in the missionNumber field, not a parameter, and keeps the best result:
	/// a lower star count is ignored, while an equal or higher one is written.
	/// </summary>
	public void SetStars (int stars)
	{
		int curVal = GetStars (missionNumber);
		if (stars < curVal) {
			return;
		}
		string key = string.Empty + envNumber.GetHashCode () + missionNumber.GetHashCode () + StableHash ("stars");
		// Stored as env + mission + stars so GetStars can subtract the first two and recover the
		// count.
		int val = envNumber.GetHashCode () + missionNumber.GetHashCode () + stars.GetHashCode ();
		SaveValue (key, val);
	}
	
	
	/// <summary>
	/// Target count for the current env and mission; the numbers match the goals in
	/// GetMissionInfo's text, so changing one table means changing the other.
	/// </summary>
	public int GetMissionCount ()
	{
		int count = 0;
		
		if (envNumber == 1) {
			switch (missionNumber) {
			case 1:
				count = 10;
				break;
			case 2:
				count = 30;
				break;
			case 3:
				count = 30;
				break;
			case 4:
				count = 8;
				break;
			case 5:
				count = 5;
				break;
			case 6:
				count = 6;
				break;
			case 7:
				count = 20;
				break;
			case 8:
				count = 10;
				break;
			case 9:
				count = 1000;
				break;
			case 10:
				count = 10;
				break;
			case 11:
				count = 12;
				break;
			case 12:
				count = 1500;
				break;
			}
		} else if (envNumber == 2) {
			switch (missionNumber) {
			case 1:
				count = 6;
				break;
			case 2:
				count = 1;
				break;
			case 3:
				count = 20;
				break;
			case 4:
				count = 5;
				break;
			case 5:
				count = 10;
				break;
			case 6:
				count = 6;
				break;
			case 7:
				count = 10;
				break;
			case 8:
				count = 1000;
				break;
			case 9:
				count = 30;
				break;
			case 10:
				count = 20;
				break;
			case 11:
				count = 5;
				break;
			case 12:
				count = 10;
				break;
			}
		} else if (envNumber == 3) {
			switch (missionNumber) {
			case 1:
				count = 10;
				break;
			case 2:
				count = 30;
				break;
			case 3:
				count = 30;
				break;
			case 4:
				count = 10;
				break;
			case 5:
				count = 20;
				break;
			case 6:
				count = 6;
				break;
			case 7:
				count = 12;
				break;
			case 8:
				count = 40;
				break;
			case 9:
				count = 1500;
				break;
			case 10:
				count = 30;
				break;
			case 11:
				count = 30;
				break;
			case 12:
				count = 2000;
				break;
						}
				} else if (envNumber == 4) {
						switch (missionNumber) {
						case 1:
								count = 1;
								break;
						case 2:
								count = 20;
								break;
						case 3:
								count = 2;
								break;
						case 4:
								count = 4;
								break;
						case 5:
								count = 4;
								break;
						case 6:
								count = 6;
								break;
						case 7:
								count = 1000;
								break;
						case 8:
								count = 40;
								break;
						case 9:
								count = 1500;
								break;
						case 10:
								count = 60;
								break;
						case 11:
								count = 10;
								break;
						case 12:
								count = 2000;
								break;
						}			
				}
		return count;
	}

	/// <summary>
	/// Each entry is a title and a goal separated by a newline; unknown env or mission numbers give
	/// an empty string.
	/// </summary>
	public string GetMissionInfo ()
	{
		string missionInfo = string.Empty;
		if (envNumber == 1) {
			switch (missionNumber) {
			case 1:
				missionInfo = "Smash n Dash\nSmash 10 Signboards";
				break;
			case 2:
				missionInfo = "Waterpark\nSmash 30 Hydrants";
				break;
			case 3:
				missionInfo = "Fire Rain\nSmash 30 Streetlights";
				break;
			case 4:
				missionInfo = "Boom Boom\nSmash 8 Gas Tanks";
				break;
			case 5:
				missionInfo = "Small Snack\nEat 5 People";
				break;
			case 6:
				missionInfo = "I Love Steak\nSmash 6 Grills";
				break;
			case 7:
				missionInfo = "Cling Clang\nSmash 20 Signboards";
				break;
			case 8:
				missionInfo = "Car Smash\nSmash 10 Cars";
				break;
			case 9:
				missionInfo = "Run it up!\nScore 1000 Points";
				break;
			case 10:
				missionInfo = "Chase em Down\nEat 10 People";
				break;
			case 11:
				missionInfo = "Mega Blast\nSmash 12 Gas Tanks";
				break;
			case 12:
				missionInfo = "Final Mission\nScore 1500 Points";
				break;
			}
		} else if (envNumber == 2) {
			switch (missionNumber) {
			case 1:
				missionInfo = "Takeoff\nSmash 6 Planes";
				break;
			case 2:
				missionInfo = "Easy Rider\nFind The Train";
				break;
			case 3:
				missionInfo = "Big Box\nSmash 20 Containers";
				break;
			case 4:
				missionInfo = "Catch Those Guys\nEat 5 People";
				break;
			case 5:
				missionInfo = "Airport Central\nSmash 10 Planes";
				break;
			case 6:
				missionInfo = "Chase the Horses\nSmash 6 Horses";
				break;
			case 7:
				missionInfo = "Round Thing\nSmash 10 Barrels";
				break;
			case 8:
				missionInfo = "Rank It\nScore 1000 Points";
				break;
			case 9:
				missionInfo = "Woodman\nSmash 30 Trees";
				break;
			case 10:
				missionInfo = "De Fence\nSmash 20 Fences";
				break;
			case 11:
				missionInfo = "Whirly Bird\nSmash 5 Helicopters";
				break;
			case 12:
				missionInfo = "You can't outrun me!\nEat 10 People";
				break;
			}
		} else if (envNumber == 3) {
			switch (missionNumber) {
			case 1:
				missionInfo = "Yummy\nEat 10 People";
				break;
			case 2:
				missionInfo = "Lights Out\nSmash 30 Streetlights";
				break;
			case 3:
				missionInfo = "Street Repairs\nSmash 30 Hydrants";
				break;
			case 4:
				missionInfo = "Call the Tow Truck\nSmash 10 Cars";
				break;
			case 5:
				missionInfo = "Hungry Again\nEat 20 People";
				break;
			case 6:
				missionInfo = "Find the Gas\nSmash 6 Gas Tanks";
				break;
			case 7:
				missionInfo = "Where's the Bus?\nSmash 12 Bus Stops";
				break;
			case 8:
				missionInfo = "Woodchucker\nSmash 40 Trees";
				break;
			case 9:
				missionInfo = "Score 1500\nScore 1500 Points";
				break;
			case 10:
				missionInfo = "30 People\nEat 30 People";
				break;
			case 11:
				missionInfo = "30 Fences\nSmash 30 Fences";
				break;
			case 12:
				missionInfo = "Score 2000\nScore 2000 Points";
				break;
			}
		} else if (envNumber == 4) {
						switch (missionNumber) {
						case 1:
								missionInfo = "Find The Friend\nFind 1 Doberman Dog";
								break;
						case 2:
								missionInfo = "Fall Hard\nSmash 20 Trees";
								break;
						case 3:
								missionInfo = "Find 2 Friends\nFind 2 Doberman";
								break;
						case 4:
								missionInfo = "Chopper Chopper\nSmash 4 Helicopters";
								break;
						case 5:
								missionInfo = "Quad Grill\n4 Grills";
								break;
						case 6:
								missionInfo = "Chopper Six Pack\n6 Helicopters";
								break;
						case 7:
								missionInfo = "Heavy Hitter\n Score 1000 Points";
								break;
						case 8:
								missionInfo = "Slammin Wood\nSmash 40 Trees";
								break;
						case 9:
								missionInfo = "Run up the Score\nScore 1500 Points";
								break;
						case 10:
								missionInfo = "Wood Chipper\nSmash 60 Trees";
								break;
						case 11:
								missionInfo = "Let's Race\nEat 10 Horses";
								break;
						case 12:
								missionInfo = "Final Big Score\nScore 2000 Points";
								break;
						}
		}
		return missionInfo;
	}

	/// <summary>
	/// Pro builds get 210 instead of 150.
	/// </summary>
	public int GetMissionTime()
	{
		int time = 150;
		if(isProVersion)
			time = 210;
		return time;
	}
	
	#endregion
	
	#region Endless Methods
	/// <summary>
	/// Removes the "iPhone OS " prefix and parses only the first character, e.g. "iPhone OS 9.3"
	/// gives 9. If that character is not a digit, TryParse sets retVal to 0, so -1 is not what
	/// comes back.
	/// </summary>
	public float iOSVersion
	{
		get
		{
			float retVal = -1;
			string version = SystemInfo.operatingSystem.Replace("iPhone OS ", String.Empty);
            float.TryParse(version.Substring(0,1),out retVal);
			return retVal;
		}
	}
	
	/// <summary>
	/// Read from the hashed store; a missing value is 0.
	/// </summary>
	public int GetHighScore ()
	{
		return GetValue (highScoreKey);
	}

	public bool SetHighScore (int score)
	{
		// Zero or negative scores are never saved; the result is true only when a new best was
		// written.
		if (score > 0 && score > GetHighScore ()) {
			SaveValue (highScoreKey, score);
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// One level per 1000 points of total score, starting at 1: totals 0 to 999 are level 1 and
	/// 2500 is level 3. The clamp keeps a negative total at level 1.
	/// </summary>
	public int GetLevel ()
	{
		int val = 0;
		int score = GetTotalScore();
		if (score == 0) {
			return 1;
		}
		val = (score / 1000) + 1;
		if (val <= 1) {
			val = 1;
		}
		return val;
	}
	
	public int GetTotalScore ()
	{
		return GetValue (totalScoreKey);
	}
	
	public void SetTotalScore (int score)
	{
		// Adds the argument to the stored total before saving, so callers pass only the points
		// from this game.
		score += GetTotalScore ();
		SaveValue (totalScoreKey, score);
		// Each milestone is checked against a window: a total of 50,400 submits the 50,000
		// achievement, and so does any later call whose total still lies between 50,000 and
		// 51,000.
		if (score >= 100000 && score <= 101000) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.100000points",true);
		} else if (score >= 50000 && score <= 51000) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.50000points",true);
		}

		// The level tests are equalities, so the level 10 achievement submits on every call whose
		// new total is 9,000 to 9,999, and likewise for 20, 50 and 100.
		int level = GetLevel ();
		if (level == 10) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.level10",true);
		} else if (level == 20) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.level20",true);
		} else if (level == 50) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.level50",true);
		} else if (level == 100) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.level100",true);
		}
	}
	
	void IncrementAndroidAchievmentCount (string key, int kills)
	{
	}
	

	/// <summary>
	/// Stores a nonzero marker for videos 2 to 5; isVideoWatched tests only that the stored value
	/// is not 0.
	/// </summary>
	public void SetVideoWatched(int num)
	{
		string key = string.Empty;
		if (num == 2) {
			key = video2Key;
		} else if (num == 3) {
			key = video3Key;
		} else if (num == 4) {
			key = video4Key;
		} else if (num == 5) {
			key = video5Key;
		} 
		SaveValue (key, 12312);
	}

	public bool isVideoWatched(int num)
	{
		string key = string.Empty;
		if (num == 2) {
			key = video2Key;
		} else if (num == 3) {
			key = video3Key;
		} else if (num == 4) {
			key = video4Key;
		} else if (num == 5) {
			key = video5Key;
		}
		int val = GetValue (key);
		if (val == 0) {
			return false;
		}
		return true;
	}

	public int GetTotalKills ()
	{
		return GetValue (totalKillsKey);
	}

	public void SetTotalKills (int kills)
	{
		// Adds to the stored total like SetTotalScore. The 2000 test comes first, so once both are
		// reached only the higher achievement submits, and it does so on every later call.
		kills += GetTotalKills ();
		
		if (kills >= 2000) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.2000kills",true);
		} else if (kills >= 1000) {
			KTGameCenter.SharedCenter().SubmitAchievement(100,"grp.com.dinosaur.simulator.unlimited.1000kills",true);
		}
		SaveValue (totalKillsKey, kills);
		IncrementAndroidAchievmentCount ("YOUR_ACHIEVEMENT_ID_1", kills);
		IncrementAndroidAchievmentCount ("YOUR_ACHIEVEMENT_ID_2", kills);
		IncrementAndroidAchievmentCount ("YOUR_ACHIEVEMENT_ID_1", kills);
	}

	public int GetTotalRainmaker ()
	{
		return GetValue (rainMakerKey);
	}
	
	/// <summary>
	/// Saves the argument plus one rather than adding to the stored value, so the caller passes the
	/// current count, e.g. from GetTotalRainmaker.
	/// </summary>
	public void SetTotalRainmaker (int rains)
	{
		rains ++;
		print ("rains= "+rains);
		SaveValue (rainMakerKey, rains);
	}

	public int GetTotalSnowman ()
	{
		return GetValue (snowManKey);
	}
	
	public void SetTotalSnowman (int snowMan)
	{
		// Same rule as the rainmaker count: the caller passes the current count and one is added.
		snowMan ++;
		SaveValue (snowManKey, snowMan);
	}
	
	/// <summary>
	/// Writes "hash$value$value" under the name key+hash; since an int's GetHashCode is itself, the
	/// third part repeats the value. GetValue reads only the middle part. Every call flushes
	/// PlayerPrefs to disk.
	/// </summary>
	void SaveValue (string key, int value)
	{
		string name = key + StableHash (key);
		string val = StableHash (key) + "$" + value + "$" + value.GetHashCode ();
		PlayerPrefs.SetString (name, val);
		PlayerPrefs.Save ();
	}
	
	/// <summary>
	/// Missing or malformed entries give 0: without a '$' there is only one part, and a middle part
	/// that fails to parse leaves 0 through TryParse. So 0 also means "not set" to callers such as
	/// GetEnergyCount and isVideoWatched.
	/// </summary>
	int GetValue (string key)
	{
		string name = key + StableHash (key);
		string val = PlayerPrefs.GetString (name);
		string[] vals = val.Split (new char[]{'$'});
		int num = 0;
		if (vals.Length <= 1) {
			num = 0;
		} else {
			int.TryParse (vals [1], out num);
		}
		return num;
	}
	
	// A hash of the string's characters that is the same in every run, where string.GetHashCode
	// may change from one process to the next.
	int StableHash (string text)
	{
		int hash = 0;
		foreach (char c in text) {
			// Multiplying by 31 and adding the character code builds the hash left to right, e.g.
			// "ab" gives 97*31+98 = 3105; overflow wraps in C#'s default unchecked arithmetic.
			hash = hash * 31 + c;
		}
		return hash;
	}
	
	public int GetEnergyCount ()
	{
		
		int energy = 0;
		//get current time
		System.TimeSpan t = System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0));
		// Seconds since the Unix epoch in UTC, cast to int; every energy method uses this formula
		// so that stored and current times compare.
		int timestamp = (int)t.TotalSeconds;
		//check if the last time was set or not
		int val = GetValue (lastTimeKey);
		// A stored time of 0 means the first run: energy starts full at 8 and the refill clock
		// starts now.
		if (val == 0) {
			//set energy to full
			energy = 8;
			SaveValue (energyKey, 8);
			SaveValue (lastTimeKey, timestamp);	
		} else {
			//find the time diff
			int diff = timestamp - val;
			//get the energy from the file
			energy = GetValue(energyKey);
			// Refills only after more than one full interval has passed. Whole intervals are
			// added, capped at 8, and the clock resets to now. Example: refillTime 480, 1000
			// seconds and energy 3 give 3 + 2 = 5, and the extra 40 seconds start over.
			if (diff > refillTime) {
				//get the number of refill energy
				int refillEnergy = diff / refillTime;
				energy += refillEnergy;
				if (energy > 8) {
					energy = 8;
				}
				SaveValue (energyKey, energy);
				SaveValue (lastTimeKey, timestamp);
			}
		}	
		return energy;	
	}
	
	/// <summary>
	/// Writes full energy and restarts the clock, then refreshes the energy display in the main
	/// menu or in any scene whose name contains "GamePlay".
	/// </summary>
	void SetFullEnergy ()
	{
		//get current time
		System.TimeSpan t = System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0));
		int timestamp = (int)t.TotalSeconds;
		SaveValue (energyKey, 8);
		SaveValue (lastTimeKey, timestamp);
		if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			GameObject.Find ("MainMenu").GetComponent<MainMenuScript> ().UpdateEnergy ();
		} else if (Application.loadedLevelName.Contains ("GamePlay")) {
			GameController.SharedController ().UpdateEnergy ();
		}
	}
	
	public void SetCustomEnergy (int energy)
	{
		// Caps the amount at the maximum of 8 before saving it with a fresh timestamp.
		if(energy > 8)
		{
			energy = 8;
		}
		//get current time
		System.TimeSpan t = System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0));
		int timestamp = (int)t.TotalSeconds;
		SaveValue (energyKey, energy);
		SaveValue (lastTimeKey, timestamp);
		if (Application.loadedLevelName.Equals ("MainMenuScene")) {
			GameObject.Find ("MainMenu").GetComponent<MainMenuScript> ().UpdateEnergy ();
		} else if (Application.loadedLevelName.Contains ("GamePlay")) {
			GameController.SharedController ().UpdateEnergy ();
		}
	}
	
	
	/// <summary>
	/// The timestamp is saved first, so GetEnergyCount finds no time passed and only returns the
	/// stored energy; the refill is then counted once.
	/// </summary>
	public void UpdateEnergy ()
	{
		//get current time
		System.TimeSpan t = System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0));
		int timestamp = (int)t.TotalSeconds;
		//check if the last time was set or not
		int val = GetValue (lastTimeKey);
		//find the time diff
		int diff = timestamp - val;
		if (diff > refillTime) {
			SaveValue (lastTimeKey, timestamp);
			//get the number of refill energy
			int refillEnergy = diff / refillTime;
			int energy = GetEnergyCount () + refillEnergy;
			if (energy > 8) {
				energy = 8;
			}
			SaveValue (energyKey, energy);
			SaveValue (lastTimeKey, timestamp);
		}
	}
	
	/// <summary>
	/// decreases the energy by one and returns a bool if there should be a refill
	/// </summary>
	/// <returns><c>true</c>, if energy was decreased, <c>false</c> otherwise.</returns>
	public bool DecreaseEnergy ()
	{
		// GetEnergyCount first applies any refill that is due, so the decrement works on the
		// current count.
		int val = GetEnergyCount ();
		// When energy was full, the refill clock starts at this moment, so the first point returns
		// one full refillTime later.
		if (val == 8) {
			//get current time
			System.TimeSpan t = System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1, 0, 0, 0));
			int timestamp = (int)t.TotalSeconds;
			SaveValue (lastTimeKey, timestamp);
		} 
		val--;
		bool refill = true;
		// Energy already at 0 stays 0 and the method returns false; otherwise it returns true.
		if (val < 0) {
			val = 0;
			refill = false;
		}
		SaveValue (energyKey, val);
		//Schedule local notify
		ScheduleLocalNotification ();
		return refill;
	}

	public int GetTimeDiff()
	{
		System.TimeSpan t = System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1, 0, 0, 0));
		int timestamp = (int)t.TotalSeconds;
		// Seconds since the timestamp under lastTimeKey; with no timestamp stored, this is the
		// whole epoch time.
		return timestamp - GetValue(lastTimeKey);
	}
	
	/// <summary>
	/// Time until energy is back to 8: the point in progress needs refillTime minus the seconds
	/// since the clock was set, and each further missing point needs one full refillTime. Example:
	/// refillTime 480, energy 5, 100 seconds passed gives 2*480 + 380 = 1340.
	/// </summary>
	void ScheduleLocalNotification ()
	{
		//First get number of energy needed
		int energy = GetEnergyCount ();
		int needed = 8 - energy;
		float time = 0;
				
		if (needed == 1) {
			time = refillTime - GetTimeDiff();
		} else {
			time = (needed - 1) * refillTime;
			time += refillTime - GetTimeDiff();
		}
		print("add notification for energyRefill= "+needed+" after time in seconds= "+time);
		AddNotification(time,"Get in the game! Your energy is full. Play now to improve your world ranking");
	}

	void AddNotification (float time, string message)
	{
	}
	
	#endregion
	
		
	/// <summary>
	/// Loads the prefab "Window" plus num from Resources, e.g. num 2 loads Window2, initialises it
	/// with the type, and centres it under the object tagged CenterAnchor at 1.3 times scale; the
	/// prefab must exist and carry a Window component.
	/// </summary>
	public void CreateWindow (Window.WindowType type,int num)
	{
		GameObject window = Instantiate (Resources.Load ("Window"+num)) as GameObject;
		Window win = window.GetComponent<Window> ();
		win.Init (type);
		window.transform.parent = GameObject.FindWithTag ("CenterAnchor").transform;
		window.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
		window.transform.localPosition = Vector3.zero;
	}
	
	public void CheckForChartboostVideo()
	{
		StartCoroutine(CheckVideo());
	}
	
	/// <summary>
	/// The stored counter cycles 0, 1, 2, and the video window opens only at 0, so once every three
	/// calls, starting with the first. After that an ad is shown when the saved play count is even
	/// and at least 2.
	/// </summary>
	IEnumerator CheckVideo() {
		yield return new WaitForSeconds (.5f);
		int val = PlayerPrefs.GetInt ("CBVideo");
		print ("check video val= " + val);
		if (val == 0) {
			CreateWindow (Window.WindowType.kVideoAd, 2);
		}
		val ++;
		if (val == 3) {
			val = 0;
		}
		PlayerPrefs.SetInt ("CBVideo", val);
		PlayerPrefs.Save ();
		int count = GetGamePlayCount();
		if (count % 2 == 0 && count > 1) {
			AdManager.SharedController().ShowChartboost(false);
		}
	}
	
	public int GetGamePlayCount ()
	{
		return GetValue (gamePlayCountKey);
	}
	
	/// <summary>
	/// Reads the count, adds one and saves it through the hashed store; a missing count starts from
	/// 0.
	/// </summary>
	public void UpdateGamePlayCount()
	{
		SaveValue (gamePlayCountKey, GetGamePlayCount () + 1);
	}
	
	public int GetRestartCount ()
	{
		return GetValue (restartCountKey);
	}
	
	/// <summary>
	/// Same read, add one and save pattern as the play count, under its own key.
	/// </summary>
	public void UpdateRestartCount()
	{
		SaveValue (restartCountKey, GetRestartCount () + 1);
	}
}
