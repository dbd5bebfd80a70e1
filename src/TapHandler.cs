/*
 * Turns taps on named UI buttons into scene navigation, energy spending, pause state and pop-up
 * windows. OnClick switches on the tapped object's name and ignores taps while any LoadingGroup-
 * or Window-tagged object exists. It hands off to helpers that check level, video or pro-version
 * unlocks and spend energy before loading a scene. Game scenes load asynchronously behind a
 * LoadingGroup prefab, and pop-ups come from a Window prefab, one at a time. Choices such as
 * envNumber, dinoNumber, missionNumber and isMissions are stored on Controller, so a choice made
 * on one screen decides what a later screen loads.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using KTAlertViewCS;

public class TapHandler : MonoBehaviour
{

    private void Start()
    {
        // Every button gets a UIButtonScale unless it already has one or is EnergyButton2 or one
        // of Scene1Button to Scene4Button.
        if (!gameObject.GetComponent<UIButtonScale>() && !transform.name.Equals("EnergyButton2") && !transform.name.Equals("Scene1Button") && !transform.name.Equals("Scene2Button") && !transform.name.Equals("Scene3Button") && !transform.name.Equals("Scene4Button"))
        {
            gameObject.AddComponent<UIButtonScale>();
        }
        // Child sprites that use the atlas named Mobile Cartoon Rock are switched to the Mobile
        // Cartoon Soil atlas loaded from Resources. Sprites on other atlases are left alone.
        UISprite[] sprites = transform.GetComponentsInChildren<UISprite>();
		string path = "Mobile Cartoon Soil";
		UIAtlas atlas = Resources.Load(path, typeof(UIAtlas)) as UIAtlas;
		
        for (int i = 0; i < sprites.Length; i++)
        {
            UISprite sprite = sprites[i];
			
            if (sprite.atlas.name.Equals("Mobile Cartoon Rock"))
            {
                sprite.atlas = atlas;
            }
        }
    }

    private void OnEnable()
    {
        StartCoroutine(RegisterForAlertView());
    }

    private void OnDisable()
    {
    }

    private IEnumerator RegisterForAlertView()
    {
        yield return new WaitForSeconds(0.5f);
    }

    private void OpenRateURLiOS()
    {
        // iOS 7 and later get the app-page form of the store address, and older versions get the
        // review-page form. Both append Controller.iosAppId.
        if (Controller.SharedController().iOSVersion >= 7)
            Application.OpenURL("itms-apps://itunes.apple.com/app/id" + Controller.iosAppId);
        else
            Application.OpenURL("itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=" + Controller.iosAppId);
    }
	
	void OnClick()
	{
		// Any object tagged LoadingGroup or Window swallows every tap, so no button acts behind a
		// pop-up or during a load.
		if(GameObject.FindWithTag("LoadingGroup") || GameObject.FindWithTag("Window"))
			return;

		// Buttons are told apart only by their GameObject name, so renaming a button in the scene
		// silently disconnects it.
		switch(transform.name)
		{
			case("MapsButton"):
				// isMissions decides whether a Scene button on the map screen leads to play or to
				// the mission list.
				Controller.SharedController().isMissions = false;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MapSelectScene");
				break;
			
			case("MissionsButton"):
                Controller.SharedController().isMissions = true;
				Resources.UnloadUnusedAssets();
				Application.LoadLevel("MapSelectScene");
				break;
				
			case("BackButton"):
				Resources.UnloadUnusedAssets();
				// Any unlisted scene leaves levelName empty.
				string levelName = string.Empty;
                switch(Application.loadedLevelName)
				{
					case("ProfileScene"):
						levelName = "MainMenuScene";
						break;
					case("SelectModeScene"):
						levelName = "SelectCharacterScene";
						break;
					case("MapSelectScene"):
						levelName = "SelectCharacterScene";
						break;
					case("MissionSelectScene"):
						levelName = "MapSelectScene";
						break;
					case("SelectCharacterScene"):
						levelName = "MainMenuScene";
						break;
				}
				Application.LoadLevelAsync(levelName);
				break;
			
			case("BackButton2"):
				Resources.UnloadUnusedAssets();
                Application.LoadLevel("MapSelectScene");
				break;
			
			case("RestartButton"):
				// Nothing happens while a load is already shown. Otherwise energy is spent first; when
				// that fails only the low energy window appears.
				if(GameController.SharedController().loadingLabel.gameObject.activeSelf)
					return;
				if(Controller.SharedController().DecreaseEnergy() == false)
				{
					LaunchLowEnergyWindow();
				}
				else
				{
					if(Controller.SharedController().IsUnlimitedTimePurchased() || Controller.SharedController().isProVersion)
					{
						GameController.SharedController().CalculateAndSubmitScore();
					}

                    // timeScale carries across scene loads, so it is reset to 1 in case the
                    // restart came from the pause panel.
                    Time.timeScale = 1;

                    if(AdManager.SharedController())
					{
					}

					CreateLoadingGroup();	

					if(GameController.SharedController())
						GameController.SharedController().CalculateAndSubmitScore();
					
					if(Controller.SharedController())
                    {
                        Controller.SharedController().UpdateRestartCount();
                        int count = Controller.SharedController().GetRestartCount();
                        // Restart counts of 2, 4, 6 and so on request an ad from AdManager on
                        // Android, while zero and odd counts do nothing.
                        if (count > 0 && count % 2 == 0)
                        {
                            if (Application.platform == RuntimePlatform.Android)
                            {
                                AdManager.SharedController().ShowChartboost(false);
                            }
                        }
                    }
					// Reloads the current scene by name, which starts the level over.
					Application.LoadLevelAsync(Application.loadedLevelName);
				}
				break;
				
			case("LeaderboardButton"):
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					KTGameCenter.SharedCenter().ShowLeaderboard(null);
				}
                else if (Application.platform == RuntimePlatform.Android && !Controller.SharedController().isAmazon)
                {
                }
				break;
			
			case("AchievementsButton"):
				if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					KTGameCenter.SharedCenter().ShowAchievements();
				}
				else if(Application.platform == RuntimePlatform.Android && !Controller.SharedController().isAmazon)
				{
				}
				break;
			
			case("RiderToggle"):
				UIToggle toggle = gameObject.GetComponent<UIToggle>();
				
				print("value= " + toggle.value);
				
				// Passes the toggle's new checked state to Controller.
				Controller.SharedController().SetRiderValue(toggle.value);
				break;
			
			case("TreesButton"):
				// Sets mission 1 and starts environment 3 directly, without going through
				// CheckForGamePlay.
				Controller.SharedController().missionNumber = 1;
				Controller.SharedController().StartGamePlay(3);
				break;
			
			case("MoreGamesButton"):
				AdManager.SharedController().ShowChartboostMoreApps();
				break;

            case ("EnergyButton1"):
				LaunchEnergyWindow();
				break;
			
			case("EnergyButton2"):
				LaunchEnergyWindow();
				break;
			
			case("PauseButton"):
				if(GameController.SharedController().loadingLabel.gameObject.activeSelf 
					|| GameController.SharedController().gameOverBox.activeSelf)
					return;
				
				// Pause and resume each act only from the opposite timeScale, so repeated taps
				// don't toggle twice. Pausing is refused during loading or once the game over box
				// shows.
				if(Time.timeScale == 1.0f)
				{
					Time.timeScale = 0;
					GameController.SharedController().pausePanel.SetActive(true);
				}
				break;
			
			case("ResumeButton"):
				if(Time.timeScale == 0)
				{
					Time.timeScale = 1.0f;
					GameController.SharedController().pausePanel.SetActive(false);
				}
				break;
			
			case("GoProButton"):
				GameObject.Find("MainMenu").GetComponent<MainMenuScript>().ShowProPopup();
				break;
			
			case("ProfileButton"):
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("ProfileScene");
			    break;
			
			case("Anim1Button"):
				GameObject.Find("Profile").GetComponent<ProfileScript>().Anim1Pressed();
				break;
			
			case("Anim2Button"):
                GameObject.Find("Profile").GetComponent<ProfileScript>().Anim2Pressed();
				break;
			
			case("Anim3Button"):
                GameObject.Find("Profile").GetComponent<ProfileScript>().Anim3Pressed();
				break;
			
			case("Anim4Button"):
                GameObject.Find("Profile").GetComponent<ProfileScript>().Anim4Pressed();
				break;
			
			case("PlayButton"):
				CreateLoadingGroup();
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("SelectCharacterScene");
			    break;
				
			case("Scene1Button"):
				CheckForGamePlay(1);
				break;
			
			case("Scene3Button"):
				CheckForGamePlay(3);
				break;
			
			case("Scene4Button"):
				CheckForGamePlay(4);
				break;
			
			case("Scene2Button"):
				CheckForGamePlay(2);
				break;
			
			case("Scene5Button"):
				CheckForGamePlay(5);
				break;
			
			case("Scene6Button"):
				CheckForGamePlay(6);
				break;
			
			case("HomeButton"):
				CreateLoadingGroup();
				
				if(GameController.SharedController())
					GameController.SharedController().CalculateAndSubmitScore();

                // Clears a pause before leaving, because timeScale would otherwise carry into the
                // main menu.
                Time.timeScale = 1;
				
				Resources.UnloadUnusedAssets();
				Application.LoadLevelAsync("MainMenuScene");
				break;

            case ("MissionButton1"):
				CheckForMission(1);
				break;

            case ("MissionButton2"):
				CheckForMission(2);
				break;
			
            case ("MissionButton3"):
				CheckForMission(3);
				break;
			
            case ("MissionButton4"):
				CheckForMission(4);
				break;

            case ("MissionButton5"):
				CheckForMission(5);
				break;

            case ("MissionButton6"):
				CheckForMission(6);
				break;
			
            case ("MissionButton7"):
				CheckForMission(7);
				break;
			
            case ("MissionButton8"):
				CheckForMission(8);
				break;

            case ("MissionButton9"):
				CheckForMission(9);
				break;

            case ("MissionButton10"):
				CheckForMission(10);
				break;
			
            case ("MissionButton11"):
				CheckForMission(11);
				break;
			
            case ("MissionButton12"):
				CheckForMission(12);
				break;
			
			case("RateButton"):
				if(GameObject.FindWithTag("Window") == null)
					CreateWindow(Window.WindowType.kReview);
				break;

			case("Dino1Button"):
				CheckForDino(1);
				break;

			case("Dino2Button"):
				CheckForDino(2);
				break;

			case("Dino3Button"):
				CheckForDino(3);
				break;

			case("Dino4Button"):
				CheckForDino(4);
				break;

			case("Dino5Button"):
				CheckForDino(5);
				break;
			
			case("ShareButton"):
				Share();
				break;
			
			case("Video2Button"):
				ShowVideo(2);
				break;
			
			case("Video3Button"):
				ShowVideo(3);
				break;
			
			case("Video4Button"):
				ShowVideo(4);
				break;

			case("Video5Button"):
				ShowVideo(5);
				break;
			
			case("MoreGamesGameOver"):
				AdManager.SharedController().ShowChartboostMoreApps();
				break;
	
			case("MoreGamesPause"):
				AdManager.SharedController().ShowChartboost(true);
				break;
			
		}
	}
	void ShowVideo(int num)
	{
		// Records which button asked for a video before the request goes to AdManager.
		Controller.SharedController().videoNumber = num;
		AdManager.SharedController().ShowChartboostVideo();
	}
	void Share()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Only the iPhone player shares, and the message embeds Controller.iosAppId.
			ShareController.SharedController().ShowView("Come grow your Dog. Check it out!  https://itunes.apple.com/us/app/monster-simulator/id" + Controller.iosAppId + "?ls=1&mt=8");
		}
        else if (!Controller.SharedController().isAmazon)
		{ }
    }
	
	void CheckForDino(int num)
	{
		// dinoNumber is assigned before the lock test, so it holds num even when the locked window
		// appears. Values above 2 make SoundManager pick its second intro and ambient clip.
		Controller.SharedController().dinoNumber = num;

        if (num == 1)
        {
            Resources.UnloadUnusedAssets();
            Application.LoadLevelAsync("MapSelectScene");
        }
        else
        {
            if (Controller.SharedController())
            {
                bool isLocked = true;

                int lvl = Controller.SharedController().GetLevel();

                // The level gates are dino 2 at level 5, dino 3 at 10 and dino 4 at 20. Dino 5 has
                // no level gate and opens only with the pro version. For example, level 12 unlocks
                // 2 and 3 but not 4.
                if (num == 2 && lvl >= 5)
                    isLocked = false;
                else if (num == 3 && lvl >= 10)
                    isLocked = false;
                else if (num == 4 && lvl >= 20)
                    isLocked = false;

                if (Controller.SharedController().isProVersion || !isLocked)
                {
                    Controller.SharedController().dinoNumber = num;
                    Resources.UnloadUnusedAssets();
                    Application.LoadLevelAsync("MapSelectScene");
                }
                else
                    LaunchLevelDinoWindow();
            }
            else
                LaunchLevelDinoWindow();
        }
	}
	
	void CreateLoadingGroup()
	{
		// Puts the LoadingGroup prefab at the centre of the CenterAnchor-tagged object, scaled to
		// 360 on each axis. A CenterAnchor must exist in the scene.
		GameObject loadingGroup = Instantiate(Resources.Load("LoadingGroup")) as GameObject;
		loadingGroup.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;
		loadingGroup.transform.localPosition = Vector3.zero;
		loadingGroup.transform.localScale = new Vector3(360,360,360);	
	}
	
	void CheckForGamePlay(int number)
	{
		// envNumber is stored even when the scene stays locked. CheckForMission later reads it to
		// build the GamePlayScene name.
		Controller.SharedController().envNumber = number;
		int lvl = Controller.SharedController().GetLevel();
		
		if(!Controller.SharedController().isMissions)
		{
			if(Controller.SharedController().isProVersion)
			{
				LaunchGamePlay(number);
			}
			else
			{
				// && binds tighter than ||, so a watched video for this number unlocks it in the
				// first branch at any level. The gates are scene 2 at level 10, 3 at 30, 4 at 50
				// and 5 at 70, and scene 1 is always open. Scene 6 needs the video or pro. For
				// example, scene 3 at level 35 without a video fails the first test and passes the
				// second.
				if(number == 2 && lvl >= 10 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchGamePlay(number);
				}
				else if(number == 3 && lvl >= 30 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchGamePlay(number);
				}
				else if(number == 4 && lvl >= 50 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchGamePlay(number);
				}
				else if(number == 5 && lvl >= 70 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchGamePlay(number);
				}
				else if(number == 1)
				{
					LaunchGamePlay(number);
				}
				else
				{
				}
			}
		}
		else
		{
			if(Controller.SharedController().isProVersion)
			{
				LaunchMissions();
			}
			else
			{
                // Mission mode uses the same gates, except that scene 5 has no level gate and
                // opens only with its video or pro. Opening the mission list spends no energy.
                if (number == 2 && lvl >= 10 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchMissions();
				}
				else if(number == 3 && lvl >= 30 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchMissions();
				}
				else if(number == 4 && lvl >= 50 || Controller.SharedController().isVideoWatched(number))
				{
					LaunchMissions();
				}
				else if(number == 1)
				{
					LaunchMissions();
				}
				else
				{
				}
			}
		}
	}
	
	void LaunchGamePlay(int number)
	{
		// Energy is spent before loading, and a failed spend only shows the low energy window.
		if(Controller.SharedController().DecreaseEnergy() == false)
		{
			LaunchLowEnergyWindow();
		}
		else
		{
			// The Controller's source and listener are disabled before the game scene loads. The
			// scene name comes from the number, so 3 gives GamePlayScene3.
			Controller.SharedController().source.enabled = false;
			Controller.SharedController().listener.enabled = false;
			CreateLoadingGroup();
			Resources.UnloadUnusedAssets();
            Application.LoadLevelAsync("GamePlayScene" + number);
		}
	}
	
	void LaunchMissions()
	{
		Resources.UnloadUnusedAssets();
		Application.LoadLevel("MissionSelectScene");
	}
	
	void LaunchEnergyWindow()
	{
		// Nothing is created while a Window-tagged object exists, which keeps pop-ups to one at a
		// time.
		if(GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kEnergy);
	}
	
	void LaunchLevelWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kLowLevel);
	}

	void LaunchLevelDinoWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kLowDinoLevel);
	}
	
	void LaunchLowEnergyWindow()
	{
		if(GameObject.FindWithTag("Window") == null)
			CreateWindow(Window.WindowType.kLessEnergy);
	}
	
	void CreateWindow(Window.WindowType type)
	{
        // Init runs before the window is parented to CenterAnchor, scaled to 1.3 and centred.
        GameObject window = Instantiate(Resources.Load("Window")) as GameObject;
		Window windowScript = window.GetComponent<Window>();
		windowScript.Init(type);
		window.transform.parent = GameObject.FindWithTag("CenterAnchor").transform;	
		window.transform.localScale = new Vector3(1.3f,1.3f,1.3f);
		window.transform.localPosition = Vector3.zero;
	}
	
	void CheckForMission(int missionNumber)
	{
        // A locked mission does nothing and spends no energy. For example, envNumber 2 with
        // mission 5 loads GamePlayScene2 with missionNumber 5.
        if (Controller.SharedController().IsMissionUnlocked(missionNumber))
        {
            if (Controller.SharedController().DecreaseEnergy() == true)	//theres enough energy
            {
                Controller.SharedController().missionNumber = missionNumber;
                Controller.SharedController().source.enabled = false;
                Controller.SharedController().listener.enabled = false;
                CreateLoadingGroup();
                Resources.UnloadUnusedAssets();
                Application.LoadLevelAsync("GamePlayScene" + Controller.SharedController().envNumber);
            }
            else
            {
                LaunchLowEnergyWindow();
            }
        }
	}
	
	void ShowLockAlert()
	{
		string[] buttonTitles = {"Purchase Pro Version"};
        KTAlertView.sharedInstance.ShowAlertViewCS("Unlock Map","You will need to purchase pro version to unlock this map.", "Ok",  buttonTitles, 10);
	}
}
