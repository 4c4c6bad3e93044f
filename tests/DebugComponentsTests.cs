/*
 * Drives the debug-only components through the test host. BootDebugScene loads a bare scene with
 * the ad utilities and the debug menu. The tests then tap buttons, press keys or step frames, and
 * read the results from component fields, from the Play Games state or from console text captured
 * in a StringWriter. xUnit builds a new instance for each test and calls Dispose afterwards, which
 * puts back the console and clears the debug and aging flags.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class DebugComponentsTests : IDisposable
{
	/// <summary>
	/// Receives everything written to Console once BootDebugScene redirects output; tests search it
	/// for logged statuses and achievement lines.
	/// </summary>
	readonly StringWriter log = new StringWriter();
	/// <summary>
	/// The console writer in place when the instance is built, restored in Dispose.
	/// </summary>
	readonly TextWriter console = Console.Out;

	/// <summary>A bare scene holding the ad utilities and the debug menu, as Title and AreaMap load it under --debug-components.</summary>
	void BootDebugScene()
	{
		// Host, session statics and the click-frame list are reset before the debug flag is set
		// and the components registered, so each test starts from these cleared states.
		EngineHost.Reset();
		HostSession.FreshStatics();
		CustomButton.ClickFrameCountList.Clear();
		DebugComponents.Enabled = true;
		DebugComponents.Register();
		// Output is redirected before the scene starts, so anything logged while it loads also
		// lands in log.
		Console.SetOut(log);
		EngineHost.RegisterScene("Debug", () => { SceneKit.AdUtilities(); ApplicationManager.Instance.LoadDebugMenu(); });
		EngineHost.Start("Debug");
		// One step runs the scene's first frame before the test looks up its objects.
		EngineHost.Step();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		DebugComponents.Enabled = false;
		ApplicationManager.IsAgingMode = false;
	}

	/// <summary>
	/// Steps the engine while the condition holds, with a 10-second wall-clock cap. At the cap it
	/// returns without error, so a hang shows up as a failing assert after the call. The 10 ms
	/// sleep gives worker threads real time between frames.
	/// </summary>
	static void StepWhile(Func<bool> running)
	{
		DateTime limit = DateTime.Now.AddSeconds(10);
		while (running() && DateTime.Now < limit)
		{
			EngineHost.Step();
			Thread.Sleep(10);
		}
	}

	[Fact]
	public void AgingModePressesTheMapButtonsAndTheMapReacts()
	{
		// The first boot writes a save with the opening story read and stage 1-1 playable. The
		// second boot, with aging mode on, starts from that save.
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		new HostSession().Boot(path);
		ApplicationManager.Instance.UserData.StoryDataList["Scenario_001"].IsRead = true;
		ApplicationManager.Instance.UserData.StageDataList["Stage_1_01"].IsPlayable = true;
		DataManager.SaveData();
		DebugComponents.Enabled = true;
		ApplicationManager.IsAgingMode = true;
		HostSession session = new HostSession();
		session.Boot(path);
		List<TransitionMap.Status> states = new List<TransitionMap.Status>();
		TransitionManager.Instance.TransitionMap.StateChanged += (sender, e) => states.Add(((TransitionMap)sender).State);

		session.Execute("wait 2");
		session.Execute("tap Canvas/ScreenButton");
		session.Execute("wait 5");

		Assert.NotNull(GameObject.Find("AgingAreaMapController"));
		Assert.Contains(TransitionMap.Status.StageSelect, states);
		Assert.Contains(TransitionMap.Status.OpenConfirmPlay, states);
		// Only 1-1 is playable: a locked stage never opens confirm play.
		Assert.Equal(1, StageManager.Instance.StageID);
	}

	[Fact]
	public void StressStopsByItselfOnCoroutineAndOnThreads()
	{
		BootDebugScene();
		AddStress stress = GameObject.Find("AddStress").GetComponent<AddStress>();
		// One second of work keeps each stress run well inside StepWhile's 10-second cap.
		stress.m_workTimeSec = 1;

		EngineHost.Tap("DebugCanvas/StressOnCoroutine");
		StepWhile(() => stress.m_addStressOnCoroutine);
		// After the flag clears, two frames let the coroutine wind down. The counter is then
		// sampled and must stay unchanged over five more frames, which shows counting has stopped.
		EngineHost.RunFrames(2);
		int frames = stress.m_counter;
		EngineHost.RunFrames(5);
		Assert.False(stress.m_addStressOnCoroutine);
		Assert.True(frames > 0);
		Assert.Equal(frames, stress.m_counter);

		EngineHost.Tap("DebugCanvas/StressOnSubThread");
		// One step first, so the wait below begins after the tap has been handled.
		EngineHost.Step();
		StepWhile(() => stress.m_addStressOnSubThread);
		Assert.False(stress.m_addStressOnSubThread);
		// The thread list is read by name through EngineHost.Get; each worker must finish within 5
		// seconds.
		Assert.All(EngineHost.Get<List<Thread>>(stress, "m_threads"), t => Assert.True(t.Join(5000)));
		Assert.Equal(2, stress.m_cnts.Count(c => c > 0));
	}

	[Fact]
	public void AchievementButtonsReportToTheSignedInPlayerAndShowTheList()
	{
		BootDebugScene();
		PlayGamesPlatform.Activate().Authenticate(ok => { });
		// A baseline is taken so the check is relative to whatever step count the platform already
		// holds.
		int steps = PlayGamesPlatform.Instance.GetSteps(GPGSIds.achievement_);

		Assert.True(EngineHost.Tap("DebugCanvas/AchievementReportProgress"));
		EngineHost.Step();
		Assert.True(EngineHost.Tap("DebugCanvas/AchievementReportVal"));
		EngineHost.Step();
		Assert.True(EngineHost.Tap("DebugCanvas/AchievementsAll"));

		Assert.Equal(100.0, PlayGamesPlatform.Instance.GetProgress(GPGSIds.achievement_));
		Assert.Equal(steps + 1, PlayGamesPlatform.Instance.GetSteps(GPGSIds.achievement_));
		Assert.Contains(GPGSIds.achievement_ + " steps " + (steps + 1), log.ToString());
		Assert.DoesNotContain("failed!", log.ToString());
	}

	[Fact]
	public void RewardTestLogsEveryStatusOfABlankAd()
	{
		BootDebugScene();
		Assert.True(EngineHost.Tap("DebugCanvas/MovieRewardTest"));
		EngineHost.RunFrames(5);

		string[] statuses = { "PrepareSuccess", "StartPlaying", "FinishedPlaying", "AdClose" };
		// Lines are trimmed and filtered to the four names, then compared in order, so each status
		// must appear once and in this sequence.
		Assert.Equal(statuses, log.ToString().Split('\n').Select(l => l.Trim()).Where(statuses.Contains));
	}

	[Fact]
	public void KeyNMovesTheBody300RightOverOneSecond()
	{
		BootDebugScene();
		Transform body = GameObject.Find("rigidbodytest").transform;
		// Away from the origin, the move is still 300 from where the body stands.
		body.parent.localPosition = new Vector3(100f, 50f, 0f);
		// The start x is taken after moving the parent, so the 300 is measured from where the body
		// stands.
		float x = body.localPosition.x;

		EngineHost.PressKey(KeyCode.N);
		EngineHost.Run(0.5f);
		// Halfway through, the body must be between a third and two thirds of the way, which shows
		// the move is spread over time rather than done at once.
		Assert.InRange(body.localPosition.x, x + 100, x + 200);
		EngineHost.Run(0.6f);

		// After 1.1 seconds in total the move is complete: exactly 300 to the right, to 3
		// decimals, with no vertical drift.
		Assert.Equal(x + 300, body.localPosition.x, 3);
		Assert.Equal(0f, body.localPosition.y, 3);
		Assert.Contains("OnComplete", log.ToString());
	}
}
