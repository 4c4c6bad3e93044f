using UnityEngine;

/// <summary>
/// ワープ
/// One end of a warp pair (StageManager.warpController 0-1 and 2-3); a character that enters one end
/// comes out of the other unless that end is blocked.
/// </summary>
public class WarpController : MonoBehaviour {
	/// <summary>アニメーター</summary>
	[SerializeField]
	private Animator animator = null;

	/// <summary>当たり判定</summary>
	[SerializeField]
	private BoundCollision boundCollision = null;

	/// <summary>グリッド位置</summary>
	private Vector2 gridPosition = Vector2.zero;

	public Animator Animator {
		get { return animator; }
	}

	public BoundCollision BoundCollision {
		get { return boundCollision; }
	}

	public Vector2 GridPosition {
		get { return gridPosition; }
		set { gridPosition = value; }
	}

	/// <summary>
	/// キャラクターが出入りする位置
	/// </summary>
	public Vector2 Position {
		get { return transform.localPosition; }
	}

	/// <summary>
	/// 固定ブロックで塞がれているか
	/// </summary>
	public bool IsHitFixedBlock() {
		for (int i = 0; i < StageManager.BlockDataCacheList.Count; i++) {
			BlockData block = StageManager.BlockDataCacheList[i];
			if (CharacterBaseController.IsCheckCollisionBlock(block) && boundCollision.IsHitCollision(block.BoundCollision, ConstValues.GameConst.MoveDir.Down)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 操作ブロックで塞がれているか
	/// </summary>
	public bool IsHitOperationBlock() {
		PieceController piece = SingletonMonoBehaviour<OperationBlockManager>.Instance.PieceController;
		for (int i = 0; piece != null && i < piece.BlockList.Count; i++) {
			if (boundCollision.IsHitCollision(piece.BlockList[i].BoundCollision, ConstValues.GameConst.MoveDir.Down)) {
				return true;
			}
		}
		return false;
	}
}
