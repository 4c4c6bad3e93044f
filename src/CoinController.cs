using UnityEngine;

/// <summary>
/// Controller for the player's coins
/// </summary>
public class CoinController : MonoBehaviour {
	/// <summary>Number display of the player's coins</summary>
	[SerializeField]
	private NumberSpriteController coinNumber;

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		// Copied every frame, as LifeController does, so trades and releases show at once.
		coinNumber.NowValue = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.Coin;
	}
}
