using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the scenes the program builds with its own typed commands.
/// </summary>
public class SceneTests {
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

	int Count(string text) { return Regex.Matches(output.ToString(), text).Count; }

	static bool Active(string name) { return GameObject.Find(name); }

	static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	static float X(string name) { return GameObject.Find(name).transform.localPosition.x; }

	[Fact]
	public void MenuMusicPlaysOnAcrossScenesFromOneAudioManager() {
		Do("load 1", "load 2", "load 0", "load 1");
		Assert.Equal(1, Count("sound MianBgm"));
		Assert.Single(Object.FindObjectsOfType<AudioManager>());
		Assert.True(AudioManager.Instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void MenuSniperShootsAfterShootTimeAndItsShellIsGoneAfterFiveSeconds() {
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
		PlayerPrefs.SetInt("Level3", 1);
		Do("load 1");
		Assert.False(Active("Page1/Level1/Lock"));
		Assert.True(Active("Page1/Level2/Lock"));
		Assert.False(Active("Page1/Level3/Lock"));
		Assert.False(Active("PreviousPage"));
		Do("click Level2");
		Assert.Equal(1, Application.loadedLevel);
		Do("click Level3");
		Assert.Equal(3, PlayerPrefs.GetInt("CurLevel", 0));
		Assert.Equal(2, Application.loadedLevel);
	}

	[Fact]
	public void NextAndPreviousMoveThePagesAndSwapTheArrowsWhenTheTweenEnds() {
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
		Do("wait 3.3");
		Assert.Equal("100%", Text("Percentage"));
		Assert.Equal(1f, GameObject.Find("Slider").GetComponent<UISlider>().value);
		Assert.Equal(2, Application.loadedLevel);
		Do("wait 0.1");
		Assert.Equal(3, Application.loadedLevel);
	}
}
