/*
 * Exercises the game's rules with xUnit: stars and unlocks, energy, mission goal texts, hit
 * bonuses and mission counting, the round clock and score, round lengths, the bomb limit, blocked
 * taps and locks, and prop physics. Each test sets fields on the shared Game controller, drives
 * the scene through Do command strings ("tap", "wait", "hit", "key"), and asserts on labels, found
 * objects and stored values. Waits run in real time, so their lengths and order decide what each
 * assertion sees.
 */
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ControllerProgressRules()
	{
		Game.envNumber = 1;
		Game.missionNumber = 2;
		// Stars keep the higher value: setting 3 and then 1 leaves 3 for mission 2, while mission
		// 3, never set, reads 0.
		Game.SetStars(3);
		Game.SetStars(1);
		Assert.Equal(3, Game.GetStars(2));
		Assert.Equal(0, Game.GetStars(3));

		// Mission 1 reads as unlocked without any call, and an unlock belongs to its env, since
		// switching envNumber to 2 hides mission 3 again.
		Assert.True(Game.IsMissionUnlocked(1));
		Assert.False(Game.IsMissionUnlocked(2));
		Game.UnlockMission(3);
		Assert.True(Game.IsMissionUnlocked(3));
		Game.envNumber = 2;
		Assert.False(Game.IsMissionUnlocked(3));

		// The level stays 1 at a total score of 999 and reaches 3 at 1501.
		Assert.Equal(1, Game.GetLevel());
		Game.SetTotalScore(999);
		Assert.Equal(1, Game.GetLevel());
		Game.SetTotalScore(1501);
		Assert.Equal(3, Game.GetLevel());

		// Both setters refuse a score of 0, and the high score stays 0.
		Assert.False(Game.SetScore(0));
		Assert.False(Game.SetHighScore(0));
		Assert.Equal(0, Game.GetHighScore());
	}

	[Fact]
	public void EnergyRules()
	{
		// A custom energy of 12 is capped, so the count reads 8.
		Game.SetCustomEnergy(12);
		Assert.Equal(8, Game.GetEnergyCount());
		Game.SetCustomEnergy(1);
		// DecreaseEnergy returns true when it spends the last unit and false at zero, where the
		// count stays 0.
		Assert.True(Game.DecreaseEnergy());
		Assert.Equal(0, Game.GetEnergyCount());
		Assert.False(Game.DecreaseEnergy());
		Assert.Equal(0, Game.GetEnergyCount());

		Game.refillTime = 1;
		Game.SetCustomEnergy(1);
		Thread.Sleep(2200);
		// The expected count uses GetTimeDiff read just before UpdateEnergy, so it holds whatever
		// the sleep yields; for example, passed 2 expects 3.
		int passed = Game.GetTimeDiff();
		Game.UpdateEnergy();
		Assert.Equal(1 + passed, Game.GetEnergyCount());
	}

	[Fact]
	public void EveryMissionsGoalCountStandsInItsText()
	{
		// Covers 4 envs by 12 missions, 48 cases; the goal is the second line of the mission info.
		for (int env = 1; env <= 4; env++)
			for (int mission = 1; mission <= 12; mission++) {
				Game.envNumber = env;
				Game.missionNumber = mission;
				string goal = Game.GetMissionInfo().Split('\n')[1];
				Assert.True(Game.GetMissionCount() > 0);
				// The first run of digits in the goal must equal the mission count, and the goal
				// is appended to both sides so a failure names it; goals without digits only need
				// a positive count.
				Match number = Regex.Match(goal, "[0-9]+");
				if (number.Success)
					Assert.Equal(number.Value + " in " + goal, Game.GetMissionCount() + " in " + goal);
			}
	}

	[Fact]
	public void HitTestsNamesInOrder()
	{
		// Scene 5 is tapped once before and once after SetVideoWatched(5), and only the second tap
		// is followed by the wait.
		Do("tap PlayButton", "tap Dino1Button", "tap Scene5Button");
		Game.SetVideoWatched(5);
		Do("tap Scene5Button", "wait 3.5");
		// Pairs each hit object's name with the bonus label it must show; for example
		// "Metal_Fance1" shows "Metal Fence + 5", and "StreetlightCopter" counts as Streetlight.
		string[,] table = {
			{ "Carrot9", "Carrot + 1" }, { "Car9", "Car + 10" }, { "StreetlightCopter", "Streetlight + 3" },
			{ "Metal_Fance1", "Metal Fence + 5" }, { "Fence9", "Fence + 2" }, { "Monster Cat Bat", "Cat Bat + 100" },
			{ "Gas_Tank2", "Gas Tank + 5" }, { "Cargo9", "Cargo + 2" }, { "Cart9", "Cart + 2" },
			{ "Road_Barrier9", "Road Barrier + 5" }
		};
		for (int i = 0; i < table.GetLength(0); i++) {
			Player.Hit(new GameObject(table[i, 0]));
			Assert.Equal(table[i, 1], Label("BonusLabel"));
		}
		// CityEffect4 appears only after the plain Streetlight9 hit, not after any hit in the
		// table.
		Assert.Null(Find("CityEffect4"));
		Player.Hit(new GameObject("Streetlight9"));
		Assert.NotNull(Find("CityEffect4"));

		int score = int.Parse(Label("ScoreLabel"));
		// After 1.1 s, hitting Tree1 with true adds 10 to the score, and no BonusLabel is left.
		Do("wait 1.1");
		Player.Hit(Find("Tree1"), true);
		Assert.Equal(score + 10, int.Parse(Label("ScoreLabel")));
		Assert.Null(Find("BonusLabel"));
	}

	[Fact]
	public void MissionProgressCountsEachObjectOnceExceptForPoints()
	{
		Game.isMissions = true;
		Game.dinoNumber = 1;
		Game.envNumber = 1;
		Game.missionNumber = 1;
		Game.StartGamePlay(1);
		// Signboard1 is hit twice, 1.1 s apart, yet counts once: 1/10.
		Do("wait 0.1", "tap MissionStartWindow", "wait 3.5", "hit Signboard1", "wait 1.1", "hit Signboard1");
		Assert.Equal("1/10", Label("CoinLabel"));

		Do("key Escape");
		Game.missionNumber = 9;
		Game.StartGamePlay(1);
		Do("wait 0.1", "tap MissionStartWindow", "wait 3.5");
		// Ten football hits fill the 1000 goal, so each hit counts again, and an eleventh hit
		// after the end window changes nothing.
		for (int i = 0; i < 10; i++)
			Player.Hit(Find("football"));
		Assert.Equal("1000/1000", Label("CoinLabel"));
		Assert.NotNull(Find("MissionEndWindow"));
		Player.Hit(Find("football"));
		Assert.Equal("1000/1000", Label("CoinLabel"));

		Do("key Escape");
		Game.missionNumber = 3;
		Game.StartGamePlay(1);
		Do("wait 0.1", "tap MissionStartWindow", "wait 3.5", "hit Streetlight1");
		Assert.Equal("1/30", Label("CoinLabel"));

		// A carrot is no car, and a streetlight no hydrant of "Street Repairs".
		foreach (int env in new[] { 1, 3 }) {
			Do("key Escape");
			Game.envNumber = env;
			// Env 1 runs mission 8 and env 3 runs mission 3.
			Game.missionNumber = env == 1 ? 8 : 3;
			Game.StartGamePlay(1);
			Do("wait 0.1", "tap MissionStartWindow", "wait 3.5", "hit Carrot1", "hit Streetlight2");
			Assert.StartsWith("0/", Label("CoinLabel"));
		}
	}

	[Fact]
	public void RoundClockAndScoreRules()
	{
		Play();
		GameController round = GameController.SharedController();
		// Zero and negative amounts leave the score label at "0".
		round.UpdateScore(0, "Nothing");
		round.UpdateScore(-5, "Less");
		Assert.Equal("0", Label("ScoreLabel"));
		// Seven DecreaseTime calls, one IncreaseTime and 1.1 s leave 00:28; 29 s more ends the
		// round, after which scoring is ignored.
		for (int i = 0; i < 7; i++)
			round.DecreaseTime();
		round.IncreaseTime();
		Do("wait 1.1");
		Assert.Equal("00:28", Label("TimeLabel"));
		Do("wait 29");
		Assert.NotNull(Find("GameOverBox"));
		round.UpdateScore(10, "Late");
		Assert.Equal("0", Label("ScoreLabel"));
	}

	[Fact]
	public void RoundLengthPerSceneModeAndPurchase()
	{
		Game.dinoNumber = 1;
		// The expected labels for scenes 1 to 6, indexed scene - 1.
		string[] expected = { "00:59", "01:59", "01:59", "03:59", "02:29", "02:29" };
		for (int scene = 1; scene <= 6; scene++) {
			Game.StartGamePlay(scene);
			Do("wait 0.1");
			Assert.Equal(expected[scene - 1], Label("TimeLabel"));
		}
		// Purchase 2 raises scene 6 by a minute, from 02:29 to 03:29, and mission mode shows
		// 02:30.
		Game.gameObject.SendMessage("CompletePurchase", 2);
		Game.StartGamePlay(6);
		Do("wait 0.1");
		Assert.Equal("03:29", Label("TimeLabel"));
		Game.isMissions = true;
		Game.envNumber = 1;
		Game.missionNumber = 1;
		Game.StartGamePlay(1);
		Do("wait 0.1");
		Assert.Equal("02:30", Label("TimeLabel"));
	}

	[Fact]
	public void BombsRunOutAfterDinoNumberTimesThree()
	{
		Play();
		// A yaw of 90 faces +x, so the bomb spawns 2 units along x at the same z.
		Player.transform.eulerAngles = new Vector3(0, 90, 0);
		Do("key B");
		Assert.Equal(Player.transform.position.x + 2, Find("goatBomb(Clone)").transform.position.x, 3);
		Assert.Equal(Player.transform.position.z, Find("goatBomb(Clone)").transform.position.z, 3);
		Do("wait 3.3");
		// The fourth press gets the limit message and the bomb count 0.
		for (int i = 0; i < 2; i++)
			Do("key B", "wait 3.3");
		Do("key B");
		Assert.Equal("Sorry, you only get\n3 per round", Label("CountingLabel"));
		Assert.Equal("0", Label("BombsLabel"));
	}

	[Fact]
	public void TapsAreBlockedAndLocksHold()
	{
		// The first PlayButton tap comes while a LoadingGroup exists, and it is repeated after
		// that group is destroyed.
		Object.Instantiate(Resources.Load("LoadingGroup"));
		Do("tap PlayButton");
		Object.Destroy(GameObject.FindWithTag("LoadingGroup"));
		Do("wait 0.1", "tap PlayButton");
		// A total score of 5000 still leaves dinos 3 to 5 locked, and each lock window is
		// dismissed by tapping it.
		Game.SetTotalScore(5000);
		foreach (string dino in new[] { "Dino3Button", "Dino4Button", "Dino5Button" }) {
			Do("tap " + dino);
			Assert.Equal("Level up to unlock this dinosaur!", WindowText());
			Do("tap Window", "wait 0.1");
		}
		// Tapping Scene3 stays in MapSelectScene with energy 8 and no window.
		Do("tap Dino2Button", "tap Scene3Button");
		Assert.Equal("MapSelectScene", Application.loadedLevelName);
		Assert.Equal(8, Game.GetEnergyCount());
		Assert.Null(WindowText());
		// A PauseButton tap 0.5 s into scene 1 opens no PausePanel.
		Do("tap Scene1Button", "wait 0.5", "tap PauseButton");
		Assert.Null(Find("PausePanel"));
		Do("key Escape", "tap PlayButton");
		Game.SetTotalScore(100000);
		Do("tap Dino5Button");
		Assert.NotNull(WindowText());
	}

	[Fact]
	public void PropsFallPushAndRenameOnce()
	{
		Play();
		// Billboard1 scores nothing at first and gives +5 only after Pond Billboard1 has been hit.
		Do("hit Billboard1");
		Assert.Equal("0", Label("ScoreLabel"));
		Do("hit Pond Billboard1", "wait 1.1", "hit Billboard1");
		Assert.Equal("Billboard + 5", Label("BonusLabel"));

		GameObject tree = Find("Tree2");
		Assert.Equal(RigidbodyConstraints.FreezeAll, tree.rigidbody.constraints);
		// The force source lies 1 unit toward -x, so after the blast the tree is unfrozen and
		// moves toward +x.
		tree.SendMessage("AddExplosionForce", tree.transform.position - new Vector3(1, 0, 0));
		Do("wait 0.5");
		Assert.Equal(RigidbodyConstraints.None, tree.rigidbody.constraints);
		float pushed = tree.rigidbody.velocity.x;
		Assert.True(pushed > 0);
		Do("wait 2");
		float settled = tree.rigidbody.velocity.x;
		// An equal x velocity at 2 s and 3 s means the tree has settled.
		Do("wait 1");
		Assert.Equal(settled, tree.rigidbody.velocity.x);

		Do("hit Hydrant", "wait 1.1");
		int score = int.Parse(Label("ScoreLabel"));
		// The Hydrant1 hit adds 2, and after 3.6 s no Water object remains while the hydrant
		// stays.
		Do("hit Hydrant1", "wait 3.6");
		Assert.Null(Find("Water"));
		Assert.NotNull(Find("Hydrant1"));
		Assert.Equal(score + 2, int.Parse(Label("ScoreLabel")));
	}
}
