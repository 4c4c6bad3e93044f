/*
 * Each frame, shows the time until the next life recovers as minutes and seconds read from the
 * user data; when life is already at or above the maximum, it shows zeros.
 */
using UnityEngine;

/// <summary>
/// 残機回復時間コントローラー
/// </summary>
public class LifeRecoveryTimeController : MonoBehaviour {
	/// <summary>残機回復時間 - 分</summary>
	[SerializeField]
	private NumberSpriteController minuteController;
	
	/// <summary>残機回復時間 - 秒</summary>
	[SerializeField]
	private NumberSpriteController secondController;

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.PlayerLife >= SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife) {
			this.minuteController.NowValue = 0;
			this.secondController.NowValue = 0;
		}
		else {
			// Both parts are truncated: a LifeRecoveryTime of 125.7 gives minute 2 and second
			// (int)5.7 = 5.
			int minute = (int)(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.LifeRecoveryTime / 60f);
			int second = (int)(SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.LifeRecoveryTime - (minute * 60f));
			this.minuteController.NowValue = minute;
			this.secondController.NowValue = second;
		}
	}
}
