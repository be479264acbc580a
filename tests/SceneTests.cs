/*
 * Each test rebuilds the game through Program.Setup in scene 0, types commands through Program.Do,
 * and checks printed output, which objects are active, label texts, saved ints and GameManager
 * state. Console output is captured so that sound lines can be counted by regular expression.
 * Saved ints, time scale and game mode are static, so the constructor resets them, and the shared
 * engine state is why parallel runs are turned off.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes the program builds with its own typed commands.
/// </summary>
public class SceneTests {
	/// <summary>
	/// xUnit makes a new instance per test, so each test counts only its own output.
	/// </summary>
	StringWriter output = new StringWriter();

	public SceneTests() {
		System.Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		GameManager.CurrentMode = GameManager.GameMode.Level;
		Program.Setup();
		AudioManager.Instance.Stop();
	}

	static void Do(params string[] commands) {
		foreach (string command in commands)
			Program.Do(command);
	}

	/// <summary>
	/// Counts regex matches in all output so far; sound Shot\s+sound Bolt counts a shot line
	/// followed directly by a bolt line.
	/// </summary>
	int Count(string text) { return Regex.Matches(output.ToString(), text).Count; }

	/// <summary>
	/// True only for an active object still in the scene, through the bool conversion of Find's
	/// result.
	/// </summary>
	static bool Active(string name) { return GameObject.Find(name); }

	static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	static GameManager Game { get { return GameManager.instance; } }

	static float Life { get { return GameObject.Find("LifeBar_Top").GetComponent<UISprite>().fillAmount; } }

	static float X(string name) { return GameObject.Find(name).transform.localPosition.x; }

	[Fact]
	public void MenuMusicPlaysOnAcrossScenesFromOneAudioManager() {
		// Scenes 1 and 2 are passed through and the menu is loaded again, yet the menu music must
		// sound only once and a single AudioManager must remain.
		Do("load 1", "load 2", "load 0", "load 1");
		Assert.Equal(1, Count("sound MianBgm"));
		Assert.Single(Object.FindObjectsOfType<AudioManager>());
		Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MenuSniperShootsAfterShootTimeAndItsShellIsGoneAfterFiveSeconds() {
		// At 30 frames a second, 9.8 s is 294 frames and 0.3 s adds 9 more, so the shot must fall
		// in between; the later 5.1 s outlasts the shell's five seconds.
		Do("wait 9.8");
		Assert.Equal(0, Count("sound Shot"));
		Do("wait 0.3");
		Assert.Equal(1, Count("sound Shot\\s+sound Bolt"));
		Assert.True(Active("Sniper/Muzzle/Flash"));
		Assert.NotEqual(0, GameObject.Find("Shell").GetComponent<Rigidbody>().velocity.magnitude);
		Do("wait 5.1");
		Assert.False(Active("Shell"));
	}

	[Fact]
	public void LevelSelectShowsSavedLocksAndOpensOnlyUnlockedLevels() {
		// Saved before the load so that the scene can read it; level 3 is unlocked but level 2 is
		// not.
		PlayerPrefs.SetInt("Level3", 1);
		Do("load 1");
		Assert.False(Active("Page1/Level1/Lock"));
		Assert.True(Active("Page1/Level2/Lock"));
		Assert.False(Active("Page1/Level3/Lock"));
		Assert.False(Active("PreviousPage"));
		// Clicking the locked level leaves the scene at 1, while the unlocked one stores 3 as
		// CurLevel and goes to loading.
		Do("click Level2");
		Assert.Equal(1, Application.loadedLevel);
		Do("click Level3");
		Assert.Equal(3, PlayerPrefs.GetInt("CurLevel", 0));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void NextAndPreviousMoveThePagesAndSwapTheArrowsWhenTheTweenEnds() {
		// 1.3 s is 39 frames, still inside the tween, when both arrows are hidden; 0.3 s more ends
		// it, with Page1 one width to the left and Page2 where Page1 was.
		Do("load 1", "click NextPage", "wait 1.3");
		Assert.False(Active("NextPage") || Active("PreviousPage"));
		Do("wait 0.3");
		Assert.Equal(new[] { -1280f, -8 }, new[] { X("Page1"), X("Page2") });
		Assert.True(Active("PreviousPage"));
		Do("click PreviousPage", "wait 1.6");
		Assert.Equal(new[] { -8f, 1280 }, new[] { X("Page1"), X("Page2") });
		Assert.True(Active("NextPage"));
		Assert.False(Active("PreviousPage"));
	}

	[Fact]
	public void EscapeAndBackReturnToTheMenu() {
		// Do runs one frame, and wait 0.04 rounds to one more, enough for the menu load to take
		// place.
		Do("load 1", "key Escape", "wait 0.04");
		Assert.Equal(0, Application.loadedLevel);
		Do("load 1", "click Back", "wait 0.04");
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void LoadingShowsOneTipAndCountsToAHundredBeforeTheGame() {
		Do("load 2");
		Assert.Single(new[] { "Tip1", "Tip2", "Tip3" }, Active);
		Assert.Equal("1%", Text("Percentage"));
		// 3.3 s is 99 frames; the scene is still 2 until the next 0.1 s.
		Do("wait 3.3");
		Assert.Equal("100%", Text("Percentage"));
		Assert.Equal(1f, GameObject.Find("Slider").GetComponent<UISlider>().value);
		Assert.Equal(2, Application.loadedLevel);
		Do("wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
	}

	[Fact]
	public void LevelModeWaitsBehindTheTipUntilTheStartButton() {
		Do("load 3", "wait 2");
		Assert.True(Active("TipPlane"));
		Assert.Equal(60, Game._CurTime);
		Do("click Start", "wait 2.1");
		Assert.False(Active("TipPlane"));
		Assert.True(Active("GamePlane"));
		Assert.Equal(58, Game._CurTime);
	}

	[Fact]
	public void MeetingTheGoalsWinsKeepsTheBestScoreAndUnlocksTheNextLevel() {
		// Car 100, barrel 50 and the crate its explosion destroys 50 make the 200 goal; the first
		// level's best goes under BestScoreLevel0 and Level2 is unlocked.
		Do("load 3", "click Start", "hit Car 10", "hit Barrel 100", "wait 1.1");
		Assert.Equal("SUCCESS", Text("Title"));
		Assert.Equal(new[] { "00 : 59", "0 / 0", "200", "200" }, new[] { "Time", "Kills", "Score", "Best" }.Select(n => Text(n + "Value")));
		Assert.Equal(200, PlayerPrefs.GetInt("BestScoreLevel0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("Level2", 0));
		Assert.Equal(2, PlayerPrefs.GetInt("CurLevel", 0));
		Assert.True(Active("Next"));
		Assert.False(Active("Restart"));
		// Replaying as level 20 with a stored best of 500, the lower 200 keeps 500 as best, and
		// there is no Next after the last level.
		PlayerPrefs.SetInt("CurLevel", 20);
		PlayerPrefs.SetInt("BestScoreLevel19", 500);
		Do("load 3", "click Start", "hit Car 10", "hit Barrel 100", "wait 1.1");
		Assert.Equal("SUCCESS", Text("Title"));
		Assert.Equal("500", Text("BestValue"));
		Assert.False(Active("Next"));
		Assert.Equal(20, PlayerPrefs.GetInt("CurLevel", 0));
	}

	[Fact]
	public void TimeRunningOutOffersOneReviveThenFails() {
		Do("load 3", "click Start");
		Game.HurtPlayer(30);
		Do("wait 63");
		Assert.True(Active("Revive"));
		Assert.Equal(0, Time.timeScale);
		Do("click Revive");
		Assert.Equal(30, Game._CurTime);
		Assert.Equal(100, Game.HeroHP);
		Assert.Equal(1, Life);
		Do("wait 33");
		Assert.False(Active("Revive"));
		Assert.Equal("FAILED", Text("Title"));
		Assert.True(Active("Restart"));
		Assert.False(Active("Next"));
	}

	[Fact]
	public void ChallengeCountsItsOwnTimeDownWithoutGoalsAndSurvivalCountsUp() {
		Do("mode Challenge", "load 3", "hit Car 10", "hit Barrel 100", "wait 2.1");
		Assert.False(Active("TipPlane"));
		Assert.Equal(88, Game._CurTime);
		Assert.False(Active("OverPlane"));
		Do("mode Survival", "load 3", "wait 2.1");
		Assert.Equal(3, Game._CurTime);
		Game.HurtPlayer(100);
		Do("click Revive");
		Assert.Equal(3, Game._CurTime);
	}

	[Fact]
	public void HurtLowersTheLifeBarAndOpensTheReviveAtZeroThenIsIgnored() {
		Do("load 3", "click Start");
		// 40 damage of 100 leaves the bar at 0.6; 70 more floors it at 0 and opens the revive, and
		// a further hurt is ignored, so the hurt sound count stays at two.
		Game.HurtPlayer(40);
		Assert.Equal(0.6f, Life);
		Assert.Equal(1, Count("sound Hurt"));
		Assert.True(Active("GamePlane/Hurt"));
		Do("wait 0.6");
		Assert.False(Active("GamePlane/Hurt"));
		Game.HurtPlayer(70);
		Assert.Equal(0, Life);
		Assert.True(Active("Revive"));
		Game.HurtPlayer(10);
		Assert.Equal(2, Count("sound Hurt"));
	}

	[Fact]
	public void KillingAnEnemyScoresAndKillingAHostageFails() {
		Do("load 3", "click Start");
		Game.KillEnemy(30);
		Assert.Equal(1, Game.KillEnemyNum);
		Assert.Equal(30, Game._CurScore);
		Game.KillHostage();
		Assert.True(Active("Revive"));
		Do("click Revive");
		Game.KillHostage();
		Assert.Equal("FAILED", Text("Title"));
		Assert.Equal("1 / 0", Text("KillsValue"));
	}

	[Fact]
	public void AHitCarScoresCountsAndIsGoneAfterATenthOfASecond() {
		Do("load 3", "click Start", "hit Car 10");
		Assert.Equal(1, Game.DestroyCarsNum);
		Assert.Equal(100, Game._CurScore);
		Assert.Equal(1, Count("sound CarHit"));
		Assert.True(Active("Car"));
		Do("wait 0.1");
		Assert.False(Active("Car"));
	}

	[Fact]
	public void ADestructibleDiesOnceAndItsExplosionDamagesAndPushesWhatIsNear() {
		// 60 damage leaves the crate standing, so nothing scores; the barrel's first 100 scores
		// its 50 and the crate's 50 through the explosion, and the second call adds nothing.
		Do("load 3", "click Start", "hit Crate 60");
		Assert.Equal(0, Game._CurScore);
		Rigidbody crate = GameObject.Find("Crate").GetComponent<Rigidbody>();
		Assets.Scripts.SWAT.SWAT_Status barrel = GameObject.Find("Barrel").GetComponent<Assets.Scripts.SWAT.SWAT_Status>();
		barrel.ApplyDamage(100);
		barrel.ApplyDamage(100);
		Assert.Equal(100, Game._CurScore);
		Assert.NotEqual(0, crate.velocity.magnitude);
		Do("wait 0.1");
		Assert.False(Active("Crate") || Active("Barrel"));
	}

	[Fact]
	public void TheGunKeepsOnlyItsXRotation() {
		Do("load 3");
		Transform gun = GameObject.Find("Gun").transform;
		// One frame is enough for the gun's script to reset y and z.
		gun.localEulerAngles = new Vector3(10, 20, 30);
		Do("wait 0.04");
		Assert.Equal(new Vector3(10, 0, 0), gun.localEulerAngles);
	}
}
