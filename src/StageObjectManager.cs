using UnityEngine;

/// <summary>
/// ステージオブジェクト管理
/// Each frame, while the stage is neither paused nor over, it counts the play time and updates the
/// operation piece and the player. The enemy, robot and item managers drive theirs the same way.
/// </summary>
public class StageObjectManager : SingletonMonoBehaviour<StageObjectManager> {
	/// <summary>タイムストップの時間(秒)</summary>
	private const float TimeStopDuration = 5f;

	/// <summary>ポーズ中か</summary>
	private bool isPause = false;

	/// <summary>タイムストップ中か</summary>
	private bool isTimeStop = false;

	/// <summary>タイムストップ残り時間</summary>
	private float timeStopTime = 0f;

	public bool IsPause {
		get { return isPause; }
		set { isPause = value; }
	}

	public bool IsTimeStop {
		get { return isTimeStop; }
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		isPause = false;
		isTimeStop = false;
		timeStopTime = 0f;
	}

	/// <summary>
	/// タイムストップ (for a while the stage objects that check IsTimeStop stand still)
	/// </summary>
	public void TimeStop(bool enable) {
		isTimeStop = enable;
		timeStopTime = enable ? TimeStopDuration : 0f;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (isPause) {
			return;
		}

		StageManager stageManager = SingletonMonoBehaviour<StageManager>.Instance;
		if (stageManager.IsStageClear || stageManager.IsStageFailed) {
			return;
		}

		stageManager.PlayTime += Time.deltaTime;

		if (isTimeStop) {
			timeStopTime -= Time.deltaTime;
			if (timeStopTime <= 0f) {
				TimeStop(false);
			}
		}

		PieceController piece = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
		if (piece != null) {
			piece.update();
		}

		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		if (player != null) {
			player.update();
		}

		// アイテム: ItemController.update hides the base update, so it is called through ItemController
		foreach (ItemController item in stageManager.ItemControllerList.ToArray()) {
			item.update();
		}
	}
}
