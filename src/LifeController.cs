/*
 * Each frame, copies the player's current life count into one number display and, when the
 * optional second display is assigned, the maximum life count into that one.
 */
using UnityEngine;

/// <summary>
/// 残機コントローラー
/// </summary>
public class LifeController : MonoBehaviour {
	/// <summary>残機数値表示</summary>
	[SerializeField]
	private NumberSpriteController lifeNumber;
	
	/// <summary>残機数最大値表示</summary>
	[SerializeField]
	private NumberSpriteController maxLifeNumber;

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		lifeNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.PlayerLife;
		//残機数最大値を表示
		if(maxLifeNumber != null){
			maxLifeNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.MaxLife;
		}
	}
}
