// Stand-in for the debug and test objects a developer drops into a scene in Unity's editor; added on the host switch --debug-components.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class DebugComponents
{
	/// <summary>On with the host switch --debug-components.</summary>
	public static bool Enabled;

	/// <summary>Adds the debug and test components to the scene just built: the aging driver to AreaMap, the rest to every scene.</summary>
	public static void AddTo(string sceneName)
	{
		if (!Enabled)
		{
			return;
		}
		if (sceneName == "AreaMap")
		{
			SceneKit.Obj("AgingAreaMapController").AddComponent<AgingAreaMapController>();
		}

		Transform canvas = SceneKit.Canvas("DebugCanvas").transform;

		AddStress stress = SceneKit.Obj("AddStress").AddComponent<AddStress>();
		stress.m_workTimeSec = 3;
		Button(canvas, "StressOnCoroutine", () => stress.m_addStressOnCoroutine = true);
		Button(canvas, "StressOnSubThread", () => stress.m_addStressOnSubThread = true);
		Button(canvas, "StressStop", () => stress.m_addStressOnCoroutine = stress.m_addStressOnSubThread = false);
		Button(canvas, "StressCount", () => Debug.Log("AddStress: " + stress.m_counter + " frames loaded, thread loops " + string.Join(",", stress.m_cnts)));

		AchievementUI achievement = SceneKit.Obj("AchievementUI").AddComponent<AchievementUI>();
		achievement.AchievementName = GPGSIds.achievement_;
		achievement.score_val = 1;
		Button(canvas, "AchievementReportProgress", achievement.AchievementReportProgressTEST);
		Button(canvas, "AchievementReportVal", achievement.AchievementReportValTEST);
		Button(canvas, "AchievementsAll", achievement.ShowAchievementsAll);

		AdfurikunMovieRewardTest rewardTest = SceneKit.Obj("AdfurikunMovieRewardTest").AddComponent<AdfurikunMovieRewardTest>();
		Button(canvas, "MovieRewardTest", rewardTest.playMovieRewardTest);

		GameObject body = SceneKit.Obj("rigidbodytest");
		SceneKit.Set(body.AddComponent<rigidbodytest>(), "rigidbody2d", body.AddComponent<Rigidbody2D>());
	}

	static void Button(Transform canvas, string name, Action onClick)
	{
		SceneKit.Button(canvas, name).onClick.AddListener(() => onClick());
	}
}
