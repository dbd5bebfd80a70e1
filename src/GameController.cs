/*
 * Runs one round of play: Start sets the clock, bomb count, objective text and labels; Update
 * reads keys, advances the clock and fades the lighting while switchLight is set; the round ends
 * in the game-over box or mission-end window. Other scripts reach this object through the static
 * SharedController and report score, kills, hydrants, planes, time changes, explosions and bombs.
 * Each report updates counters and labels, and totals go to the persistent Controller. Joystick
 * and button callbacks pass input to the goat's shared controller, gated on its state, the pause
 * panel and the loading label. Delayed coroutines hide short messages again.
 */
using UnityEngine;
using System.Collections;
using System;
using Object = UnityEngine.Object;

public class GameController : MonoBehaviour {

	[HideInInspector]
	public bool isUsingControls;

	public Light mainLight;

	public GameObject energyGroup;

	public UILabel scoreLabel;
	public UILabel timeLabel;
	public UILabel msgLabel;
	public UILabel bonusLabel;
	public UILabel cheerLabel;
	public UILabel loadingLabel;
	public UILabel countingLabel;
	public UILabel killsLabel;
	public UILabel bombsLabel;

	public GameObject explosionEffect;
	public GameObject goatBomb;
	public GameObject trainGroup;

	public GameObject coinsSprite;

	public GameObject pausePanel;

	public Gastaroid gastroid;

	public MissionStartWindow missionStartWindow;
	public MissionEnd missionEndWindow;
	public GameObject gameOverBox;

	public RocketScript rocket;

	public AudioClip successClip;
	public AudioClip timesUpClip;
	public AudioClip seconds30Clip;

	public Material nightSkybox;
	[HideInInspector]
	public Material daySkybox;

	public GameObject loadingGroup;

	public GameObject joystick;

	public GameObject[] buttons;

	public GameObject envrionment;

	/// <summary>
	/// Set in Awake by the first instance to wake. UnityEngine.Object overloads ==, so an instance
	/// destroyed with a previous scene compares equal to null, and a reloaded scene's controller
	/// takes its place.
	/// </summary>
	private static GameController sharedInstance;
	/// <summary>
	/// Seconds left in the round. UpdateTime counts it down, and IncreaseTime and DecreaseTime
	/// change it.
	/// </summary>
	private float time;
	private int score;
	/// <summary>
	/// Bombs left this round. InitalizeBomb decrements it, and PlaceBomb refuses at zero.
	/// </summary>
	private int maxBombCount;
	/// <summary>
	/// Seconds in the rocket countdown. StartRocketCount decrements it once per second.
	/// </summary>
	private int rocketCount;
	private int totalKillings;
	private int totalHydrants;
	private int totalPlanes;
	/// <summary>
	/// Cleared when a bomb is placed, and set again only by TogglePlaceBomb, so one bomb is pending
	/// at a time.
	/// </summary>
	private Boolean canPlaceBomb;
	private Boolean isRocketLaunched;
	[HideInInspector]
	public bool areMissionCompleted;
	[HideInInspector]
	public bool createNewTrain;
	private bool switchLight;

	/// <summary>
	/// With the next flag, makes the times-up and 30-second cues play at most once per round.
	/// </summary>
	private bool isLastMinSoundPlayed;
	private bool is30SecSoundPlayed;

	/// <summary>
	/// Shared by EndMissions and CalculateAndSubmitScore so the Controller video check runs at most
	/// once per round.
	/// </summary>
	private bool hasCheckedForCBVideo;

	/// <summary>
	/// Counts the show/hide steps of the blinking completion message.
	/// </summary>
	private int msgBlinkCount;

	void Awake() {

		if (sharedInstance == null) {
			sharedInstance = this;
		}
	}

	// Use this for initialization
	void Start () {

		// Kept so HideFireRainEffect can put back the scene's own skybox after SwitchLights.
		daySkybox = RenderSettings.skybox;

		missionEndWindow.gameObject.SetActive(false);
		missionStartWindow.gameObject.SetActive(false);
		pausePanel.SetActive(false);

		isRocketLaunched = false;
		createNewTrain = false;
		isUsingControls = false;
		canPlaceBomb = true;
		// These defaults hold when no Controller exists: 150 seconds, 3 bombs and a 10-second
		// rocket countdown.
		time = 150;
		maxBombCount = 3;
		rocketCount = 10;
		if (Controller.SharedController()) {
			//dynamite count per level
			maxBombCount = Controller.SharedController().dinoNumber * 3;
			Controller.SharedController().UpdateGamePlayCount();
		}
		isLastMinSoundPlayed = false;
		switchLight = false;
		areMissionCompleted = false;
		hasCheckedForCBVideo = false;
		is30SecSoundPlayed = false;
		if (Controller.SharedController()) {

			UpdateEnergy();
			Controller.SharedController().source.enabled = false;
			Controller.SharedController().listener.enabled = false;

			// Later assignments win. Unlimited time or the pro version gives 210 seconds, missions
			// take GetMissionTime, and outside missions the listed scenes set their own time. A
			// scene not listed keeps 150 or 210.
			if (Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion) {
				time = 210;
			}
			if (Controller.SharedController().isMissions) {
				time = Controller.SharedController().GetMissionTime();
			}
			if (!Controller.SharedController().isMissions) {
				string labelStr = string.Empty;
				// The kill targets named here (10, 25, 20, 10) match the checks in
				// IncreaseKillings.
				if (Application.loadedLevelName.Equals("GamePlayScene1")) {
					labelStr += "Find 10 Dalmatians\nFind Carrots to Extend Time";
					time = 60;
				}
				else if (Application.loadedLevelName.Equals("GamePlayScene2")) {
					labelStr += "Find 25 Cat Bats\nFind Carrots to Extend Time";
					time = 120;
				}
				else if (Application.loadedLevelName.Equals("GamePlayScene3")) {
					labelStr += "Find 20 Rodents\nFind Carrots to Extend Time";
					time = 120;
				}
				else if (Application.loadedLevelName.Equals("GamePlayScene4")) {
					labelStr += "Find 10 Tigers\nFind Carrots to Extend Time";
					time = 240;
				}
				// The loading label holds the objective briefing. Update does not run UpdateTime
				// while it is active, so the clock waits until it is hidden.
				loadingLabel.text = labelStr;
			}
			else {
				// The text is empty in missions, so the check below leaves this label's active
				// state alone.
				loadingLabel.text = string.Empty;
				missionStartWindow.titleLabel.text = "Mission: " + Controller.SharedController().missionNumber;
				missionStartWindow.messageLabel.text = Controller.SharedController().GetMissionInfo();
				missionStartWindow.gameObject.SetActive(true);
			}
		}

		if (explosionEffect) {
			
			explosionEffect.SetActive(false);
			
		}

		// Whole minutes and seconds, zero-padded. For example, 150 gives 2 and 30, shown as
		// "02:30".
		int min = (int)time / 60;
		int sec = (int)time % 60;
		
		string minString = min.ToString("00");
		string secString = sec.ToString("00");
		
		timeLabel.text = minString + ":" + secString;
		score = 0;
		msgLabel.gameObject.SetActive(false);
		bonusLabel.gameObject.SetActive(false);
		cheerLabel.gameObject.SetActive(false);

		// On iOS and Android the briefing stays for 7 seconds before the clock starts. On other
		// platforms it is hidden at once.
		if ( loadingLabel.gameObject.activeSelf && !loadingLabel.text.Equals(string.Empty) ) {

			if ( UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer
			    || UnityEngine.Application.platform == RuntimePlatform.Android ) {
				StartCoroutine(RemoveLoadingLabel());
			}
			else {
				loadingLabel.gameObject.SetActive(false);
			}

		}

		countingLabel.text = string.Empty;

		totalKillings = 0;
		bombsLabel.text = maxBombCount.ToString();
		killsLabel.text = totalKillings.ToString();
		envrionment.SetActive(true);
		StartCoroutine(EnableThings());

	}

	private IEnumerator EnableThings()
	{
		// One second after Start, the loading group is hidden, the joystick and buttons are shown,
		// the camera script is enabled and goat physics is switched from kinematic to simulated.
		yield return new WaitForSeconds(1);
		loadingGroup.SetActive(false);
		joystick.SetActive(true);
		for ( int i = 0; i < buttons.Length; i++ ) {
			buttons[i].SetActive(true);
		}
		Camera.main.GetComponent<CameraScript>().enabled = true;
		GoatController.SharedController().rigidbody.isKinematic = false;
	}
	
	/// <summary>
	/// Shows the first n energy bars and hides the rest, using children named Energy1 up to the
	/// child count. For example, with 8 children and n = 5, bars 1–5 show green and 6–8 are hidden.
	/// With n = 3, three red bars show.
	/// </summary>
	public void UpdateEnergy()
	{
		int n = 8;
		if (Controller.SharedController()) {
			n = Controller.SharedController().GetEnergyCount();
		}

		bool lowEnergy = false;
		if ( n <= 3) {
			lowEnergy = true;
		}
		for (int i = 0; i < energyGroup.transform.childCount; i++) {
			
			GameObject energyObj = energyGroup.transform.FindChild ("Energy" + (i+1)).gameObject;
			if (i+1 <= n) {

				if ( lowEnergy ) {
					energyObj.GetComponent<UISprite>().spriteName = "RedBar";
				}
				else {
					energyObj.GetComponent<UISprite>().spriteName = "GreenBar";
				}

				energyObj.SetActive(true);
				
			}
			else {
				energyObj.SetActive(false);
			}
			
		}
	}

	// Update is called once per frame
	void Update () {
	
		// The arrow keys act only while the goat is not exploding, dead or dying, and has not
		// died.
		if( Input.GetKeyDown(KeyCode.UpArrow) 
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying
			&& !GoatController.SharedController().hasDied) {
			GoatController.SharedController().Jump();
		}

		if( Input.GetKeyDown(KeyCode.RightArrow) 
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
			&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
		   	&& GoatController.SharedController().State != GoatController.GoatState.kGoatStateDying
		    && !GoatController.SharedController().hasDied) {
			GoatController.SharedController().Attack();
		}

		if( Input.GetKeyDown(KeyCode.B) ) {
		
			PlaceBomb();
		
		}

		// The clock runs only after the briefing label is gone.
		if ( !loadingLabel.gameObject.activeSelf ) {
			UpdateTime();
		}

		// Ambient light eases toward dark grey, and the main light loses 0.25 intensity per second
		// down to a floor of 0.25. From 1.0 it reaches the floor after 3 seconds.
		if (switchLight) {
			RenderSettings.ambientLight = Color.Lerp ( RenderSettings.ambientLight, new Color(25.0f / 255.0f, 25.0f / 255.0f, 25.0f / 255.0f),
			                                          Time.deltaTime * 0.5f);
			mainLight.intensity -= Time.deltaTime * 0.25f;
			if (mainLight.intensity < 0.25f) {
				mainLight.intensity = 0.25f;
			}
		}
	
		// Time scale is reset to 1 before loading the menu, so a stopped time scale does not carry
		// over into it.
		if( Input.GetKeyDown(KeyCode.Escape) ) {
			
			Resources.UnloadUnusedAssets();
			Time.timeScale = 1;
			Application.LoadLevel("MainMenuScene");			
		}

	}

	public static GameController SharedController()
	{
		return sharedInstance;
	}

	public void UpdateScore( int val, string name )
	{
		// Ignored once the clock has run out or for values of zero or less.
		if (time > 0 && val > 0) {
			if (name.Contains("coin")) {
				bonusLabel.text = name;
			}
			else {
				bonusLabel.text = name + " + " + val;
			}
			score += val;
			// Each tier is checked against the running total after this addition only. For
			// example, going from 950 to 1150 in one call skips the 1000–1100 window.
			if (score >= 4000 && score <= 4100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.score4000", true);
			}
			else if (score >= 2000 && score <= 2100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.score2000", true);
			}
			else if (score >= 1000 && score <= 1100) {
				KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.score1000", true);
			}
			scoreLabel.text = score.ToString();
			// An empty name still adds to the score without showing the bonus label. HideBonus
			// hides the label after a second either way.
			if (!name.Equals(string.Empty)) {
				bonusLabel.gameObject.SetActive(true);
			}
			StartCoroutine(HideBonus());
		}


	}

	public void IncreaseTime()
	{
		// No upper limit. Turning the label off and back on makes its components receive a fresh
		// OnEnable even when it was already showing.
		time += 30;
		msgLabel.text = "Time Extended";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessage());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}

	public void DecreaseTime()
	{
		// Clamped at zero. For example, 6 seconds becomes 0, and the next UpdateTime takes the
		// clock below zero and ends the round.
		time -= 10;
		if (time < 0) {
			time = 0;
		}
		msgLabel.text = "Time Reduced";
		msgLabel.gameObject.SetActive(false);
		msgLabel.gameObject.SetActive(true);
		StartCoroutine(HideTimeMessage());
		SoundManager.SharedController().PlayTimeIncrementSound();
	}

	public void IncreaseKillings()
	{
		totalKillings++;
		killsLabel.text = totalKillings.ToString();

		// The equality test completes the level only once, on the exact kill that reaches the
		// target. Scenes not listed here never complete by kills.
		if (Application.loadedLevelName.Equals("GamePlayScene1")) {
			
			if (totalKillings == 10) {
				
				ShowMissionComplete();
				
			}
			
		}
		else if (Application.loadedLevelName.Equals("GamePlayScene2")) {
			
			if (totalKillings == 25) {
				
				ShowMissionComplete();
				
			}
			
		}
		else if (Application.loadedLevelName.Equals("GamePlayScene3")) {
			
			if (totalKillings == 20) {
				
				ShowMissionComplete();
				
			}
			
		}
		else if (Application.loadedLevelName.Equals("GamePlayScene4")) {
			
			if (totalKillings == 10) {
				
				ShowMissionComplete();
				
			}
			
		}
	}

	private void ShowMissionComplete()
	{
		// A temporary AudioSource on the goat is destroyed once its clip ends, so repeated cues do
		// not pile up components.
		AudioSource audioSrc = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
		audioSrc.playOnAwake = false;
		audioSrc.volume = 1.0f;
		audioSrc.rolloffMode = AudioRolloffMode.Linear;
		audioSrc.clip = successClip;
		audioSrc.Play();
		Destroy(audioSrc, audioSrc.clip.length);

		msgBlinkCount = 0;
		msgLabel.text = "Great Work";
		msgLabel.transform.localPosition = Vector3.zero;
		msgLabel.gameObject.SetActive(true);
		// ShowMsg and AlterBlinking alternate hidden and shown every 0.2 seconds. After ten steps
		// (about 2 seconds) msgBlinkCount reaches 10 and the label stays hidden.
		StartCoroutine(ShowMsg(false));
	}

	/// <summary>
	/// Applies show after 0.2 seconds and then schedules the opposite state through AlterBlinking.
	/// </summary>
	private IEnumerator ShowMsg(bool show)
	{
		yield return new WaitForSeconds(0.2f);
		msgLabel.gameObject.SetActive(show);
		msgBlinkCount++;
		if (msgBlinkCount < 10) {
			AlterBlinking(show);
		}
		else {
			msgLabel.gameObject.SetActive(false);
		}
	}

	private void AlterBlinking(bool show)
	{
		StartCoroutine(ShowMsg(!show));
	}

	public void IncreaseHydrants()
	{
		totalHydrants++;
		// Rain starts only on exactly the 20th hydrant. It lasts 20 seconds, and its message hides
		// after 2 seconds. The running count is saved to Controller on every call.
		if (totalHydrants == 20) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.makeitrain", true);
			GoatController.SharedController().rainEffect.SetActive(true);
			msgLabel.gameObject.SetActive(true);
			msgLabel.text = "Rain Shower";
			StartCoroutine(HideMessageLabel());
			StartCoroutine(HideRain());
		}
		if (Controller.SharedController()) {
			Controller.SharedController().SetTotalRainmaker(totalHydrants);
		}
	}

	private IEnumerator HideMessageLabel()
	{
		yield return new WaitForSeconds(2);
		msgLabel.gameObject.SetActive(false);
	}

	private IEnumerator HideRain()
	{
		yield return new WaitForSeconds(20);
		GoatController.SharedController().rainEffect.SetActive(false);
	}

	public void IncreasePlanes()
	{
		totalPlanes++;
		if (Controller.SharedController()) {
			Controller.SharedController().SetTotalSnowman(totalPlanes);
		}
	}

	/// <summary>
	/// isRocketLaunched makes this one-shot per round. The label shows 10, drops by one each second
	/// starting after 1 second, and at 0 the invoke is cancelled and the rocket activated.
	/// </summary>
	private void LaunchRocket()
	{
		if (!isRocketLaunched) {
			isRocketLaunched = true;
			countingLabel.gameObject.SetActive(true);
			countingLabel.text = rocketCount.ToString();
			InvokeRepeating("StartRocketCount", 1, 1);
		}
	}

	private void StartRocketCount()
	{
		rocketCount--;
		countingLabel.text = rocketCount.ToString();
		if (rocketCount == 0) {
			CancelInvoke("StartRocketCount");
			countingLabel.gameObject.SetActive(false);
			ActivateRocket();
		}

	}

	public void ActivateRocket()
	{
		if (rocket) {
			rocket.Activate();
		}
	}

	private IEnumerator HideTimeMessage()
	{
		yield return new WaitForSeconds(1);
		msgLabel.gameObject.SetActive(false);
	}

	/// <summary>
	/// The mobile briefing stays up for 7 seconds unless something hid it earlier.
	/// </summary>
	private IEnumerator RemoveLoadingLabel()
	{
		yield return new WaitForSeconds(7f);
		if (loadingLabel.gameObject.activeSelf) {
			loadingLabel.gameObject.SetActive(false);
		}
	}

	private IEnumerator HideBonus()
	{
		yield return new WaitForSeconds(1);
		bonusLabel.gameObject.SetActive(false);
	}

	private void On_JoystickTouchStart( MovingJoystick move )
	{
		isUsingControls = true;
	}

	private void UpdateTime()
	{
		// A completed mission freezes the clock where it stopped.
		if (areMissionCompleted) {
			return;
		}
		time -= Time.deltaTime;
		if (time >= 0) {
			
			int min = (int)time / 60;
			int sec = (int)time % 60;
			
			string minString = min.ToString("00");
			string secString = sec.ToString("00");
			
			timeLabel.text = minString + ":" + secString;
			if (!is30SecSoundPlayed) {
				// Fires on the first frame whose whole-second value is 30, that is, time between
				// 30 and 31.
				if ((int)time == 30) {
					is30SecSoundPlayed = true;
					AudioSource audioSrc = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
					audioSrc.volume = 1.0f;
					audioSrc.playOnAwake = false;
					audioSrc.clip = seconds30Clip;
					audioSrc.rolloffMode = AudioRolloffMode.Linear;
					audioSrc.Play();				
					Destroy(audioSrc, audioSrc.clip.length);
				}
			}
		}
		else {

			// The round can only end when a Controller exists. This branch runs every frame once
			// time is negative. The window and game-over checks below make the ending run once.
			if (Controller.SharedController()) {

				if (!isLastMinSoundPlayed) {
					// The times-up cue is skipped in the pro version.
					if (!Controller.SharedController().isProVersion) {
						isLastMinSoundPlayed = true;
						AudioSource audioSrc = GoatController.SharedController().gameObject.AddComponent<AudioSource>();
						audioSrc.volume = 1.0f;
						audioSrc.playOnAwake = false;
						audioSrc.clip = timesUpClip;
						audioSrc.rolloffMode = AudioRolloffMode.Linear;
						audioSrc.Play();				
						Destroy(audioSrc, audioSrc.clip.length);
					}
				}

				if (Controller.SharedController().isMissions) {
				
					// A mission that times out ends with 0 stars. EndMissions uses the same window
					// with 3 stars.
					if (!missionEndWindow.gameObject.activeSelf) {
					
						ShowMissionEndWindow(0);
						GoatController.SharedController().BecomeIdle();
						GoatController.SharedController().CreateRagdoll();

						if (Controller.SharedController()) {
							CalculateAndSubmitScore();
						}
					}

				}
				else {

					if (!gameOverBox.activeSelf) {
						gameOverBox.SetActive(true);
						GoatController.SharedController().BecomeIdle();
						GoatController.SharedController().CreateRagdoll();

						if (Controller.SharedController()) {
							CalculateAndSubmitScore();
						}
					}

				}

			}
					
		}
	}

	/// <summary>
	/// Objects are the score minus 15 per kill. For example, a score of 500 with 10 kills shows
	/// Objects: 350.
	/// </summary>
	private void ShowMissionEndWindow( int stars )
	{
		missionEndWindow.gameObject.SetActive(true);
		Controller.SharedController ().SetStars (stars);
		missionEndWindow.killedLabel.text = "People: " + totalKillings.ToString();
		missionEndWindow.objectsLabel.text = "Objects: " + (score - (totalKillings * 15)).ToString();
		missionEndWindow.scoreLabel.text = "Total Score: " + score.ToString();

		missionEndWindow.gameObject.SetActive(true);
	}

	/// <summary>
	/// Saves the high score, total score and kills to Controller. Outside missions it cheers for a
	/// new high score and otherwise plays the game-over sound. Callers must have a Controller.
	/// </summary>
	public void CalculateAndSubmitScore()
	{
		bool hasSet = Controller.SharedController().SetHighScore(score);
		Controller.SharedController().SetTotalScore(score);
		Controller.SharedController().SetTotalKills(totalKillings);
		if (!Controller.SharedController().isMissions) {
			if (hasSet) {
				SoundManager.SharedController().PlayCheerSound();
			}
			else {
				SoundManager.SharedController().PlayGameOverSound();
			}
		}
		if (score > 0) {

			// iOS submits scores at once. Android stores kills and score in static Controller
			// fields and sets shouldAdd. The high-score leaderboard id is set only when isAmazon
			// is false.
			if (UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer) {

				KTGameCenter.SharedCenter().SubmitScore(score, Controller.highScoreId);
				KTGameCenter.SharedCenter().SubmitKillsScore(totalKillings, Controller.totalKillingsId);
				KTGameCenter.SharedCenter().SubmitKillsScore(score, Controller.totalScoreId);
			} else if (UnityEngine.Application.platform == RuntimePlatform.Android) {
				Controller.shouldAdd = true;
				Controller.killingsScore = totalKillings;
				Controller.totalScore = score;
				print("killings= " + totalKillings);
				print("totalScore= " + score);
				if (!Controller.SharedController().isAmazon) {
					Controller.currentLeaderboardId = Controller.androidHighScoreKey;
				}
			}

		}
		// Only a run that ended on time triggers the video check here. EndMissions makes its own
		// check first, and the shared flag stops a second one.
		if (AdManager.SharedController() && time <= 0) {

			if (!hasCheckedForCBVideo) {
				hasCheckedForCBVideo = true;
				Controller.SharedController().CheckForChartboostVideo();
			}
			
		}
	}

	/// <summary>
	/// Finishing a mission unlocks the next one, freezes the clock, gives 3 stars, turns the goat
	/// into a ragdoll and submits the score. Mission 12 also submits an achievement chosen by
	/// environment number.
	/// </summary>
	public void EndMissions(bool playSound)
	{
		// Any AudioSource on this object is unmuted and replayed.
		if (gameObject.GetComponent<AudioSource>()) {

			gameObject.GetComponent<AudioSource>().mute = false;
			gameObject.GetComponent<AudioSource>().Play();

		}

		int mNum = Controller.SharedController().missionNumber;
		int envNum = Controller.SharedController().envNumber;

		Controller.SharedController().UnlockMission(mNum + 1);
		areMissionCompleted = true;

		if (mNum == 12 && envNum == 1) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.smashcity", true);
		}
		else if (mNum == 12 && envNum == 2) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.passtrainsandplanes", true);
		}
		else if (mNum == 12 && envNum == 3) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.passhighwayrevolt", true);
		}
		else if (mNum == 12 && envNum == 4) {
			KTGameCenter.SharedCenter().SubmitAchievement(100, "grp.com.dinosaur.simulator.unlimited.passfinalrampage", true);
		}

		ShowMissionEndWindow(3);
		GoatController.SharedController().BecomeIdle();
		GoatController.SharedController().CreateRagdoll();

		if (AdManager.SharedController()) {
			if (!hasCheckedForCBVideo) {
				hasCheckedForCBVideo = true;
				Controller.SharedController().CheckForChartboostVideo();
			}
		}
		CalculateAndSubmitScore();
	}

	private void On_JoystickMoveStart( MovingJoystick move )
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}

	void On_JoystickMove( MovingJoystick move )
	{
		ApplyWalkOrRunAnimation(move);
		isUsingControls = true;
	}
	
	void On_JoystickMoveEnd( MovingJoystick move )
	{
		// The goat goes idle unless it is exploding, dead or mid-jump, so those animations are not
		// cut off when the stick is released.
		if ( GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateJumpingUp
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateJumpingDown ) {
			GoatController.SharedController().BecomeIdle();
		}
		isUsingControls = false;
	}
	
	void On_JoystickTap( MovingJoystick move )
	{
		
	}
	
	void On_JoystickDoubleTap( MovingJoystick move )
	{
		
	}
	
	void On_JoystickTouchUp( MovingJoystick move )
	{
		isUsingControls = false;
	}

	void On_ButtonDown( String buttonName )
	{
		// Button presses are ignored while the goat is dying or elevating, during the camera's
		// starting rotation and while paused.
		if ( GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying
		    || GoatController.SharedController().isElevating ) {
			return;
		}
		if (Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		if (SharedController().pausePanel.activeSelf) {
			return;
		}
		// While the briefing shows, input is ignored unless the goat is exploding or dead.
		if ( loadingLabel.gameObject.activeSelf
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath ) {
			return;
		}

		if ( buttonName.Equals("JumpButton")
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath ) {
			GoatController.SharedController().Jump();
		}
		else if ( buttonName.Equals("JumpButton2")
		         && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		         && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown
		         && GoatController.SharedController().State != GoatController.GoatState.kGoatStateDeath ) {
			GoatController.SharedController().Jump2();
		}
		else if ( buttonName.Equals("BombButton") ) {

			PlaceBomb();
			
		}
		else if ( buttonName.Equals("FireButton") ) {
			
			GoatController.SharedController().BreathFire();
			
		}
		else if ( buttonName.Equals("AttackButton") ) {
			
			GoatController.SharedController().Attack();
			
		}
	}

	private void ApplyWalkOrRunAnimation( MovingJoystick stick )
	{
		if (SharedController().pausePanel.activeSelf) {
			return;
		}
		if ( GoatController.SharedController().State == GoatController.GoatState.kGoatStateDying
		    || GoatController.SharedController().isElevating
			|| GoatController.SharedController().hasDied ) {
			return;
		}
		if (Camera.main.GetComponent<CameraScript>().startingRotation) {
			return;
		}
		// While the briefing shows, movement is allowed only when the goat is exploding.
		if ( loadingLabel.gameObject.activeSelf
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExploding 
		    && GoatController.SharedController().State != GoatController.GoatState.kGoatStateExplodingDown ) {
			return;
		}
		// Pushing the stick at least halfway forward runs, and anything less walks. Both use
		// joystickValue.
		if ( stick.joystickAxis.y >= 0.5f ) {
			
			GoatController.SharedController().Run(stick.joystickValue);
			
		}
		else {
			
			GoatController.SharedController().Walk(stick.joystickValue);
			
		}
	}

	public void PlayExplosion( GameObject obj )
	{
		// The earlier explosion's pending hide is stopped before the effect is reused. Its explosive
		// is still removed, since RemoveExplosive is started from an IEnumerator, not by name.
		StopCoroutine("RemoveExplosion");
		StopCoroutine("RemoveExplosive");
		
		GoatController.SharedController().Explode();
		
		// Disabling, moving and then enabling the effect restarts it at the new position.
		explosionEffect.SetActive(false);
		explosionEffect.transform.position = obj.transform.position;
		explosionEffect.SetActive(true);
		
		// Started by name so the StopCoroutine("RemoveExplosion") call above can cancel it.
		StartCoroutine ("RemoveExplosion", 3f);
		StartCoroutine(RemoveExplosive(obj, 1));
	}

	private IEnumerator RemoveExplosion( float delay )
	{
		yield return new WaitForSeconds (delay);
		explosionEffect.SetActive(false);
	}

	private IEnumerator RemoveExplosive( GameObject obj, float delay )
	{
		yield return new WaitForSeconds (delay);
		Object.Destroy(obj);
	}

	private void PlaceBomb()
	{
		if (canPlaceBomb && maxBombCount > 0) {
			InitalizeBomb();
		}
		else {
			// Out of bombs: a one-second message is shown. While a bomb is still pending, presses
			// do nothing.
			if (canPlaceBomb) {
				int count = 3;
				if (Controller.SharedController()) {
					count = Controller.SharedController().dinoNumber * 3;
				}
				countingLabel.text = "Sorry, you only get\n" + count + " per round";
				StartCoroutine(RemoveMsg());
			}
		}
	}

	public void InitalizeBomb()
	{
		
		// canPlaceBomb stays false until TogglePlaceBomb, which blocks further bombs until then.
		maxBombCount--;
		bombsLabel.text = maxBombCount.ToString();
		canPlaceBomb = false;
		
		GameObject bomb = GameObject.Instantiate(goatBomb, 
		                                         GoatController.SharedController().transform.position,
		                                         goatBomb.transform.rotation) as GameObject;
		// Parenting to the goat puts the 2-unit offset along the goat's own forward axis, scaled
		// by the goat's scale.
		bomb.transform.parent = GoatController.SharedController().transform;
		bomb.transform.localPosition = new Vector3 (bomb.transform.localPosition.x,
		                                            bomb.transform.localPosition.y,
		                                            bomb.transform.localPosition.z + 2);
		// transform.root never has a parent, so this detaches the bomb to the scene root and keeps
		// its world position.
		bomb.transform.parent = transform.root.parent;
		bomb.transform.localEulerAngles
			= new Vector3(0, GoatController.SharedController().transform.eulerAngles.y, 0);
		
		// The bomb faces the goat's yaw only and is scaled to 0.3 of the goat.
		bomb.transform.localScale = GoatController.SharedController().transform.localScale * 0.3f;
		
		bomb.GetComponent<GoatBombScript>().Set();
		// The bomb's StartCount runs every second, beginning one second after placement.
		bomb.GetComponent<GoatBombScript>().InvokeRepeating("StartCount", 1, 1);
	}

	private IEnumerator RemoveMsg()
	{
		yield return new WaitForSeconds(1);
		countingLabel.text = string.Empty;
	}

	/// <summary>
	/// Sets the flag rather than flipping it, which allows the next PlaceBomb.
	/// </summary>
	public void TogglePlaceBomb()
	{

		canPlaceBomb = true;
	}

	/// <summary>
	/// Night skybox for 20 seconds. HideFireRainEffect then restores the skybox captured in Start
	/// and hides the goat's fire rain effect.
	/// </summary>
	public void SwitchLights()
	{
		RenderSettings.skybox = SharedController().nightSkybox;
		StartCoroutine(HideFireRainEffect());
	}

	private IEnumerator HideFireRainEffect()
	{
		yield return new WaitForSeconds(20);
		RenderSettings.skybox = SharedController().daySkybox;
		GoatController.SharedController().fireRainEffect.SetActive(false);
	}
}
