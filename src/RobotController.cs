using UnityEngine;

/// <summary>
/// ロボット（Character_03のスキルで呼び出すタスク焼鳥くん）コントローラー
/// </summary>
public class RobotController : CharacterBaseController {
	/// <summary>
	/// 初期化
	/// </summary>
	private void Start() {
		base.Start();
		WalkSpeed = 1.5f;
		FallSpeed = 0.5f;
		// タイムストップ中も動く
		isDisableTimeStop = true;
	}

	/// <summary>
	/// 更新（ワープに触れたらワープ開始）
	/// </summary>
	public override void update() {
		if (IsHitWarp()) {
			SetState(Status.WarpIn);
			return;
		}

		base.update();
	}

	/// <summary>
	/// 潰された時の処理
	/// </summary>
	protected override void Crushed() {
		base.Crushed();
		SingletonMonoBehaviour<RobotManager>.Instance.Delete(this);
	}

	/// <summary>
	/// 死亡処理
	/// </summary>
	protected override void CharacterDead() {
		base.CharacterDead();
		SingletonMonoBehaviour<RobotManager>.Instance.Delete(this);
	}
}
