/*
 * Checks the start-up path and what carries across starts. Boot creates a HostSession over a data
 * directory, optionally offline. Tests follow Title to Story or AreaMap; open the terms,
 * network-error and sign-in popups; save and reload progress; and recover lives over play time,
 * across a pause and while closed. Each test takes a new temp directory so its save stands alone;
 * booting again on the same path reads the earlier save.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
	static ApplicationManager App { get { return ApplicationManager.Instance; } }

	static string NewDataPath()
	{
		return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	}

	static HostSession Boot(string dataPath, bool offline = false)
	{
		HostSession session = new HostSession();
		session.Boot(dataPath, offline);
		return session;
	}

	/// <summary>A saved player who has read the opening story.</summary>
	static HostSession BootReturning(string dataPath, bool offline = false)
	{
		// The first boot writes a save, which is marked story-read and saved again. The second
		// boot, optionally offline, then starts as a returning player.
		Boot(dataPath);
		App.UserData.StoryDataList["Scenario_001"].IsRead = true;
		DataManager.SaveData();
		return Boot(dataPath, offline);
	}

	static bool TitleInput()
	{
		// Title takes input while its canvas raycaster is enabled; an open popup turns it off.
		return GameObject.Find("Canvas").GetComponent<GraphicRaycaster>().enabled;
	}

	[Fact]
	public void StartCreatesTheManagersAndANewPlayerAndOpensTitle()
	{
		Boot(NewDataPath());

		Assert.Equal("Title", EngineHost.ActiveSceneName);
		Assert.NotNull(GameObject.Find("ApplicationManager"));
		Assert.NotNull(GameObject.Find("TransitionManager"));
		Assert.NotNull(GameObject.Find("SoundManager"));
		Assert.True(App.IsFirstPlay);
		Assert.True(File.Exists(DataManager.FilePath));
	}

	[Fact]
	public void FirstPlayReadsTheOpeningStoryThenGoesToAreaMap()
	{
		HostSession session = Boot(NewDataPath());
		session.Execute("wait 2");
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 2");

		Assert.Equal("Story", EngineHost.ActiveSceneName);
		string shown = session.Show();
		Assert.Contains("Canvas/Title: Prologue", shown);
		Assert.Contains("Canvas/SubTitle: The journey begins", shown);
		UserData saved = DataManager.Load();
		Assert.True(saved.StoryDataList["Scenario_001"].IsRead);
		Assert.True(saved.StageDataList["Stage_1_01"].IsPlayable);
		// Baseline for achievement index 0, which must rise by one when the story is left.
		int steps = PlayGamesPlatform.Instance.GetSteps(AchievementTable.GetID(0));

		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 1");
		Assert.Equal(steps + 1, PlayGamesPlatform.Instance.GetSteps(AchievementTable.GetID(0)));
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
	}

	[Fact]
	public void ReturningPlayerSeesTheInterstitialThenGoesToAreaMap()
	{
		HostSession session = BootReturning(NewDataPath());
		string log = session.Execute("wait 2");

		// The log of the wait must contain the line the interstitial writes when it is shown.
		Assert.Contains("インターステイシャル表示", log);
		Assert.True(TitleInput());
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 2");
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
	}

	[Fact]
	public void OfflineOpensTheNetworkErrorWhoseButtonReloadsTitle()
	{
		HostSession session = Boot(NewDataPath(), offline: true);
		session.Execute("wait 2");
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 2");

		Assert.Equal("Title", EngineHost.ActiveSceneName);
		Assert.NotNull(GameObject.Find("Canvas/NetworkErrorPopup/Window"));
		// Kept so the reload can be checked: after Yes, Title is rebuilt.
		Title first = UnityEngine.Object.FindObjectOfType<Title>();

		session.Execute("tap Canvas/NetworkErrorPopup/Window/YesButton");
		session.Execute("wait 2");
		// Compared with == because Unity's equality treats a destroyed object as null, while
		// Assert.Null would see a live reference.
		Assert.True(first == null);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<Title>());
		// The directory is still new, so the reloaded Title still counts as a first play.
		Assert.True(App.IsFirstPlay);
	}

	[Fact]
	public void TermsOpenAndCloseGivingInputBack()
	{
		HostSession session = Boot(NewDataPath());
		session.Execute("wait 2");
		session.Execute("tap Canvas/TermsButton");
		session.Execute("wait 1");
		Assert.NotNull(GameObject.Find("Canvas/TermsPopup/Window"));
		Assert.False(TitleInput());

		session.Execute("tap Canvas/TermsPopup/Window/YesButton");
		session.Execute("wait 1");
		Assert.Null(GameObject.Find("Canvas/TermsPopup/Window"));
		Assert.True(TitleInput());
	}

	[Fact]
	public void LogoutShowsTheNoticeAndLoginSignsInAgain()
	{
		HostSession session = Boot(NewDataPath());
		session.Execute("wait 2");
		Assert.True(App.IsSignInGPGS);

		session.Execute("tap Canvas/LogoutButton");
		session.Execute("wait 1");
		Assert.False(App.IsSignInGPGS);
		Assert.Equal("You have signed out.", GameObject.Find("Canvas/InformationPopup/Window/Content").GetComponent<Text>().text);
		session.Execute("tap Canvas/InformationPopup/Window/YesButton");
		session.Execute("wait 1");
		Assert.True(TitleInput());
		Assert.NotNull(GameObject.Find("Canvas/LoginButton"));

		session.Execute("tap Canvas/LoginButton");
		session.Execute("wait 1");
		session.Execute("tap Canvas/LoginPopup/Window/YesButton");
		session.Execute("wait 1");
		Assert.True(App.IsSignInGPGS);
		Assert.NotNull(GameObject.Find("Canvas/LogoutButton"));
		Assert.True(TitleInput());
	}

	[Fact]
	public void ASecondStartFindsTheSavedProgress()
	{
		string path = NewDataPath();
		Boot(path);
		App.UserData.AddCoin(1234);
		App.UserData.CurrentCharacter = App.UserData.CharacterDataList["Character_02"];
		App.UserData.MapCameraPosition = new Vector2(5f, 7f);
		DataManager.SaveData();

		Boot(path);
		Assert.Equal(1234, App.UserData.Coin);
		Assert.Same(App.UserData.CharacterDataList["Character_02"], App.UserData.CurrentCharacter);
		Assert.Equal(7f, App.UserData.MapCameraPosition.y);
	}

	[Fact]
	public void LivesComeBackOverTimeWhilePlaying()
	{
		HostSession session = Boot(NewDataPath());
		App.UserData.SubtractLife();
		Assert.Equal(4, App.UserData.PlayerLife);

		// The timer is set to 3 seconds. After 1 second the life is still missing; after 2.5 the
		// life is back and, with lives full, the timer reads 0.
		App.UserData.LifeRecoveryTime = 3f;
		session.Execute("wait 1");
		Assert.Equal(4, App.UserData.PlayerLife);
		session.Execute("wait 1.5");
		Assert.Equal(5, App.UserData.PlayerLife);
		Assert.Equal(0f, App.UserData.LifeRecoveryTime);
	}

	[Fact]
	public void ResumeAfterAPauseGivesTheLivesOwed()
	{
		Boot(NewDataPath());
		App.UserData.SubtractLife();
		App.UserData.SubtractLife();

		EngineHost.Pause(true);
		// The pause start is moved 100 seconds back before resuming. No life comes back, so three
		// remain, and about 500 seconds are left on the timer.
		App.PauseStartTime = DateTime.Now.AddSeconds(-100).ToString();
		EngineHost.Pause(false);
		Assert.Equal(3, App.UserData.PlayerLife);
		Assert.InRange(App.UserData.LifeRecoveryTime, 498f, 501f);
	}

	[Fact]
	public void StartGivesTheLivesRecoveredWhileTheGameWasClosed()
	{
		string path = NewDataPath();
		Boot(path);
		App.UserData.PlayerLife = 2;
		App.UserData.LifeRecoveryTime = 600f;
		// With 600 seconds left and 1500 elapsed, the first life comes at 600, leaving 900. The
		// asserted four lives and about 300 seconds remaining fit a further 600-second step: 900 -
		// 600 = 300.
		App.UserData.ConsumedLifeTime = DateTime.Now.AddSeconds(-1500).ToString();
		DataManager.SaveData();

		Boot(path);
		Assert.Equal(4, App.UserData.PlayerLife);
		Assert.InRange(App.UserData.LifeRecoveryTime, 298f, 301f);
	}
}
