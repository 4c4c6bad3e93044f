/*
 * Reports achievement progress through Unity's Social API and opens the achievement list. The two
 * TEST methods pass the inspector-set score_val and AchievementName into the reporting methods, so
 * they can be hooked to buttons. Each report's callback only logs whether it succeeded.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementUI : MonoBehaviour{

	public int score_val;
	public string AchievementName;

	public void AchievementReportProgress(string id){
		// A progress of 100.0 reports the achievement as fully done in one call.
		Social.ReportProgress( id, 100.0, (bool success) => {
			if (success) {
				Debug.Log("Success!");
			} else {
				Debug.Log("failed!");
			}
		});
	}

	/// <summary>
	/// Adds val steps to an incremental achievement. Social.Active must be a PlayGamesPlatform
	/// here, or the cast throws.
	/// </summary>
	public void AchievementReportVal(int val,string id){
		((GooglePlayGames.PlayGamesPlatform)Social.Active).IncrementAchievement(
			id, val, (bool success) => {
				if (success) {
					Debug.Log("Success!");
				} else {
					Debug.Log("failed!");
				}
		});
	}

	public void ShowAchievementsAll(){//実績一覧を表示するだけ

		Debug.Log("AchievementsAll");
		Social.ShowAchievementsUI();

	}

	public void AchievementReportValTEST(){

		AchievementReportVal (score_val, AchievementName);
	}

	public void AchievementReportProgressTEST(){

		AchievementReportProgress (AchievementName);
	}

}
