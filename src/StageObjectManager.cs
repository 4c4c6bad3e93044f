using UnityEngine;

/// <summary>
/// Stage object manager
/// Each frame, while the stage is neither paused nor over, it counts the play time and updates the
/// operation piece and the player. The enemy, robot and item managers drive theirs the same way.
/// </summary>
public class StageObjectManager : SingletonMonoBehaviour<StageObjectManager> {
	/// <summary>Time stop duration (seconds)</summary>
	private const float TimeStopDuration = 5f;

	/// <summary>Whether paused</summary>
	private bool isPause = false;

	/// <summary>Whether time is stopped</summary>
	private bool isTimeStop = false;

	/// <summary>Time stop time left</summary>
	private float timeStopTime = 0f;

	public bool IsPause {
		get { return isPause; }
		set { isPause = value; }
	}

	public bool IsTimeStop {
		get { return isTimeStop; }
	}

	/// <summary>
	/// Initialization
	/// </summary>
	public void Init() {
		isPause = false;
		isTimeStop = false;
		timeStopTime = 0f;
	}

	/// <summary>
	/// Time stop (for a while the stage objects that check IsTimeStop stand still)
	/// </summary>
	public void TimeStop(bool enable) {
		isTimeStop = enable;
		timeStopTime = enable ? TimeStopDuration : 0f;
	}

	/// <summary>
	/// Update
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

		// Items: ItemController.update hides the base update, so it is called through ItemController
		foreach (ItemController item in stageManager.ItemControllerList.ToArray()) {
			item.update();
		}
	}
}
