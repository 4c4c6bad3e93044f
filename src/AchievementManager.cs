using UnityEngine;
using GooglePlayGames;

/// <summary>
/// Reports achievements, by their index in AchievementTable, to the signed-in game service.
/// </summary>
public static class AchievementManager
{
	/// <summary>
	/// Reports the achievement as complete.
	/// </summary>
	public static void ReportProgress(int index)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		string id = AchievementTable.GetID(index);
		Social.ReportProgress(id, 100.0, success => Debug.Log("ReportProgress " + id + ": " + success));
	}

	/// <summary>
	/// Adds one step to an incremental achievement.
	/// </summary>
	public static void ReportVal(int index)
	{
		if (!Social.localUser.authenticated)
		{
			return;
		}
		string id = AchievementTable.GetID(index);
		((PlayGamesPlatform)Social.Active).IncrementAchievement(id, 1, success => Debug.Log("ReportVal " + id + ": " + success));
	}

	public static void ShowAchievementsAll()
	{
		Social.ShowAchievementsUI();
	}
}
