// Stand-in for the debug menu prefab and the test objects a developer drops into a scene in Unity's editor; on the host switch --debug-components.
using UnityEngine;
using UnityEngine.UI;

public static class DebugComponents
{
	/// <summary>On with the host switch --debug-components.</summary>
	public static bool Enabled;

	/// <summary>Registers the "DebugMenu" prefab that ApplicationManager.LoadDebugMenu puts into Title and AreaMap.</summary>
	public static void Register()
	{
		if (Enabled)
		{
			EngineHost.RegisterPrefab("DebugMenu", BuildMenu);
		}
	}

	/// <summary>Adds the aging driver to the area map just built.</summary>
	public static void AddTo(string sceneName)
	{
		if (Enabled && sceneName == "AreaMap")
		{
			SceneKit.Obj("AgingAreaMapController").AddComponent<AgingAreaMapController>();
		}
	}

	/// <summary>The menu: the first commit's test components, with a button for each of their jobs.</summary>
	static GameObject BuildMenu()
	{
		Canvas canvas = SceneKit.Canvas("DebugCanvas");
		Transform root = canvas.transform;
		DebugMenu menu = canvas.gameObject.AddComponent<DebugMenu>();

		AddStress stress = SceneKit.Obj("AddStress", root).AddComponent<AddStress>();
		stress.m_workTimeSec = 3;
		SceneKit.Set(menu, "stress", stress);
		SceneKit.Button(root, "StressOnCoroutine").onClick.AddListener(menu.StressOnCoroutine);
		SceneKit.Button(root, "StressOnSubThread").onClick.AddListener(menu.StressOnSubThread);
		SceneKit.Button(root, "StressStop").onClick.AddListener(menu.StressStop);
		SceneKit.Button(root, "StressCount").onClick.AddListener(menu.StressCount);

		AchievementUI achievement = SceneKit.Obj("AchievementUI", root).AddComponent<AchievementUI>();
		achievement.AchievementName = GPGSIds.achievement_;
		achievement.score_val = 1;
		SceneKit.Button(root, "AchievementReportProgress").onClick.AddListener(achievement.AchievementReportProgressTEST);
		SceneKit.Button(root, "AchievementReportVal").onClick.AddListener(achievement.AchievementReportValTEST);
		SceneKit.Button(root, "AchievementsAll").onClick.AddListener(achievement.ShowAchievementsAll);

		AdfurikunMovieRewardTest rewardTest = SceneKit.Obj("AdfurikunMovieRewardTest", root).AddComponent<AdfurikunMovieRewardTest>();
		SceneKit.Button(root, "MovieRewardTest").onClick.AddListener(rewardTest.playMovieRewardTest);

		GameObject body = SceneKit.Obj("rigidbodytest", root);
		SceneKit.Set(body.AddComponent<rigidbodytest>(), "rigidbody2d", body.AddComponent<Rigidbody2D>());
		return canvas.gameObject;
	}
}

/// <summary>The stress buttons of the debug menu.</summary>
public class DebugMenu : MonoBehaviour
{
	[SerializeField] private AddStress stress;

	public void StressOnCoroutine() { stress.m_addStressOnCoroutine = true; }
	public void StressOnSubThread() { stress.m_addStressOnSubThread = true; }
	public void StressStop() { stress.m_addStressOnCoroutine = stress.m_addStressOnSubThread = false; }
	public void StressCount() { Debug.Log("AddStress: " + stress.m_counter + " frames loaded, thread loops " + string.Join(",", stress.m_cnts.ToArray())); }
}
