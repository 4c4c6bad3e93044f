using UnityEngine;

/// <summary>
/// Shuriken controller (flies along its row in the facing direction and defeats the first enemy it hits; a block stops it)
/// </summary>
public class ShurikenController : MonoBehaviour {
	/// <summary>Flying speed (per second)</summary>
	private const float Speed = ConstValues.GameConst.GridSize * 8f;

	/// <summary>Collision</summary>
	[SerializeField]
	private BoundCollision boundCollision = null;

	/// <summary>Direction</summary>
	private Dir dir = Dir.Right;

	/// <summary>Grid position</summary>
	private Vector2 gridPosition = Vector2.zero;

	/// <summary>
	/// Direction
	/// </summary>
	public enum Dir {
		Right,
		Left,
	}

	/// <summary>
	/// Sets the direction
	/// </summary>
	public Dir Direction {
		set { dir = value; }
	}

	/// <summary>
	/// Sets the grid position
	/// </summary>
	public Vector2 GridPosition {
		set { gridPosition = value; }
	}

	/// <summary>
	/// Update
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause) {
			return;
		}

		ExtendTransform.ChangePositionX(transform, (dir == Dir.Right ? Speed : -Speed) * Time.deltaTime);
		boundCollision.UpdateCollision();

		// Defeat the first enemy hit
		CharacterBaseController[] enemies = SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers;
		for (int i = 0; i < enemies.Length; i++) {
			if (enemies[i] != null && enemies[i].State != CharacterBaseController.Status.Dead && boundCollision.IsOverlapCollision(enemies[i].BoundCollision)) {
				enemies[i].Animator.speed = 1f;
				enemies[i].SetState(CharacterBaseController.Status.Dead);
				Destroy(gameObject);
				return;
			}
		}

		// Disappear on hitting a block or leaving the screen
		if (IsHitBlock() || Mathf.Abs(transform.localPosition.x) > 720f) {
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Whether it hit a fixed block (its current cell in the row) or the operation block
	/// </summary>
	private bool IsHitBlock() {
		BlockData fixedBlock = SingletonMonoBehaviour<StageManager>.Instance.GetBlockData(new Vector2(Mathf.Round((transform.localPosition.x + 576f) / ConstValues.GameConst.GridSize), gridPosition.y));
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
