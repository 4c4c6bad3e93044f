/*
 * Drives the area map end to end through HostSession text commands (tap, wait) and checks the
 * outcome through TransitionMap states, scene names, UI text and saved data. Each test builds its
 * own save in a new temp folder with ToMap, but all of them read the engine's static singletons
 * such as ApplicationManager.Instance and TransitionManager.Instance. Most taps go through Tap,
 * which adds a wait so that enter and exit animations finish before the next assert. A tap whose
 * output contains "not reached" is how the tests tell that input was blocked.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AreaMapTests
{
	/// <summary>
	/// Prefix of the stage list entries. Callers append a two-digit index, so Items +
	/// "02/Root/Base" is the button of the second entry.
	/// </summary>
	const string Items = "StageSelectWindow/Canvas/Window/Scroll/Content/Item_";

	static ApplicationManager App { get { return ApplicationManager.Instance; } }
	static TransitionMap Map { get { return TransitionManager.Instance.TransitionMap; } }

	/// <summary>
	/// A returning player (opening read, Stage_1_01 playable, plus setup) taps the title into the area map;
	/// flags runs after the second boot, as a scene before the map would set TransitionManager.
	/// </summary>
	static HostSession ToMap(Action<UserData> setup = null, Action flags = null)
	{
		// A new GUID folder on each call gives every test an empty save location.
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// This first boot only creates the user data that is edited below. The second Boot on the
		// same path then starts as a returning player.
		new HostSession().Boot(path);
		App.UserData.StoryDataList["Scenario_001"].IsRead = true;
		App.UserData.StageDataList["Stage_1_01"].IsPlayable = true;
		if (setup != null) setup(App.UserData);
		// Writes the edited data to disk so that the next Boot on this path starts from it.
		DataManager.SaveData();

		HostSession session = new HostSession();
		session.Boot(path);
		// Runs after loading but before the title tap, so any TransitionManager flags are already
		// set when the area map starts.
		if (flags != null) flags();
		session.Execute("wait 2");
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 3");
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
		return session;
	}

	static GameObject Find(string path) { return GameObject.Find(path); }
	static string Text(string path) { return Find(path).GetComponent<Text>().text; }
	static bool Interactable(string path) { return Find(path).GetComponent<Selectable>().interactable; }
	/// <summary>A tap, then time for the enter or exit animation it starts.</summary>
	static bool Tap(HostSession session, string path)
	{
		// Execute returns the command's output. A tap that hits nothing, or hits something that is
		// blocked, reports "not reached", and callers assert on this to show whether input is
		// accepted.
		bool reached = !session.Execute("tap " + path).Contains("not reached");
		session.Execute("wait 0.5");
		return reached;
	}

	[Fact]
	public void AreaTapsSelectThenOpenStageSelectAndUnreleasedAreasDoNothing()
	{
		// Area_02 is released and Button_3's area is not, so tapping Button_3 must leave the state
		// at AreaSelect.
		HostSession s = ToMap(u => u.AreaDataList["Area_02"].IsRelased = true);
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);

		Tap(s, "AreaSelectCanvas/Button_3/Button");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
		// The first tap on a released area leaves the state at AreaSelect. The second tap on the
		// same button opens that area's stage list.
		Tap(s, "AreaSelectCanvas/Button_2/Button");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
		Assert.True(Find("AreaSelectCanvas/Button_1/CurrentEffect").activeSelf);

		Tap(s, "AreaSelectCanvas/Button_2/Button");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		Assert.Equal(2, StageManager.Instance.AreaID);
		Assert.Equal(20, GameObject.Find("StageSelectWindow").GetComponent<StageSelectController>().ContentList.FindAll(t => t.gameObject.activeSelf).Count);
		Assert.Equal("Stage 2-1", Text(Items + "01/Root/Base/Text"));
		// Only Stage_1_01 was made playable, so the first entry of area 2 is listed but cannot be
		// pressed.
		Assert.False(Interactable(Items + "01/Root/Base"));
	}

	[Fact]
	public void StageOpensConfirmPlayNoReturnsYesLoadsMainGame()
	{
		// Stage_1_01 is cleared with rank 4 and Stage_1_02 is playable. Stage_1_03 stays locked,
		// which the check on item 03 confirms.
		HostSession s = ToMap(u => { u.StageDataList["Stage_1_01"].IsClear = true; u.StageDataList["Stage_1_01"].ClearRank = 4; u.StageDataList["Stage_1_02"].IsPlayable = true; });
		Tap(s, "AreaSelectCanvas/Button_1/Button");
		Assert.Equal("4", Text(Items + "01/Root/Base/Rank"));
		// A cleared stage has no Skip node, so Find returns null.
		Assert.Null(Find(Items + "01/Root/Skip"));
		Assert.False(Interactable(Items + "03/Root/Base"));

		Tap(s, Items + "02/Root/Base");
		Assert.Equal(TransitionMap.Status.OpenConfirmPlay, Map.State);
		Assert.Equal("Play stage 1-2?", Text("ConfirmPlayPopup/Window/Content"));
		Tap(s, "ConfirmPlayPopup/Window/NoButton");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		Assert.False(Find("ConfirmPlayPopup/Window") != null);

		Tap(s, Items + "02/Root/Base");
		Tap(s, "ConfirmPlayPopup/Window/YesButton");
		// The extra wait gives the scene load time to finish after the Yes animation.
		s.Execute("wait 1");
		Assert.Equal("MainGame", EngineHost.ActiveSceneName);
		Assert.Equal(1, StageManager.Instance.AreaID);
		Assert.Equal(2, StageManager.Instance.StageID);
	}

	[Fact]
	public void ReleasedStoryEntryReadsTheStoryInTheStoryScene()
	{
		HostSession s = ToMap(u => u.StoryDataList["Scenario_002"].IsRelased = true);
		Tap(s, "AreaSelectCanvas/Button_1/Button");
		// With Scenario_002 released, the list entry at ContentList index 21 is expected to be
		// inactive, while item 11 opens the story.
		Assert.False(Find("StageSelectWindow").GetComponent<StageSelectController>().ContentList[21].gameObject.activeSelf);

		Tap(s, Items + "11/Root/Base");
		s.Execute("wait 1");
		Assert.Equal("Story", EngineHost.ActiveSceneName);
		Assert.Equal("Scenario_002", App.CurrentMainStoryData.ScenarioID);
		// Reading the story from item 11 is expected to also make Stage_1_11 playable.
		Assert.True(App.UserData.StageDataList["Stage_1_11"].IsPlayable);
	}

	[Fact]
	public void BackFromClearShowsItemPopupsInOrderThenGivesInputBack()
	{
		HostSession s = ToMap(null, () =>
		{
			TransitionManager t = TransitionManager.Instance;
			t.IsTransitionFromAreaMap = t.IsMaxLifeUp = t.IsReleaseCharaStory = t.IsClearRank5 = true;
			// This scroll offset is checked at the end, after the popups, as the restored content
			// position.
			t.StageSelectContentPosition = 300f;
		});
		// The popups are expected in this order. Each one is matched by its opening words with
		// StartsWith.
		string[] words = { "Your maximum lives went up by one!", "A new story of", "First rank 5 clear!" };
		foreach (string word in words)
		{
			s.Execute("wait 1");
			Assert.StartsWith(word, Text("ItemGetPopup/Window/Content"));
			// While any popup is open, the stage window's raycaster is off, so the list cannot be
			// tapped. The header tap after the last popup shows that input comes back.
			Assert.False(Find("StageSelectWindow/Canvas").GetComponent<GraphicRaycaster>().enabled);
			Tap(s, "ItemGetPopup/Window/YesButton");
		}
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		Assert.Null(Find("ItemGetPopup/Window"));
		Assert.True(Tap(s, "HeaderCanvas/CharacterButton"));
		// DataManager.Load reads the saved file, so this checks that the flag was written to disk
		// and not only set in memory.
		Assert.True(DataManager.Load().IsFirstClearRank5);
		Assert.Equal(300f, Find("StageSelectWindow/Canvas/Window/Scroll/Content").transform.localPosition.y);
	}

	[Fact]
	public void FirstRank5ThenReviewWhoseYesOpensTheStore()
	{
		HostSession s = ToMap(null, () =>
		{
			TransitionManager t = TransitionManager.Instance;
			t.IsTransitionFromAreaMap = t.IsClearRank5 = t.IsShowReview = true;
		});
		s.Execute("wait 1");
		Tap(s, "ItemGetPopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.Review, Map.State);
		Assert.Contains("market://", s.Execute("tap ReviewPopup/Window/YesButton"));
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		Assert.True(DataManager.Load().IsShowReview);
	}

	[Fact]
	public void AreaReleaseFocusesTheCameraReleasesTheIconAndUnlocksACharacter()
	{
		HostSession s = ToMap(u => u.AreaDataList["Area_02"].IsRelased = true, () =>
		{
			TransitionManager t = TransitionManager.Instance;
			t.IsTransitionFromAreaMap = t.IsNewAreaReleased = t.IsUnlockCharacter = true;
			// ReleaseAreaID 1 is checked against Button_2, whose y position the camera is expected
			// to match after the focus.
			t.ReleaseAreaID = 1;
		});
		s.Execute("wait 5");
		Assert.Equal(Find("AreaSelectCanvas/Button_2").transform.localPosition.y, Find("MapCamera").transform.localPosition.y);
		Assert.True(Find("AreaSelectCanvas/Button_2/ReleaseEffect").activeSelf);
		Assert.NotNull(Find("CharacterUnlockPopup/Window"));
		Assert.False(TransitionManager.Instance.IsNewAreaReleased);

		// No tap is made here. The release sequence is expected to end back in AreaSelect on its
		// own.
		s.Execute("wait 4");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
	}

	[Fact]
	public void SkipTakesItsPriceOrGoesToCoinShortage()
	{
		// Worked through: 1999 coins minus the 1000-coin skip leaves 999. The second skip still
		// costs 1000, so the shortage popup asks for 1 more coin.
		HostSession s = ToMap(u => u.FreeCoin = 1999);
		Tap(s, "AreaSelectCanvas/Button_1/Button");
		Tap(s, Items + "01/Root/Skip");
		Assert.Equal("Skip this stage for 1000 coins?", Text("StageSkipPopup/Window/Content"));
		Tap(s, "StageSkipPopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		Assert.Equal(999, DataManager.Load().Coin);
		Assert.True(App.UserData.StageDataList["Stage_1_01"].IsSkip);
		Assert.True(Interactable(Items + "02/Root/Base"));
		Assert.Null(Find(Items + "01/Root/Skip"));

		Tap(s, Items + "02/Root/Skip");
		Tap(s, "StageSkipPopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.CoinShortage, Map.State);
		Assert.Equal("You need 1 more coins.", Text("CoinShortagePopup/Window/Content"));
		Tap(s, "CoinShortagePopup/Window/NoButton");
		s.Execute("wait 1");
		// No on the shortage popup goes back to the skip popup, not to the stage list.
		Assert.Equal(TransitionMap.Status.StageSkip, Map.State);
		// Yes leads to the store stand-in, which buys nothing; its close returns to the stage skip, which takes taps again.
		Tap(s, "StageSkipPopup/Window/YesButton");
		Tap(s, "CoinShortagePopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.Store, Map.State);
		Tap(s, "StorePopup/Window/CloseButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.StageSkip, Map.State);
		Tap(s, "StageSkipPopup/Window/NoButton");
		s.Execute("wait 1");
		Assert.Equal(TransitionMap.Status.StageSelect, Map.State);
		// Closing the store bought nothing, so the second stage stays unskipped and the coin count
		// stays at 999.
		Assert.False(App.UserData.StageDataList["Stage_1_02"].IsSkip);
		Assert.Equal(999, App.UserData.Coin);
	}

	[Fact]
	public void SubStoryListReadsAReleasedSubStoryAndComesBackToIt()
	{
		HostSession s = ToMap(u => u.SubStoryDataList["SubScenario_01_001"].IsRelased = true);
		Tap(s, "HeaderCanvas/CharacterButton");
		Tap(s, "CharacterSelectPopup/Window/SubStoryButton");
		Assert.Equal(TransitionMap.Status.SubStory, Map.State);
		Assert.Equal("Talk 1-1", Text("SubStoryPopup/Window/SubStoryButton_1/Text"));
		Assert.False(Interactable("SubStoryPopup/Window/SubStoryButton_2"));

		Tap(s, "SubStoryPopup/Window/SubStoryButton_1");
		s.Execute("wait 1");
		Assert.Equal("Story", EngineHost.ActiveSceneName);
		Assert.Equal("SubScenario_01_001", App.CurrentSubStoryData.ScenarioID);

		// Tapping the screen in the Story scene leaves it. The map is expected to reopen in the
		// SubStory state with its popup shown.
		Tap(s, "Canvas/ScreenButton");
		s.Execute("wait 3");
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
		Assert.Equal(TransitionMap.Status.SubStory, Map.State);
		Assert.NotNull(Find("SubStoryPopup/Window"));
		Tap(s, "SubStoryPopup/Window/CloseButton");
		Assert.Equal(TransitionMap.Status.CharacterSelect, Map.State);
		Tap(s, "CharacterSelectPopup/Window/CloseButton");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
		// Tap returns true only if the area button took the tap, which proves both popups gave
		// input back.
		Assert.True(Tap(s, "AreaSelectCanvas/Button_1/Button"));
	}

	[Fact]
	public void OptionSwitchesAreSavedAndHeardAndHelpReturnsToTheMap()
	{
		HostSession s = ToMap();
		Tap(s, "OptionCanvas/OptionButton");
		Assert.Equal(TransitionMap.Status.Option, Map.State);
		Tap(s, "OptionCanvas/Menu/BGMButton");
		Tap(s, "OptionCanvas/Menu/SEButton");
		// Load checks that the switches were saved, and the AudioSource mute checks that the sound
		// manager heard them.
		Assert.True(DataManager.Load().IsMuteBGM);
		Assert.True(DataManager.Load().IsMuteSE);
		Assert.True(SoundManager.Instance.GetComponent<AudioSource>().mute);

		Tap(s, "OptionCanvas/Menu/HelpButton");
		Assert.Equal(TransitionMap.Status.Help, Map.State);
		// While Help is open, the header button is blocked, so Tap returns false.
		Assert.False(Tap(s, "HeaderCanvas/CharacterButton"));
		Tap(s, "HelpPopup/Window/EnemyListButton");
		Assert.NotNull(Find("HelpEnemyListPopup/Window"));
		Tap(s, "HelpEnemyListPopup/Window/CloseButton");
		// Signing out first makes the achievement button open the login notice. Choosing No there
		// leaves the player signed out.
		App.GPGS_SignOut();
		Tap(s, "HelpPopup/Window/AchievementButton");
		Assert.NotNull(Find("LoginNoticePopup/Window"));
		Assert.True(Tap(s, "LoginNoticePopup/Window/NoButton"));
		Assert.Null(Find("LoginNoticePopup/Window"));
		Assert.False(App.IsSignInGPGS);
		Tap(s, "HelpPopup/Window/CloseButton");
		Assert.Equal(TransitionMap.Status.AreaSelect, Map.State);
		Assert.True(Tap(s, "HeaderCanvas/CharacterButton"));
	}
}
