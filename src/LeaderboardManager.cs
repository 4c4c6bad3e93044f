using System.Reflection;
using UnityEngine;

/// <summary>
/// Sends the stage and area scores to the leaderboards of GPGSIds, looked up by member name:
/// leaderboard_&lt;area&gt;&lt;stage&gt; for a stage (leaderboard_110 for Stage_1_10) and
/// leaderboard_&lt;area&gt; for an area.
/// </summary>
public static class LeaderboardManager
{
	public static void SendStageScore(StageData stageData)
	{
		string area = stageData.StageID.Split('_')[1];
		Send("leaderboard_" + area + stageData.Index, stageData.HighScore);
	}

	public static void SendAreaScore(AreaData areaData)
	{
		Send("leaderboard_" + (areaData.Index + 1), areaData.Score);
	}

	private static void Send(string name, long score)
	{
		FieldInfo field = typeof(GPGSIds).GetField(name);
		// Not every area has a leaderboard.
		if (field == null || !Social.localUser.authenticated)
		{
			return;
		}
		string id = (string)field.GetValue(null);
		Social.Active.ReportScore(score, id, success => Debug.Log("ReportScore " + id + ": " + success));
	}
}
