using UnityEngine;

/// <summary>
/// Warp
/// One end of a warp pair (StageManager.warpController 0-1 and 2-3); a character that enters one end
/// comes out of the other unless that end is blocked.
/// </summary>
public class WarpController : MonoBehaviour {
	/// <summary>Animator</summary>
	[SerializeField]
	private Animator animator = null;

	/// <summary>Collision</summary>
	[SerializeField]
	private BoundCollision boundCollision = null;

	/// <summary>Grid position</summary>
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
	/// Position where characters go in and out
	/// </summary>
	public Vector2 Position {
		get { return transform.localPosition; }
	}

	/// <summary>
	/// Whether a fixed block blocks it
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
	/// Whether the operation block blocks it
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
