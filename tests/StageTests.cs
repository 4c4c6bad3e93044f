/*
 * Plays whole stages through MainGame: clearing, piece control, running out of pieces, deaths,
 * lives, the game-over and life popups, pause and retire, the tutorial and the clear rank. Play
 * boots a fresh save, optionally registers a JSON layout as the stage resource, sets area and
 * stage, loads MainGame and waits two seconds. RunUntil steps frames until a condition holds, and
 * Dispose quits the host after each test.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StageTests : IDisposable
{
	/// <summary>Quitting destroys the scene, so MainGame leaves the static player events.</summary>
	public void Dispose()
	{
		EngineHost.Quit();
	}

	static UserData User { get { return ApplicationManager.Instance.UserData; } }
	static PlayerController Player { get { return PlayerManager.Instance.PlayerController; } }

	/// <summary>A stage layout: the given rows at the bottom of the 22-row grid.</summary>
	static string Layout(int playerX, int playerY, int goalX, int goalY, int[] pieces, params string[] bottomRows)
	{
		StageJsonData data = new StageJsonData();
		// playerX is a 1-based column and is stored one less: column 1 becomes 0.
		data.playerPositionX = playerX - 1;
		data.playerPositionY = playerY;
		data.goalX = goalX;
		data.goalY = goalY;
		data.pieces = pieces;
		// Empty rows pad the top so the given rows end at the bottom. Three rows give 19 empty
		// ones, then rows 19, 20 and 21.
		data.map = Enumerable.Repeat(new string('0', 17), 22 - bottomRows.Length).Concat(bottomRows).ToArray();
		return JsonUtility.ToJson(data);
	}

	const string Floor = "11111111111111111";
	/// <summary>Two of these rows over the floor box a player standing in column 1.</summary>
	const string Box = "10100000000000000";

	/// <summary>Boots, then loads MainGame on the stage (its layout replaced when given) and waits for the start.</summary>
	static HostSession Play(int area, int stage, string layout = null)
	{
		HostSession session = new HostSession();
		session.Boot(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		if (layout != null)
		{
			// The name is zero-padded to two digits: area 1, stage 4 gives "Stage/Stage_1_04".
			EngineHost.RegisterResource(string.Format("Stage/Stage_{0}_{1:00}", area, stage), new TextAsset(layout));
		}
		StageManager.Instance.AreaID = area;
		StageManager.Instance.StageID = stage;
		SceneManager.LoadScene("MainGame");
		session.Execute("wait 2");
		return session;
	}

	/// <summary>The next movie interstitial (shown on the fourth game over or retire) fails to play.</summary>
	static void InterstitialFailsOnTheNextEnd()
	{
		// Three recorded game overs make the next end the fourth, when the interstitial is shown.
		User.GameOverCount = 3;
		GameObject.Find("AdfurikunMovieInterstitialUtility").GetComponent<AdfurikunMovieInterstitialUtility>().failsToPlay = true;
	}

	/// <summary>Frames until the condition holds (at most the given seconds).</summary>
	static void RunUntil(Func<bool> condition, float seconds)
	{
		// Time is counted by Time.deltaTime, so the limit is game time, not wall time. At the
		// limit the loop returns without failing.
		for (float t = 0f; t < seconds && !condition(); t += Time.deltaTime)
		{
			EngineHost.Step();
		}
	}

	[Fact]
	public void ClearShowsResultAndMapHasTheNextStage()
	{
		// With no layout, the stage plays from its own resource.
		HostSession s = Play(1, 4);
		s.Execute("flick down");
		s.Execute("flick down");
		RunUntil(() => StageManager.Instance.IsStageClear, 30f);
		s.Execute("wait 1");

		Assert.Contains("button: ResultPopup/OkButton", s.Show());
		// A quick clear earns rank 5, the top of the scale in ClearRankFollowsThePlayTime.
		Assert.Equal(5, StageManager.Instance.CalculationClearRank());
		s.Execute("tap ResultPopup/OkButton");
		s.Execute("wait 2");
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
		Assert.True(User.StageDataList["Stage_1_04"].IsClear);
		Assert.True(User.StageDataList["Stage_1_05"].IsPlayable);
		Assert.Equal(1, User.GameClearCount);
	}

	[Fact]
	public void FlicksMoveAndDropThePieceWhichLandsAndTheNextComes()
	{
		// Two pieces: ID 0 first and ID 2 next. The player is boxed at column 1 with the goal at
		// column 15 on the same row.
		Play(1, 4, Layout(1, 20, 15, 20, new[] { 0, 2 }, Box, Box, Floor));
		Assert.Equal(2, OperationBlockManager.Instance.NextBlockID);
		PieceController first = OperationBlockManager.Instance.PieceController;
		float x = first.transform.localPosition.x;
		// A session that is not booted still sends commands to the running host.
		HostSession s = new HostSession();
		s.Execute("flick right");
		// One right flick moves the piece exactly one 72-unit column.
		Assert.Equal(x + 72f, first.transform.localPosition.x);
		s.Execute("flick down");
		s.Execute("flick down");
		s.Execute("wait 1");

		Assert.NotNull(StageManager.PlacementBlockData[9, 20]);
		Assert.NotSame(first, OperationBlockManager.Instance.PieceController);
		// With both pieces used, the next ID is -1.
		Assert.Equal(-1, OperationBlockManager.Instance.NextBlockID);
	}

	[Fact]
	public void UsingUpThePiecesTakesALifeAndOpensGameOver()
	{
		HostSession s = Play(1, 4, Layout(1, 20, 15, 20, new[] { 0 }, Box, Box, Floor));
		InterstitialFailsOnTheNextEnd();
		s.Execute("flick down");
		s.Execute("flick down");
		s.Execute("wait 3");

		// One life is gone, as LivesComeBackOverTimeWhilePlaying shows a full count of five.
		Assert.Equal(4, User.PlayerLife);
		Assert.Contains("button: GameOver/NoButton", s.Show());
		s.Execute("tap GameOver/NoButton");
		s.Execute("wait 2");
		// The interstitial that fails to play still lets the map load.
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
	}

	[Fact]
	public void DeepFallKillsAndRetryReloadsWhileLivesRemain()
	{
		// A bottom row with only edge walls and no floor, so the player falls.
		HostSession s = Play(1, 4, Layout(1, 20, 15, 20, new[] { 0 }, "10000000000000001"));
		RunUntil(() => StageManager.Instance.IsStageFailed, 10f);
		s.Execute("wait 3");

		Assert.Equal(PlayerController.Dead.DeepFall, Player.DeadType);
		Assert.Equal(4, User.PlayerLife);
		Assert.Equal(1, User.GameOverCount);
		s.Execute("tap GameOver/YesButton");
		s.Execute("wait 2");
		Assert.Equal("MainGame", EngineHost.ActiveSceneName);
		Assert.False(StageManager.Instance.IsStageFailed);

		// Once ad removal is bought the game overs no longer count toward the interstitial.
		User.IsReleasedInterstitial = true;
		RunUntil(() => StageManager.Instance.IsStageFailed, 10f);
		s.Execute("wait 3");
		// The second fall still costs a life, but GameOverCount stays at 1.
		Assert.Equal(3, User.PlayerLife);
		Assert.Equal(1, User.GameOverCount);
	}

	[Fact]
	public void AtZeroLivesLifeTradeGivesALifeAndClosesBackToGameOver()
	{
		HostSession s = Play(1, 4, Layout(1, 20, 15, 20, new[] { 0 }, "10000000000000001"));
		// Four lives are taken before play, leaving one for the fall to take.
		for (int i = 0; i < 4; i++)
		{
			User.SubtractLife();
		}
		RunUntil(() => StageManager.Instance.IsStageFailed, 10f);
		s.Execute("wait 3");
		Assert.Equal(0, User.PlayerLife);

		// At zero lives, Yes opens LifeEmptyPopup rather than retrying.
		s.Execute("tap GameOver/YesButton");
		Assert.Contains("popup: LifeEmptyPopup", s.Show());
		s.Execute("tap LifeEmptyPopup/Window/YesButton");
		s.Execute("wait 1");
		s.Execute("tap LifeTradePopup/Window/ViewButton");
		s.Execute("wait 1");
		Assert.Equal(1, User.PlayerLife);
		s.Execute("tap ItemGetPopup/Window/YesButton");
		s.Execute("wait 1");
		s.Execute("tap LifeTradePopup/Window/CloseButton");
		s.Execute("wait 1");
		Assert.Contains("button: GameOver/YesButton", s.Show());
	}

	[Fact]
	public void AtZeroLivesTheRewardAdGivesALife()
	{
		HostSession s = Play(1, 4, Layout(1, 20, 15, 20, new[] { 0 }, "10000000000000001"));
		for (int i = 0; i < 4; i++)
		{
			User.SubtractLife();
		}
		RunUntil(() => StageManager.Instance.IsStageFailed, 10f);
		s.Execute("wait 3");

		s.Execute("tap GameOver/AdsButton");
		s.Execute("wait 1");
		Assert.Equal(1, User.PlayerLife);
		s.Execute("tap ItemGetPopup/Window/YesButton");
		s.Execute("wait 1");
		Assert.Contains("button: GameOver/YesButton", s.Show());
	}

	[Fact]
	public void ThePlayerClimbsAStepAndFallsOffItToTheGoal()
	{
		// A single block at column 5 on row 20 is the step the player climbs, ahead of the goal at
		// column 8.
		Play(1, 4, Layout(1, 20, 8, 20, new[] { 0 }, "00000100000000000", Floor));
		RunUntil(() => StageManager.Instance.IsStageClear, 20f);
		Assert.True(StageManager.Instance.IsStageClear);
	}

	[Fact]
	public void APieceDroppedOnTheBoxedPlayerCrushesIt()
	{
		// The player is at column 8, boxed by blocks at columns 7 and 9 in rows 19-20, right under
		// the piece.
		HostSession s = Play(1, 4, Layout(8, 20, 15, 20, new[] { 0 }, "00000001010000000", "00000001010000000", Floor));
		s.Execute("flick down");
		s.Execute("flick down");
		RunUntil(() => StageManager.Instance.IsStageFailed, 10f);

		Assert.Equal(PlayerController.Dead.Crush, Player.DeadType);
		Assert.Equal(4, User.PlayerLife);
	}

	[Fact]
	public void PauseStopsTheStageAndRetireTakesALifeBackToTheMap()
	{
		HostSession s = Play(1, 4);
		s.Execute("tap ScreenUICanvas/PauseButton");
		// The position is read just after pausing and must be unchanged two seconds later.
		Vector3 position = Player.transform.localPosition;
		s.Execute("wait 2");
		Assert.True(StageObjectManager.Instance.IsPause);
		Assert.False(EngineHost.Get<AudioSource>(SoundManager.Instance, "bgmSource").isPlaying);
		Assert.Equal(position, Player.transform.localPosition);

		s.Execute("tap PauseWindow/PausePopup/RetireButton");
		// The open confirmation covers the pause window: Resume takes no tap.
		Assert.Contains("not reached", s.Execute("tap PauseWindow/PausePopup/ResumeButton"));
		Assert.True(StageObjectManager.Instance.IsPause);
		s.Execute("tap ConfirmRetirePopup/Window/NoButton");
		s.Execute("wait 1");
		Assert.Contains("button: PauseWindow/PausePopup/ResumeButton", s.Show());
		InterstitialFailsOnTheNextEnd();
		s.Execute("tap PauseWindow/PausePopup/RetireButton");
		s.Execute("tap ConfirmRetirePopup/Window/YesButton");
		s.Execute("wait 2");
		Assert.Equal("AreaMap", EngineHost.ActiveSceneName);
		// Retiring costs a life: five down to four.
		Assert.Equal(4, User.PlayerLife);
	}

	[Fact]
	public void TheTutorialOfAnUnclearedStageHoldsTheStageUntilTapped()
	{
		HostSession s = Play(1, 1);
		Assert.True(StageObjectManager.Instance.IsPause);
		s.Execute("tap Tutorial/NextButton");
		s.Execute("wait 2");
		Assert.False(StageObjectManager.Instance.IsPause);
		Assert.Null(GameObject.Find("Tutorial"));
	}

	[Fact]
	public void ClearRankFollowsThePlayTime()
	{
		new HostSession().Boot(Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")));
		// Each play time is set and ranked in turn: 10 s gives 5, 45 gives 4, 75 gives 3, 100
		// gives 2 and 200 gives 1.
		int[] ranks = new[] { 10f, 45f, 75f, 100f, 200f }.Select(t => { StageManager.Instance.PlayTime = t; return StageManager.Instance.CalculationClearRank(); }).ToArray();
		Assert.Equal(new[] { 5, 4, 3, 2, 1 }, ranks);
	}
}
