// The engine's part: the game's scenes and resources, built in code. Each object carries the scripts
// and the inspector values that its scripts read; art is a blank placeholder.
using System;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// The CenterAnchor of the newest UI root. Each Ui call replaces it, and MainMenu,
	/// MissionSelect and Profile read it after Menu has built the root, so Menu must come first in
	/// each of them.
	/// </summary>
	static Transform anchor;
	/// <summary>
	/// Parent of every Thing; set at the start of GamePlay, before any prop is made.
	/// </summary>
	static Transform world;
	/// <summary>
	/// Count of grid spots handed out by NextSpot in the current play scene; GamePlay resets it to
	/// 0.
	/// </summary>
	static int slot;

	public static void Register()
	{
		Host.RegisterScene("FirstScene", FirstScene);
		Host.RegisterScene("MainMenuScene", MainMenu);
		// A menu-only scene: every name becomes a button under the center anchor, and nothing else
		// is built.
		Host.RegisterScene("SelectCharacterScene", () => Menu("BackButton", "Dino1Button", "Dino2Button", "Dino3Button", "Dino4Button", "Dino5Button"));
		Host.RegisterScene("MapSelectScene", () => Menu("BackButton", "MapsButton", "MissionsButton", "EnergyButton2",
			"Scene1Button", "Scene2Button", "Scene3Button", "Scene4Button", "Scene5Button", "Scene6Button",
			"Video2Button", "Video3Button", "Video4Button", "Video5Button", "TreesButton"));
		Host.RegisterScene("MissionSelectScene", MissionSelect);
		Host.RegisterScene("ProfileScene", Profile);
		for (int i = 1; i <= 6; i++) {
			// A fresh variable per pass for the lambda to capture. A for loop has one shared i, so
			// capturing i would make every scene see its final value, 7.
			int scene = i;
			Host.RegisterScene("GamePlayScene" + scene, () => GamePlay(scene));
		}
		// GamePlay loads goatBomb from these resources, so Register must finish before a play
		// scene loads. Program does this by calling it before Host.Start.
		RegisterResources();
	}

	static void RegisterResources()
	{
		Host.RegisterResource("Window", Popup("Window"));
		Host.RegisterResource("Window2", Popup("Window2"));
		// Tagged "LoadingGroup", like the group GamePlay makes in its UI.
		GameObject loading = Make("LoadingGroup", null, "LoadingGroup");
		Label("LoadingText", loading.transform, "Loading...");
		Host.RegisterResource("LoadingGroup", loading);
		for (int i = 1; i <= 5; i++) {
			GameObject cat = Make("Cat_" + i);
			// Each cat prefab gets the same thirteen one-second clips and a Renderer, and is
			// registered under Cats/Cat_1 to Cats/Cat_5.
			Anim(cat, "death", "idle", "run", "roar", "howl", "explode", "turnLeft", "turnRight", "walk", "jump", "attack", "throw", "tackle");
			cat.AddComponent<Renderer>();
			Host.RegisterResource("Cats/Cat_" + i, cat);
		}
		GameObject explosion = Make("explosion05");
		explosion.AddComponent<DestroyEffect>();
		Host.RegisterResource("explosion05", explosion);
		// This resource is the UIAtlas component, not its GameObject.
		Host.RegisterResource("Mobile Cartoon Soil", Make("Mobile Cartoon Soil").AddComponent<UIAtlas>());
		GameObject bomb = Make("goatBomb");
		bomb.AddComponent<GoatBombScript>();
		bomb.AddComponent<Renderer>();
		Host.RegisterResource("goatBomb", bomb);
	}

	static GameObject Popup(string name)
	{
		// The "Window" tag is what Commands.Show finds with FindWithTag. The Window script gets
		// its message label as a child object.
		GameObject window = Make(name, null, "Window");
		window.AddComponent<Window>().messageLabel = Label("MessageLabel", window.transform);
		return window;
	}

	// ---- helpers ----

	static GameObject Make(string name, Transform parent = null, string tag = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		if (tag != null)
			go.tag = tag;
		// SetActive is called even for active objects. An object built inactive is missed by
		// Find-based lookups, such as those in Commands, until it is activated.
		go.SetActive(active);
		return go;
	}

	static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel label = Make(name, parent).AddComponent<UILabel>();
		// Text is empty by default, and Commands.Show leaves empty labels out of its list.
		label.text = text;
		return label;
	}

	static GameObject Button(string name, Transform parent)
	{
		GameObject button = Make(name, parent);
		button.AddComponent<TapHandler>();
		return button;
	}

	static Animation Anim(GameObject go, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		// Each clip lasts one second and is stored under its own name, so Play("walk") finds it.
		foreach (string clip in clips)
			anim.AddClip(new AnimationClip(clip, 1f), clip);
		return anim;
	}

	/// <summary>Every AudioClip field left empty gets a one-second clip, every clip array three.</summary>
	static void Clips(object script)
	{
		// GetFields without flags returns public fields only, and fields that already hold a value
		// are kept. An empty AudioClip[] field named hits gets hits0, hits1 and hits2.
		foreach (FieldInfo f in script.GetType().GetFields())
			if (f.FieldType == typeof(AudioClip) && f.GetValue(script) == null)
				f.SetValue(script, new AudioClip(f.Name, 1f));
			else if (f.FieldType == typeof(AudioClip[]) && f.GetValue(script) == null)
				f.SetValue(script, new[] { new AudioClip(f.Name + "0", 1f), new AudioClip(f.Name + "1", 1f), new AudioClip(f.Name + "2", 1f) });
	}

	static Transform Ui()
	{
		// Every call makes a new root with a CenterAnchor child tagged "CenterAnchor".
		GameObject root = Make("UI Root");
		anchor = Make("CenterAnchor", root.transform, "CenterAnchor").transform;
		return anchor;
	}

	static void Menu(params string[] buttons)
	{
		Transform ui = Ui();
		foreach (string name in buttons)
			Button(name, ui);
	}

	// ---- menus ----

	static void FirstScene()
	{
		GameObject app = Make("Controller");
		// The Controller gets its audio source and listener, plus fixed identifiers for
		// leaderboards, energy refills and the free and pro apps.
		Controller controller = app.AddComponent<Controller>();
		controller.source = app.AddComponent<AudioSource>();
		controller.listener = app.AddComponent<AudioListener>();
		controller.freeHighScoreGCId = "free.highscore";
		controller.freeTotalScoreGCId = "free.totalscore";
		controller.freeTotalKillsGCId = "free.totalkills";
		controller.freeEnergyRefillId = "free.energy";
		controller.iosFreeAppId = "100000001";
		controller.androidFreePackageName = "com.example.dino.free";
		controller.proHighScoreGCId = "pro.highscore";
		controller.proTotalScoreGCId = "pro.totalscore";
		controller.proTotalKillsGCId = "pro.totalkills";
		controller.proEnergyRefillId = "pro.energy";
		controller.iosProAppleId = "100000002";
		controller.androidProPackageName = "com.example.dino.pro";
		controller.androidHighScore = "android.highscore";
		controller.androidTotalScore = "android.totalscore";
		controller.androidTotalKills = "android.totalkills";
		Make("GameCenter").AddComponent<KTGameCenter>();
		Make("InApp").AddComponent<KTInApp>();
		Make("AdManager").AddComponent<AdManager>();
		// Made after the service objects, so they already exist in the scene before it.
		Make("FirstScene").AddComponent<FirstScene>();
	}

	static void MainMenu()
	{
		Menu("PlayButton", "ProfileButton", "RateButton", "EnergyButton1", "GoProButton", "MoreGamesButton",
			"LeaderboardButton", "AchievementsButton", "ShareButton");
		GameObject toggle = Make("RiderToggle", anchor);
		// Reads Controller.SharedController(), so the main menu needs a live Controller, which
		// among these builders only FirstScene makes.
		toggle.AddComponent<UIToggle>().value = Controller.SharedController().GetRiderValue();
		toggle.AddComponent<TapHandler>();
		GameObject menu = Make("MainMenu", anchor);
		MainMenuScript script = menu.AddComponent<MainMenuScript>();
		script.energyLabel = Label("EnergyLabel", menu.transform);
		script.levelLabel = Label("LevelLabel", menu.transform);
		script.highScoreLabel = Label("HighScoreLabel", menu.transform);
		script.rankLabel = Label("RankLabel", menu.transform);
		// Built inactive. ShowProPopup activates it, and only then does Show report it as open.
		script.proPopup = Make("ProPopup", menu.transform, null, false);
		Label("ProText", script.proPopup.transform, "Get the pro version: every map and dinosaur");
		Make("ShareController").AddComponent<ShareController>();
	}

	static void MissionSelect()
	{
		Menu("BackButton", "BackButton2");
		// Twelve mission buttons, MissionButton1 to MissionButton12, under the same anchor.
		for (int i = 1; i <= 12; i++)
			Button("MissionButton" + i, anchor);
	}

	static void Profile()
	{
		Menu("BackButton", "HomeButton", "LeaderboardButton", "AchievementsButton", "Anim1Button", "Anim2Button", "Anim3Button", "Anim4Button");
		GameObject profile = Make("Profile", anchor);
		ProfileScript script = profile.AddComponent<ProfileScript>();
		script.totalKillsLabel = Label("TotalKillsLabel", profile.transform);
		script.totalKillsWorldRankLabel = Label("TotalKillsRankLabel", profile.transform);
		script.totalScoreLabel = Label("TotalScoreLabel", profile.transform);
		script.totalScoreWorldRankLabel = Label("TotalScoreRankLabel", profile.transform);
		script.highScoreLabel = Label("HighScoreLabel", profile.transform);
		script.highScoreWorldRankLabel = Label("HighScoreRankLabel", profile.transform);
		script.goatLevelLabel = Label("LevelLabel", profile.transform);
		// ProfileDino has no parent and sits at the scene root; its five clips go to goatAnim.
		GameObject dino = Make("ProfileDino");
		script.goatAnim = Anim(dino, "idleAct", "attackHigh", "roarHigh", "attack2", "attack3");
		dino.AddComponent<AudioSource>();
		// Fills ProfileScript's empty clip fields; it touches only AudioClip fields, so running
		// after the labels changes nothing there.
		Clips(script);
	}

	// ---- play scenes ----

	static Vector3 NextSpot()
	{
		// Spots lie on a grid 15 wide and 30 units apart, starting at (20, 0.5, 20). Slot 14 is
		// (440, 0.5, 20) and slot 15 wraps to (20, 0.5, 50). Scene 2, the fullest, uses 145 spots,
		// the last at (290, 0.5, 290), all inside the terrain's 0 to 500 square.
		Vector3 spot = new Vector3(20 + slot % 15 * 30, 0.5f, 20 + slot / 15 * 30);
		slot++;
		return spot;
	}

	static GameObject Thing(string name, Vector3 position, string tag = null)
	{
		// Every placed object hangs under World and gets a BoxCollider and a Renderer, which
		// Contact's collider checks and the trigger settings below rely on.
		GameObject go = Make(name, world, tag);
		go.transform.position = position;
		go.AddComponent<BoxCollider>();
		go.AddComponent<Renderer>();
		return go;
	}

	static ObjectScript Prop(string name, params string[] children)
	{
		GameObject go = Thing(name, NextSpot());
		// Props also get a Rigidbody, and their named children start inactive.
		go.AddComponent<Rigidbody>();
		foreach (string child in children)
			Make(child, go.transform, null, false);
		ObjectScript script = go.AddComponent<ObjectScript>();
		// Starts with an empty deathAnim; the men below replace it with "death".
		script.deathAnim = string.Empty;
		return script;
	}

	static void Props(string name, int count, params string[] children)
	{
		for (int i = 1; i <= count; i++)
			Prop(name + (count > 1 ? i.ToString() : string.Empty), children);
	}

	static void GamePlay(int scene)
	{
		// Reset so that each play scene lays its objects out from the first spot again.
		slot = 0;
		world = Make("World").transform;
		Transform ui = Ui();
		RenderSettings.skybox = new Material { name = "DaySky" };

		GameObject controllerObject = Make("GameController");
		controllerObject.AddComponent<AudioSource>();
		GameController game = controllerObject.AddComponent<GameController>();
		game.mainLight = Make("Light").AddComponent<Light>();
		game.energyGroup = Make("EnergyGroup", ui);
		for (int i = 1; i <= 8; i++)
			Make("Energy" + i, game.energyGroup.transform).AddComponent<UISprite>();
		game.scoreLabel = Label("ScoreLabel", ui, "0");
		game.timeLabel = Label("TimeLabel", ui);
		game.msgLabel = Label("MsgLabel", ui);
		game.bonusLabel = Label("BonusLabel", ui);
		game.cheerLabel = Label("CheerLabel", ui);
		game.loadingLabel = Label("LoadingLabel", ui);
		// Scenes 5 and 6 have no goal text: their loading label starts hidden, or the clock would never run.
		game.loadingLabel.gameObject.SetActive(scene < 5);
		game.countingLabel = Label("CountingLabel", ui);
		game.killsLabel = Label("KillsLabel", ui);
		game.bombsLabel = Label("BombsLabel", ui);
		game.explosionEffect = Make("Explosion", world);
		// Loaded from the resources registered above, so Register must have run first.
		game.goatBomb = (GameObject)Resources.Load("goatBomb");
		game.coinsSprite = Make("CoinsSprite", ui);
		Button("PauseButton", ui);
		game.pausePanel = Make("PausePanel", ui);
		foreach (string name in new[] { "ResumeButton", "RestartButton", "HomeButton", "MoreGamesPause" })
			Button(name, game.pausePanel.transform);
		// Hidden at start; Show lists it as open once it is activated.
		game.gameOverBox = Make("GameOverBox", ui, null, false);
		Label("GameOverText", game.gameOverBox.transform, "Time's Up!");
		foreach (string name in new[] { "HomeButton", "RestartButton", "MoreGamesGameOver" })
			Button(name, game.gameOverBox.transform);
		GameObject start = Make("MissionStartWindow", ui);
		game.missionStartWindow = start.AddComponent<MissionStartWindow>();
		game.missionStartWindow.titleLabel = Label("MissionTitleLabel", start.transform);
		game.missionStartWindow.messageLabel = Label("MissionMessageLabel", start.transform);
		GameObject end = Make("MissionEndWindow", ui);
		game.missionEndWindow = end.AddComponent<MissionEnd>();
		game.missionEndWindow.killedLabel = Label("KilledLabel", end.transform);
		game.missionEndWindow.objectsLabel = Label("ObjectsLabel", end.transform);
		game.missionEndWindow.scoreLabel = Label("TotalScoreLabel", end.transform);
		Button("HomeButton", end.transform);
		Button("RestartButton", end.transform);
		game.loadingGroup = Make("LoadingGroup", ui, "LoadingGroup");
		// The joystick and the five control buttons start inactive.
		game.joystick = Make("Joystick", ui, null, false);
		game.buttons = new GameObject[5];
		string[] buttonNames = { "JumpButton", "JumpButton2", "BombButton", "FireButton", "AttackButton" };
		for (int i = 0; i < buttonNames.Length; i++)
			game.buttons[i] = Make(buttonNames[i], ui, null, false);
		game.envrionment = Make("Environment", world, null, false);
		game.nightSkybox = new Material { name = "NightSky" };
		// Fills the controller's empty AudioClip fields after its other inspector values are set.
		Clips(game);

		GameObject sounds = Make("SoundManager");
		SoundManager soundManager = sounds.AddComponent<SoundManager>();
		soundManager.backgroundSource = sounds.AddComponent<AudioSource>();
		soundManager.musicSource = sounds.AddComponent<AudioSource>();
		soundManager.effectsSource = sounds.AddComponent<AudioSource>();
		soundManager.hitSource = sounds.AddComponent<AudioSource>();
		soundManager.countDownSource = sounds.AddComponent<AudioSource>();
		soundManager.effects2Source = sounds.AddComponent<AudioSource>();
		Clips(soundManager);

		GameObject cameraObject = Make("Main Camera", null, "MainCamera");
		cameraObject.AddComponent<Camera>();
		// CameraScript is present but disabled.
		cameraObject.AddComponent<CameraScript>().enabled = false;

		// A 500 by 1 by 500 box centred at (250, -0.5, 250) has its top face at height 0 and
		// covers x and z from 0 to 500. Find reaches it because it was just made active.
		Make("Terrain", null, "TerrainTag").AddComponent<BoxCollider>().size = new Vector3(500, 1, 500);
		GameObject.Find("Terrain").transform.position = new Vector3(250, -0.5f, 250);
		// Tagged TerrainTag like the terrain, so "hit Pond" leaves BY where it is.
		GameObject water = Thing("Pond", new Vector3(480, -0.5f, 480), "TerrainTag");
		water.layer = 9;

		GameObject player = Make("Player", null, "Player");
		player.transform.position = new Vector3(255, 0.5277114f, 255);
		player.AddComponent<CapsuleCollider>();
		// Kinematic, so physics does not move the player's Rigidbody.
		player.AddComponent<Rigidbody>().isKinematic = true;
		GoatController goat = player.AddComponent<GoatController>();
		goat.coinLabel = Label("CoinLabel", ui);
		goat.shadow = Make("Shadow", player.transform);
		// The fifteen city effects, and the blood, firework and weather effects below, sit under
		// World inactive.
		goat.cityEffects = new GameObject[15];
		for (int i = 0; i < goat.cityEffects.Length; i++)
			goat.cityEffects[i] = Make("CityEffect" + i, world, null, false);
		goat.bloodEffects = new[] { Make("Blood0", world, null, false), Make("Blood1", world, null, false) };
		goat.fireworks = Make("Fireworks", world, null, false);
		goat.rainEffect = Make("RainEffect", world, null, false);
		goat.fireRainEffect = Make("FireRainEffect", world, null, false);
		goat.snowStormEffect = Make("SnowStormEffect", world, null, false);
		goat.completeSnowEffect = Make("CompleteSnowEffect", world, null, false);
		Clips(goat);

		Props("Tree", 5);
		Props("Car", 3);
		Props("Signboard", 12);
		Props("Container", 20);
		Props("Streetlight", 20);
		for (int i = 0; i < 20; i++)
			Prop("Hydrant", "Water").gameObject.AddComponent<AudioSource>();
		Prop("Barrel6", "Water");
		Prop("Carrot1", "Explosion");
		Prop("Pumpkin2", "Explosion");
		Prop("Shrooms1");
		Prop("football");
		Prop("Plane_Parked");
		Prop("Grill");
		// Setting tag through the returned ObjectScript tags its GameObject.
		Prop("Metal_Fance1").tag = "MetalFence";
		Prop("Fence1");
		ObjectScript gasTank = Prop("Gas_Tank");
		// Barrel2 takes no grid spot and has no Rigidbody. It sits 3 units along x from the gas
		// tank, which in slot 89 is at (440, 0.5, 170), giving (443, 0.5, 170).
		Thing("Barrel2", gasTank.transform.position + new Vector3(3, 0, 0)).AddComponent<ObjectScript>().deathAnim = string.Empty;
		for (int i = 1; i <= 10; i++) {
			ObjectScript man = Prop("Male" + i);
			man.deathAnim = "death";
			// The men's animations loop and start on "walk".
			Anim(man.gameObject, "walk", "death").wrapMode = WrapMode.Loop;
			man.gameObject.animation.Play("walk");
		}
		ObjectScript ragdoll = Prop("MaleRagdoll1");
		// The ragdoll's collider is a trigger, so contacts with it go out as trigger messages.
		ragdoll.collider.isTrigger = true;
		Make("RagdollBone", ragdoll.transform).AddComponent<Rigidbody>();
		Anim(ragdoll.gameObject, "walk");
		ObjectScript falling = Prop("Billboard1");
		falling.fallingObject = true;
		Anim(falling.gameObject, "fall");
		Prop("HumanTarget").gameObject.AddComponent<HumanScript>();
		// Scenes 5 and 6 add no animals.
		if (scene == 1)
			Props("Dalmatian", 10);
		else if (scene == 2)
			for (int i = 1; i <= 25; i++)
				Prop("Monster Cat Bat " + i, "Effect");
		else if (scene == 3)
			Props("Mouse", 20);
		else if (scene == 4)
			Props("Tiger", 10);

		// The creatures take the next spots after the props.
		Creatures(game);
	}

	static void Creatures(GameController game)
	{
		GameObject trex = Thing("Trex1", NextSpot());
		trex.AddComponent<Rigidbody>();
		Anim(trex, "walk", "bite", "attack");
		trex.AddComponent<DinosourScript>();
		GameObject raptor = Thing("Raptor1", NextSpot());
		Anim(raptor, "walk", "bite", "attack");
		// The trex has a Rigidbody; the raptor has none and is set to the second dinosaur type.
		raptor.AddComponent<DinosourScript>().type = DinosourScript.DinosourType.kDinosour2;
		GameObject spider = Thing("Spider1", NextSpot());
		Anim(spider, "walk", "attack");
		spider.AddComponent<SpiderScript>();
		GameObject dog = Thing("DobermannLP", NextSpot());
		dog.AddComponent<Rigidbody>();
		dog.AddComponent<AudioSource>().clip = new AudioClip("bark", 1f);
		Anim(dog, "Run");
		dog.AddComponent<FriendScript>();

		GameObject gastaroid = Thing("Gastaroid", NextSpot());
		gastaroid.AddComponent<Rigidbody>();
		Anim(gastaroid, "run");
		// The controller keeps references to the gastaroid here and the rocket below.
		game.gastroid = gastaroid.AddComponent<Gastaroid>();
		GameObject rocket = Thing("Rocket", NextSpot());
		rocket.AddComponent<Rigidbody>().isKinematic = true;
		rocket.AddComponent<AudioSource>().clip = new AudioClip("launch", 3f);
		game.rocket = rocket.AddComponent<RocketScript>();
		// The rocket's fire starts inactive under the rocket.
		game.rocket.particle = Make("RocketFire", rocket.transform, null, false);
		Thing("ExplosiveBarrel", NextSpot()).AddComponent<ExplosiveScript>();

		GameObject plane = Thing("Plane1", NextSpot());
		// The plane gets a trigger collider, a gravity-free Rigidbody and a path at speed 8, but
		// its mover is not started here.
		plane.collider.isTrigger = true;
		plane.AddComponent<Rigidbody>().useGravity = false;
		plane.AddComponent<AudioSource>().clip = new AudioClip("engine", 2f);
		Path(plane, 8);
		plane.AddComponent<PlaneScript>();

		GameObject pallet = Thing("Pallet", NextSpot(), "PalletTag");
		pallet.layer = 13;
		// The pallet sits at height 0 instead of 0.5, with a flat 4 by 1 by 4 collider.
		pallet.transform.position = new Vector3(pallet.transform.position.x, 0, pallet.transform.position.z);
		((BoxCollider)pallet.collider).size = new Vector3(4, 1, 4);
		pallet.AddComponent<PalletScript>().movingPallet = true;
		// The helicopter flies 20 above its spot. Its path is made after the raise, so the
		// waypoints keep that height, and it starts only when Huey.Activate calls StartMove.
		GameObject heli = Thing("Huey1", NextSpot() + new Vector3(0, 20, 0));
		heli.AddComponent<AudioSource>().clip = new AudioClip("rotor", 5f);
		Path(heli, 10);
		GameObject pad = Thing("Helipad", NextSpot());
		// The helipad's PalletScript holds the Huey it calls.
		pad.AddComponent<PalletScript>().heli = heli.AddComponent<Huey>();

		game.trainGroup = Make("TrainGroup", world);
		GameObject train = Thing("Train1", NextSpot(), "Train");
		// The train is moved under TrainGroup after Thing has put it under World.
		train.transform.parent = game.trainGroup.transform;
		train.AddComponent<Rigidbody>();
		train.AddComponent<VehicleScript>();
		GameObject trainEnd = Thing("TrainEnd", NextSpot());
		trainEnd.collider.isTrigger = true;
		// checkTag matches the "Train" tag given to Train1.
		trainEnd.AddComponent<TrainEndScript>().checkTag = "Train";

		GameObject truck = Thing("Truck1", NextSpot());
		truck.collider.isTrigger = true;
		truck.AddComponent<Rigidbody>().useGravity = false;
		// Of the paths here, only the truck's is started at once.
		Path(truck, 6).StartMove();
		GameObject truckEnd = Thing("TruckEnd", NextSpot());
		truckEnd.collider.isTrigger = true;
		truckEnd.AddComponent<VehicleEndScript>();

		Thing("Smoke", NextSpot()).AddComponent<DestroyEffect>();
		GameObject houses = Thing("Houses", NextSpot());
		Make("HouseRoof", houses.transform).AddComponent<Renderer>();
		houses.AddComponent<EnableDisable>();
	}

	static hoMove Path(GameObject go, float speed)
	{
		hoMove mover = go.AddComponent<hoMove>();
		Vector3 p = go.transform.position;
		// Three waypoints: 50 along x, then 50 along z, then back to the start. Positions are read
		// now, so the object must be placed first. From (20, 0.5, 20) they are (70, 0.5, 20), (70,
		// 0.5, 70) and (20, 0.5, 20).
		mover.waypoints = new[] { p + new Vector3(50, 0, 0), p + new Vector3(50, 0, 50), p };
		mover.speed = speed;
		return mover;
	}
}
