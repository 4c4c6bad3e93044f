using UnityEngine;

/// <summary>
/// 手裏剣コントローラー（向いている方向へ列に沿って飛び、最初に当たったエネミーを倒す。ブロックで止まる）
/// </summary>
public class ShurikenController : MonoBehaviour {
	/// <summary>飛ぶ速さ（1秒あたり）</summary>
	private const float Speed = 72f * 8f;

	/// <summary>当たり判定</summary>
	[SerializeField]
	private BoundCollision boundCollision = null;

	/// <summary>方向</summary>
	private Dir dir = Dir.Right;

	/// <summary>グリッド位置</summary>
	private Vector2 gridPosition = Vector2.zero;

	/// <summary>
	/// 方向
	/// </summary>
	public enum Dir {
		Right,
		Left,
	}

	/// <summary>
	/// 方向を設定
	/// </summary>
	public Dir Direction {
		set { dir = value; }
	}

	/// <summary>
	/// グリッド位置を設定
	/// </summary>
	public Vector2 GridPosition {
		set { gridPosition = value; }
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause) {
			return;
		}

		ExtendTransform.ChangePositionX(transform, (dir == Dir.Right ? Speed : -Speed) * Time.deltaTime);
		boundCollision.UpdateCollision();

		// 最初に当たったエネミーを倒す
		CharacterBaseController[] enemies = SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers;
		for (int i = 0; i < enemies.Length; i++) {
			if (enemies[i] != null && enemies[i].State != CharacterBaseController.Status.Dead && boundCollision.IsOverlapCollision(enemies[i].BoundCollision)) {
				enemies[i].Animator.speed = 1f;
				enemies[i].SetState(CharacterBaseController.Status.Dead);
				Destroy(gameObject);
				return;
			}
		}

		// ブロックに当たるか画面外に出たら消える
		if (IsHitBlock() || Mathf.Abs(transform.localPosition.x) > 720f) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// 固定ブロック（列の今いるマス）か操作ブロックに当たったか
	/// </summary>
	private bool IsHitBlock() {
		BlockData fixedBlock = SingletonMonoBehaviour<StageManager>.Instance.GetBlockData(new Vector2(Mathf.Round((transform.localPosition.x + 576f) / 72f), gridPosition.y));
		if (fixedBlock != null && CharacterBaseController.IsCheckCollisionBlock(fixedBlock)) {
			return true;
		}
		foreach (BlockData block in SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController.BlockList) {
			if (boundCollision.IsHitCollision(block.BoundCollision, ConstValues.GameConst.MoveDir.Left)) {
				return true;
			}
		}
		return false;
	}
}
