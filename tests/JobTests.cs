/*
 * Integration tests that drive the game through GameTest's command helpers. They tap buttons, hit
 * or leave named objects, press keys, move the stick and wait game time, then check the loaded
 * scene name, label texts, Controller and player state, and the host log. Every test starts from
 * the main menu with fresh progress, and Dispose fails any test that left host errors. Many tests
 * call Play(), which spends one energy and leaves a free-play round of the chosen scene running.
 * The last test runs the built example as separate processes that share a prefs file, to show that
 * progress is saved between runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>One short test a job, through the example's scenes and commands.</summary>
public class JobTests : GameTest
{
	[Fact]
	public void BootLoadsTheMainMenuAndKeepsOneFreeController()
	{
		// The instance is captured before any scene change, so the Same check below shows that
		// SharedController hands back the same object after moving from MainMenuScene to
		// SelectCharacterScene.
		Controller first = Game;
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Do("tap PlayButton");
		Assert.Equal("SelectCharacterScene", Application.loadedLevelName);
		Assert.Same(first, Game);
		// These are the settings of the free build: its refill time, not pro, and the
		// free-prefixed leaderboard and energy ids.
		Assert.Equal(480, Game.refillTime);
		Assert.False(Game.isProVersion);
		Assert.Equal("free.highscore", Controller.highScoreId);
		Assert.Equal("free.energy", Controller.energyRefillId);
		Assert.Equal("100000001", Controller.iosAppId);
	}

	[Fact]
	public void MainMenuAndProfileShowTheProgress()
	{
		// With fresh progress the main menu shows 8 energy, level 1 and rank 0.
		Assert.Equal("8", Label("EnergyLabel"));
		Assert.Equal("Level: 1", Label("LevelLabel"));
		Assert.Equal("World Rank: 0", Label("RankLabel"));
		// The totals are set on the Controller before the profile opens, so the profile labels
		// show values read when the scene loads.
		Game.SetTotalScore(2500);
		Game.SetTotalKills(7);
		Game.SetHighScore(900);
		Do("tap ProfileButton", "wait 0.1");
		Assert.Equal("ProfileScene", Application.loadedLevelName);
		Assert.Equal("Total Kills: 7", Label("TotalKillsLabel"));
		Assert.Equal("Total Score: 2500", Label("TotalScoreLabel"));
		Assert.Equal("High Score: 900", Label("HighScoreLabel"));
		// With a total score of 2500 the profile reports level 3. The later tests unlock dino 2 at
		// 4000 and dino 3 at 9000.
		Assert.Equal("Your Dino is Level: 3", Label("LevelLabel"));
		Assert.Equal("World Rank: 0", Label("HighScoreRankLabel"));
		ProfileScript profile = Find("Profile").GetComponent<ProfileScript>();
		// Anim2Button plays roarHigh with clips[1] on the animation's own audio source, and 1.1
		// seconds later the model is back on idleAct.
		Do("tap Anim2Button");
		Assert.True(profile.goatAnim.IsPlaying("roarHigh"));
		Assert.Same(profile.clips[1], profile.goatAnim.audio.clip);
		Assert.True(profile.goatAnim.audio.isPlaying);
		Do("wait 1.1");
		Assert.True(profile.goatAnim.IsPlaying("idleAct"));
	}

	[Fact]
	public void MenuNavigation()
	{
		// BackButton on character select returns to the main menu. Dino1Button then MissionsButton
		// turns on mission mode before map select opens.
		Do("tap PlayButton", "tap BackButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Do("tap PlayButton", "tap Dino1Button", "tap MissionsButton");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		Assert.True(Game.isMissions);
		// In mission mode a scene button leads to mission select, and that scene's BackButton2
		// returns to map select.
		Do("tap Scene1Button", "tap BackButton2");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		// MapsButton only switches back to free play. The scene is changed by the BackButton that
		// follows.
		Do("tap MapsButton");
		Assert.False(Game.isMissions);
		Do("tap BackButton");
		Assert.Equal("SelectCharacterScene", Application.loadedLevelName);
		Do("tap BackButton", "tap ProfileButton");
		Assert.Equal("ProfileScene", Application.loadedLevelName);
		Do("tap HomeButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Do("tap ProfileButton", "tap BackButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void CharacterSelectUnlocksByLevel()
	{
		// Dino 2 is locked at level 1, so the tap stays on character select and opens a message
		// window instead.
		Do("tap PlayButton", "tap Dino2Button");
		Assert.Equal("SelectCharacterScene", Application.loadedLevelName);
		Assert.Equal("Level up to unlock this dinosaur!", WindowText());
		// Tapping the window and letting a frame pass removes it, so WindowText finds no
		// Window-tagged object and returns null.
		Do("tap Window", "wait 0.1");
		Assert.Null(WindowText());
		// Raising the total score to 4000 unlocks dino 2. The same tap now moves on and records
		// dinoNumber 2.
		Game.SetTotalScore(4000);
		Do("tap Dino2Button");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		Assert.Equal(2, Game.dinoNumber);
	}

	[Fact]
	public void MapSelectSpendsEnergyAndHonoursLocks()
	{
		// Scene 2 starts locked, so the tap leaves map select loaded.
		Do("tap PlayButton", "tap Dino1Button", "tap Scene2Button");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		// Marking video 2 as watched unlocks scene 2. Starting it then spends one energy, from 8
		// to 7.
		Game.SetVideoWatched(2);
		Do("tap Scene2Button");
		Assert.Equal("GamePlayScene2", Application.loadedLevelName);
		Assert.Equal(7, Game.GetEnergyCount());
		// Escape in a round returns to the main menu, and the two taps lead back to map select.
		Do("key Escape", "tap PlayButton", "tap Dino1Button");
		// With no energy, free play is refused with a window. After closing it, mission mode still
		// reaches mission select.
		Game.SetCustomEnergy(0);
		Do("tap Scene1Button");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		Assert.Equal("Not enough energy!\nWait for a refill.", WindowText());
		Do("tap Window", "wait 0.1", "tap MissionsButton", "tap Scene1Button");
		Assert.Equal("MissionSelectScene", Application.loadedLevelName);
	}

	[Fact]
	public void MissionStartsOnItsWindowAndIsWon()
	{
		// MissionButton2 is still locked on fresh progress, so the scene stays put.
		Do("tap PlayButton", "tap Dino1Button", "tap MissionsButton", "tap Scene1Button", "tap MissionButton2");
		Assert.Equal("MissionSelectScene", Application.loadedLevelName);
		// The four-second wait lets the mission start window appear with its title, goal and full
		// clock of 02:30.
		Do("tap MissionButton1", "wait 4");
		Assert.Equal("Mission: 1", Label("MissionTitleLabel"));
		Assert.Equal("Smash n Dash\nSmash 10 Signboards", Label("MissionMessageLabel"));
		Assert.Equal("02:30", Label("TimeLabel"));
		// Tapping the start window closes it and starts the clock. After 1.5 seconds, 150 - 1.5 =
		// 148.5 seconds remain, which shows as 02:28 because part seconds are dropped.
		Do("tap MissionStartWindow", "wait 1.5");
		Assert.Null(Find("MissionStartWindow"));
		Assert.Equal("02:28", Label("TimeLabel"));
		// The coin label counts smashed signboards against the goal of ten.
		for (int i = 1; i <= 9; i++)
			Do("hit Signboard" + i);
		Assert.Equal("9/10", Label("CoinLabel"));
		UnityEngine.Object.Destroy(Find("AdManager"));
		Do("wait 0.1", "hit Signboard10");
		Assert.Equal("10/10", Label("CoinLabel"));
		Assert.NotNull(Find("MissionEndWindow"));
		// The tenth signboard completes the mission. It opens the end window, gives 3 stars,
		// unlocks mission 2 and saves the mission score as the high score.
		Assert.Equal("Total Score: 30", Label("TotalScoreLabel"));
		Assert.Equal(3, Game.GetStars(1));
		Assert.True(Game.IsMissionUnlocked(2));
		Assert.Equal(30, Game.GetHighScore());
	}

	[Fact]
	public void EnergyIsSpentAndRefilled()
	{
		// Fresh progress holds 8 energy. The energy group shows one UISprite per energy, so it has
		// 7 after a round starts.
		Assert.Equal(8, Game.GetEnergyCount());
		Play();
		Assert.Equal(7, Game.GetEnergyCount());
		Assert.Equal(7, Find("EnergyGroup").GetComponentsInChildren<UISprite>().Length);
		Game.gameObject.SendMessage("SetFullEnergy");
		Assert.Equal(8, Find("EnergyGroup").GetComponentsInChildren<UISprite>().Length);
		// The thread sleeps for real time, not game time, and the expected count is 1 plus
		// whatever GetTimeDiff reports. The test therefore holds however many refills the elapsed
		// time yields with refillTime 1.
		Game.refillTime = 1;
		Game.SetCustomEnergy(1);
		Thread.Sleep(2200);
		int passed = Game.GetTimeDiff();
		Assert.Equal(1 + passed, Game.GetEnergyCount());
	}

	[Fact]
	public void ARoundEndsAndIsSaved()
	{
		// A tree scores 10 and names itself in the bonus label. A dalmatian adds a kill.
		Play();
		Do("hit Tree1");
		Assert.Equal("10", Label("ScoreLabel"));
		Assert.Equal("Tree + 10", Label("BonusLabel"));
		Do("hit Dalmatian1");
		Assert.Equal("1", Label("KillsLabel"));
		// Waiting out the round runs the clock to 00:00 and shows the game over box.
		Do("wait 57");
		Assert.NotNull(Find("GameOverBox"));
		Assert.Equal("00:00", Label("TimeLabel"));
		// The saved totals come to 110: 10 from the tree and 100 from the dalmatian, since the
		// score label showed 10 before the dalmatian was hit.
		Assert.Equal(110, Game.GetHighScore());
		Assert.Equal(110, Game.GetTotalScore());
		Assert.Equal(1, Game.GetTotalKills());
		Assert.Equal(Sounds.cheerSound, Sounds.hitSource.clip);
		// After game over, hits no longer count, so the kill label stays at 1.
		Do("hit Dalmatian2");
		Assert.Equal("1", Label("KillsLabel"));
	}

	[Fact]
	public void ControlsMoveThePlayer()
	{
		Play();
		// A full forward stick runs, a partial tilt walks, and an empty stick command returns the
		// player to idle.
		Do("stick 0 1");
		Assert.Equal(GoatController.GoatState.kGoatStateRunning, Player.State);
		Do("stick 0.5 0.2");
		Assert.Equal(GoatController.GoatState.kGoatStateWalking, Player.State);
		Do("stick");
		Assert.Equal(GoatController.GoatState.kGoatStateIdle, Player.State);
		// RightArrow starts the attack animation. The 1.1-second wait lets it end before
		// JumpButton2 can start a throw.
		Do("key RightArrow");
		Assert.True(Player.model.animation.IsPlaying("attack"));
		Do("wait 1.1", "button JumpButton2");
		Assert.Equal(GoatController.GoatState.kGoatStateThrow, Player.State);
		// UpArrow starts a jump, which turns to falling within 0.6 seconds and ends on contact
		// with Terrain.
		Do("wait 1.1", "key UpArrow");
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingUp, Player.State);
		Do("wait 0.6");
		Assert.Equal(GoatController.GoatState.kGoatStateJumpingDown, Player.State);
		Do("hit Terrain");
		Assert.NotEqual(GoatController.GoatState.kGoatStateJumpingDown, Player.State);
		Do("key Escape");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
	}

	[Fact]
	public void HitsScoreAndTriggerTheSceneEvents()
	{
		// Ten dalmatians show "Great Work". Twenty hits each on hydrants, containers and
		// streetlights start rain, a snowstorm and finally a meteor shower with the night skybox.
		Play();
		for (int i = 1; i <= 10; i++)
			Do("hit Dalmatian" + i);
		Assert.Equal("Great Work", Label("MsgLabel"));
		for (int i = 0; i < 20; i++)
			Do("hit Hydrant");
		Assert.NotNull(Find("RainEffect"));
		Assert.Equal("Rain Shower", Label("MsgLabel"));
		for (int i = 1; i <= 20; i++)
			Do("hit Container" + i);
		Assert.NotNull(Find("SnowStormEffect"));
		for (int i = 1; i <= 20; i++)
			Do("hit Streetlight" + i);
		Assert.NotNull(Find("FireRainEffect"));
		Assert.Equal("Meteor Shower", Label("MsgLabel"));
		Assert.Equal("NightSky", RenderSettings.skybox.name);
		// Only the minutes field is compared: hitting a carrot raises it by one.
		string before = Label("TimeLabel");
		Do("hit Carrot1");
		Assert.Equal(int.Parse(before.Substring(0, 2)) + 1, int.Parse(Label("TimeLabel").Substring(0, 2)));
		// Hitting the fence releases the Gastaroid, which plays run and moves at 10 along z after
		// a frame.
		Do("hit Metal_Fance1", "wait 0.1");
		Assert.True(Find("Gastaroid").animation.IsPlaying("run"));
		Assert.Equal(10f, Find("Gastaroid").rigidbody.velocity.z, 3);
	}

	[Fact]
	public void PropsBreakAndAreRemoved()
	{
		Play();
		Assert.False(Find("Tree1").rigidbody.isKinematic);
		Do("hit Male1");
		Assert.True(Find("Male1").animation.IsPlaying("death"));
		// The command names Hydrant, but the water that turns on is the child of Hydrant1.
		Do("hit Hydrant");
		GameObject water = Find("Hydrant1").transform.FindChild("Water").gameObject;
		Assert.True(water.activeSelf);
		Do("hit Barrel6");
		Assert.NotNull(Find("Barrel7"));
		// Shrooms vanish at once. The parked plane leaves an explosion clone and is removed a
		// second later.
		Do("hit Shrooms1");
		Assert.Null(Find("Shrooms1"));
		Do("hit Plane_Parked");
		Assert.NotNull(Find("explosion05(Clone)"));
		Do("wait 1");
		Assert.Null(Find("Plane_Parked"));
		// Hitting the ragdoll makes its bones non-kinematic, and leaving it makes them kinematic
		// again.
		Do("hit MaleRagdoll1");
		Assert.False(Find("RagdollBone").rigidbody.isKinematic);
		Do("leave MaleRagdoll1");
		Assert.True(Find("RagdollBone").rigidbody.isKinematic);
		// SetupForFall is called directly with a point one unit to the left. The velocity read
		// after 2.1 seconds is unchanged 0.5 seconds later, so no further push comes after that.
		ObjectScript falling = Find("Billboard1").GetComponent<ObjectScript>();
		falling.SetupForFall(falling.transform.position + Vector3.left);
		Do("wait 2.1");
		Vector3 pushed = falling.rigidbody.velocity;
		Do("wait 0.5");
		Assert.Equal(pushed, falling.rigidbody.velocity);
	}

	[Fact]
	public void BombsArePlacedCountDownAndBlowUp()
	{
		// The tree is hit first, so the score starts at 10 and the explosion's points show as the
		// step to 20.
		Play();
		Do("hit Tree1");
		// The bomb is placed two units further along z than where the player stood when B was
		// pressed.
		Vector3 at = Player.transform.position;
		Do("key B");
		GameObject bomb = Find("goatBomb(Clone)");
		Assert.Equal(at.z + 2, bomb.transform.position.z, 3);
		Assert.Equal("2", Label("BombsLabel"));
		// A second B while the first bomb is still out places nothing, so the count stays at 2.
		Do("key B");
		Assert.Equal("2", Label("BombsLabel"));
		Do("wait 3.2");
		Assert.NotNull(Find("Explosion"));
		Assert.Equal("20", Label("ScoreLabel"));
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, Player.State);
		Do("wait 1.2");
		// The bomb is gone by now, so its implicit bool conversion is false. Only then does B
		// place another bomb.
		Assert.False(bomb);
		Do("key B");
		Assert.Equal("1", Label("BombsLabel"));
	}

	[Fact]
	public void GasTanksAndExplosivesBlowUp()
	{
		Play();
		// The gas tank spawns Gas_Tank2 and scores 6 within a second. The explosive barrel adds 1,
		// explodes where it stands and is removed a second later.
		Do("hit Gas_Tank");
		Assert.NotNull(Find("Gas_Tank2"));
		Do("wait 1");
		Assert.Equal("6", Label("ScoreLabel"));
		Do("hit ExplosiveBarrel");
		Assert.Equal(Find("ExplosiveBarrel").transform.position, Find("Explosion").transform.position);
		Assert.Equal(GoatController.GoatState.kGoatStateExploding, Player.State);
		Assert.Equal("7", Label("ScoreLabel"));
		Do("wait 1");
		Assert.Null(Find("ExplosiveBarrel"));
	}

	[Fact]
	public void CreaturesAndVehiclesAct()
	{
		Play();
		// Each walker is turned 90 degrees about y so its own axes differ from the world's. In 0.5
		// seconds each should cover 2 units, a speed of 4, within 0.2.
		foreach (string name in new[] { "Raptor1", "Spider1" }) {
			Transform walker = Find(name).transform;
			walker.rotation = Quaternion.Euler(0, 90, 0);
			Vector3 from = walker.position;
			Do("wait 0.5");
			// The raptor moves along its own right and the spider backwards along its forward.
			Vector3 way = name == "Raptor1" ? walker.TransformDirection(Vector3.right) : -walker.forward;
			Assert.True((walker.position - from - way * 2).magnitude < 0.2f);
		}
		// The T rex bites and stands still for 2 seconds, and by 3.1 seconds it walks away from
		// where it bit.
		Do("hit Trex1");
		Assert.True(Find("Trex1").animation.IsPlaying("bite"));
		Assert.Equal("T Rex + 50", Label("BonusLabel"));
		Vector3 bitten = Find("Trex1").transform.position;
		Do("wait 2");
		Assert.Equal(bitten, Find("Trex1").transform.position);
		Do("wait 1.1");
		Assert.True(Find("Trex1").animation.IsPlaying("walk"));
		Assert.NotEqual(bitten, Find("Trex1").transform.position);
		Do("hit Spider1");
		Assert.True(Find("Spider1").animation.IsPlaying("attack"));
		// A hit sends the dobermann running at 7.5 along x.
		Do("hit DobermannLP", "wait 0.1");
		Assert.Equal(7.5f, Find("DobermannLP").rigidbody.velocity.x, 3);
		Assert.True(Find("DobermannLP").animation.IsPlaying("Run"));
		// The plane scores 50 and moves. After 5.1 more seconds its collider is a trigger and it
		// sits within 2 units of its third waypoint.
		Do("hit Plane1", "wait 0.1");
		Assert.Equal("Plane + 50", Label("BonusLabel"));
		Assert.True(Find("Plane1").rigidbody.velocity.magnitude > 0);
		Do("wait 5.1");
		Assert.True(Find("Plane1").collider.isTrigger);
		Vector3 home = Find("Plane1").GetComponent<hoMove>().waypoints[2];
		Assert.True((home - Find("Plane1").transform.position).magnitude < 2);
		// The rocket is fired through GameController directly. A frame later its fire is shown and
		// it climbs.
		GameController.SharedController().ActivateRocket();
		Do("wait 0.1");
		Assert.NotNull(Find("RocketFire"));
		Assert.True(Find("Rocket").rigidbody.velocity.y > 0);
		// Standing on the pallet for 3 seconds lifts the player to a height of 5.5.
		Do("hit Pallet", "wait 3");
		Assert.Equal(5.5f, Player.transform.position.y, 3);
		Vector3 heli = Find("Huey1").transform.position;
		// While the player is on the helipad the helicopter moves and plays its sound, and leaving
		// the helipad stops the sound.
		Do("hit Helipad", "wait 0.5");
		Assert.NotEqual(heli, Find("Huey1").transform.position);
		Assert.True(Find("Huey1").audio.isPlaying);
		Do("leave Helipad");
		Assert.False(Find("Huey1").audio.isPlaying);
		// The two-name form hits TrainEnd with Train1. The train then stands still over the next
		// half second.
		Do("hit TrainEnd Train1");
		Vector3 train = Find("Train1").transform.position;
		Do("wait 0.5");
		Assert.Equal(train, Find("Train1").transform.position);
		// The truck end removes the train and the truck's path mover, and turns on the truck's
		// gravity. The truck and its smoke are gone 1.1 seconds later.
		Do("wait 0.6", "hit TruckEnd Truck1");
		Assert.Null(Find("Train1"));
		Assert.Null(Find("Truck1").GetComponent<hoMove>());
		Assert.True(Find("Truck1").rigidbody.useGravity);
		Do("wait 1.1");
		Assert.Null(Find("Truck1"));
		Assert.Null(Find("Smoke"));
		// The test hides the houses' renderer and sends the visibility messages itself. Going
		// invisible turns off the roof renderer and the houses' collider within 0.6 seconds, and
		// going visible turns the roof back on at once.
		GameObject houses = Find("Houses");
		houses.renderer.enabled = false;
		houses.SendMessage("OnBecameInvisible");
		Do("wait 0.6");
		Assert.False(Find("HouseRoof").renderer.enabled);
		Assert.False(houses.collider.enabled);
		houses.SendMessage("OnBecameVisible");
		Assert.True(Find("HouseRoof").renderer.enabled);
	}

	[Fact]
	public void PauseResumeAndRestart()
	{
		Play();
		// The platform is switched to Android before the round goes on.
		Host.SetPlatform(RuntimePlatform.Android);
		Do("hit Tree1", "tap PauseButton");
		Assert.NotNull(Find("PausePanel"));
		// While paused, two seconds pass without the clock changing. After resuming, two seconds
		// do change it.
		string frozen = Label("TimeLabel");
		Do("wait 2");
		Assert.Equal(frozen, Label("TimeLabel"));
		Do("tap ResumeButton", "wait 2");
		Assert.NotEqual(frozen, Label("TimeLabel"));
		// Restarting reloads the scene with a zero score. It spends another energy, 8 to 7 to 6,
		// and keeps the tree's 10 in the total score.
		Do("tap PauseButton", "tap RestartButton", "wait 1.5");
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
		Assert.Equal("0", Label("ScoreLabel"));
		Assert.Equal(6, Game.GetEnergyCount());
		Assert.Equal(10, Game.GetTotalScore());
		Assert.False(Logged("ads: interstitial"));
		// The first restart showed no interstitial. The second, after 7.5 more seconds, logs one.
		Do("wait 7.5", "tap PauseButton", "tap RestartButton");
		Assert.True(Logged("ads: interstitial"));
		// Escape from the pause panel, then a new round: its clock runs, so the earlier pause does
		// not carry into it.
		Do("wait 7.5", "tap PauseButton", "key Escape", "wait 1");
		Play();
		Do("wait 4");
		frozen = Label("TimeLabel");
		Do("wait 2");
		Assert.NotEqual(frozen, Label("TimeLabel"));
	}

	[Fact]
	public void WindowsOpenAndClose()
	{
		// While the energy window is open, PlayButton does not leave the main menu.
		Do("tap EnergyButton1");
		Assert.Equal("Each play uses one energy.\nOne energy refills every 8 minutes.", WindowText());
		Do("tap PlayButton");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Do("tap Window", "wait 0.1", "tap RateButton");
		Assert.Equal("Enjoying the game?\nPlease rate it!", WindowText());
		Do("tap Window", "wait 0.1");
		int windows = 0;
		// Four video checks, each given 0.6 seconds, open a window only twice. Each window is
		// closed through Window2 before the next check.
		for (int i = 0; i < 4; i++) {
			Game.CheckForChartboostVideo();
			Do("wait 0.6");
			if (WindowText() != null) {
				windows++;
				Do("tap Window2", "wait 0.1");
			}
		}
		// Once the windows are closed, PlayButton works again.
		Assert.Equal(2, windows);
		Do("tap PlayButton");
		Assert.Equal("SelectCharacterScene", Application.loadedLevelName);
	}

	[Fact]
	public void PurchasesFromTheStore()
	{
		// Purchase 2 gives unlimited time. With video 5 watched, scene 5 starts with a clock
		// reading 03:2x.
		Game.gameObject.SendMessage("CompletePurchase", 2);
		Assert.True(Game.IsUnlimitedTimePurchased());
		Game.SetVideoWatched(5);
		Play(5);
		Assert.Equal("03:2", Label("TimeLabel").Substring(0, 4));
		Do("key Escape");
		// On iPhone the energy purchase is refused in the log and energy stays at 3. Purchase 1
		// still unlocks unlimited dynamite.
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		Game.SetCustomEnergy(3);
		Game.PurchaseEnergy();
		Assert.True(Logged("purchase of free.energy refused"));
		Assert.Equal(3, Game.GetEnergyCount());
		Game.gameObject.SendMessage("CompletePurchase", 1);
		Assert.True(Game.IsUnlimitedDynamitePurchased());
	}

	[Fact]
	public void ServicesThroughTheStandIns()
	{
		// On iPhone each service button only writes its line to the log.
		Host.SetPlatform(RuntimePlatform.IPhonePlayer);
		Do("tap LeaderboardButton", "tap AchievementsButton", "tap MoreGamesButton");
		Assert.True(Logged("game center: show leaderboard"));
		Assert.True(Logged("game center: show achievements"));
		Assert.True(Logged("ads: more apps asked"));
		// The rider toggle flips the saved value on each tap.
		Do("tap RiderToggle");
		Assert.True(Game.GetRiderValue());
		Do("tap RiderToggle");
		Assert.False(Game.GetRiderValue());
		Play();
		// After the round ends, the high score, kills and total score are posted under the free
		// ids.
		Do("hit Tree1", "hit Dalmatian1", "wait 64");
		Assert.Contains("free.highscore=110", KTGameCenter.SharedCenter().scores);
		Assert.Contains("free.totalkills=1", KTGameCenter.SharedCenter().scores);
		Assert.Contains("free.totalscore=110", KTGameCenter.SharedCenter().scores);
		// On Android a restarted round scoring 10 sets shouldAdd, totalScore 10 and the android
		// leaderboard id.
		Host.SetPlatform(RuntimePlatform.Android);
		Do("tap Window2", "tap RestartButton", "wait 1.5", "hit Tree1", "wait 67");
		Assert.True(Controller.shouldAdd);
		Assert.Equal(10, Controller.totalScore);
		Assert.Equal("android.highscore", Controller.currentLeaderboardId);
		// Video3Button records video 3 and asks the ads service for a video.
		Do("key Escape", "tap PlayButton", "tap Dino1Button", "tap Video3Button");
		Assert.Equal(3, Game.videoNumber);
		Assert.True(Logged("ads: video asked"));
	}

	[Fact]
	public void SoundsFollowTheTrackCharacterAndHit()
	{
		// Dino 1 in scene 1 uses the first background track and starting clip. The tree sets the
		// hit clip and the falling leaves clip.
		Play();
		AudioClip first = Sounds.backgroundSource.clip;
		Assert.Same(Sounds.backgroundMusics[0], first);
		Assert.Same(Sounds.startingClips[0], Sounds.effectsSource.clip);
		Do("hit Tree1");
		Assert.Same(Sounds.treeSound, Sounds.hitSource.clip);
		Assert.Same(Sounds.fallingLeavesClip, Sounds.effects2Source.clip);
		Do("key Escape");
		// A total score of 9000 unlocks dino 3, whose round uses the second track and starting
		// clip.
		Game.SetTotalScore(9000);
		Play(1, 3);
		Assert.Same(Sounds.backgroundMusics[1], Sounds.backgroundSource.clip);
		Assert.Same(Sounds.startingClips[1], Sounds.effectsSource.clip);
	}

	[Fact]
	public void ControllerPublicCalls()
	{
		// UnlockLevel(3) unlocks only that level, so level 4 stays locked.
		Assert.False(Game.IsLevelUnlocked(3));
		Game.UnlockLevel(3);
		Assert.True(Game.IsLevelUnlocked(3));
		Assert.False(Game.IsLevelUnlocked(4));
		// SetScore accepts 50, then rejects the lower 40 and keeps 50.
		Assert.True(Game.SetScore(50));
		Assert.False(Game.SetScore(40));
		Assert.Equal(50, Game.GetScore());
		Game.SetVideoWatched(3);
		Assert.True(Game.isVideoWatched(3));
		Assert.False(Game.isVideoWatched(4));
		Game.SetRiderValue(true);
		Assert.True(Game.GetRiderValue());
		// A round counts one gameplay. A restart counts one restart and a second gameplay.
		Play(3);
		Assert.Equal("GamePlayScene3", Application.loadedLevelName);
		Assert.Equal(1, Game.GetGamePlayCount());
		Do("tap PauseButton", "tap RestartButton", "wait 1.5");
		Assert.Equal(1, Game.GetRestartCount());
		Assert.Equal(2, Game.GetGamePlayCount());
	}

	[Fact]
	public void ProgressIsKeptBetweenRunsOfTheExample()
	{
		// A new GUID names the prefs file, so no earlier run's progress is read. The finally block
		// deletes it.
		string prefs = Path.Combine(Path.GetTempPath(), "dino-test-prefs-" + Guid.NewGuid() + ".txt");
		try {
			// The first run plays a round scoring 10 and goes home. The second run only prints the
			// menu, so its energy of 7 and high score of 10 can only come from the prefs file.
			RunExample(prefs, "tap PlayButton", "tap Dino1Button", "tap Scene1Button", "wait 2", "hit Tree1", "wait 70", "tap Window2", "tap HomeButton", "wait 1");
			string menu = RunExample(prefs, "show");
			Assert.Contains("EnergyLabel=\"7\"", menu);
			Assert.Contains("High Score: 10", menu);
		} finally {
			File.Delete(prefs);
		}
	}

	/// <summary>The built example in a process of its own, fed these commands.</summary>
	static string RunExample(string prefs, params string[] lines)
	{
		// The host named by DOTNET_HOST_PATH is used if it is set, otherwise dotnet from the PATH.
		ProcessStartInfo start = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true
		};
		// Example.dll is expected beside the test assembly.
		start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
		start.ArgumentList.Add("--prefs");
		start.ArgumentList.Add(prefs);
		using (Process example = Process.Start(start)) {
			// Every command ends with a newline, and closing the input gives the example end of
			// input after the last one.
			example.StandardInput.Write(string.Join("\n", lines) + "\n");
			example.StandardInput.Close();
			// Output is read to the end before WaitForExit, so a full output pipe cannot block the
			// child while the test waits on it.
			string output = example.StandardOutput.ReadToEnd();
			example.WaitForExit();
			return output;
		}
	}
}
