using UnityEngine;

/// <summary>
/// 所持コインコントローラー
/// </summary>
public class CoinController : MonoBehaviour {
	/// <summary>所持コイン数値表示</summary>
	[SerializeField]
	private NumberSpriteController coinNumber;

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		// Copied every frame, as LifeController does, so trades and releases show at once.
		coinNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin;
	}
}
