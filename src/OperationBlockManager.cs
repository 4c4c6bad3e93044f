using System;
using UnityEngine;

/// <summary>
/// Operation block manager
/// Makes the stage's pieces in the order of StageJsonData.pieces; when a piece is needed and none is
/// left, the stage fails with OnBlockOver.
/// </summary>
public class OperationBlockManager : SingletonMonoBehaviour<OperationBlockManager> {
	/// <summary>Spawn column</summary>
	private const int SpawnX = 8;

	/// <summary>Spawn row</summary>
	private const int SpawnY = 0;

	/// <summary>Operation block order</summary>
	private int[] pieces = new int[0];

	/// <summary>Index of the next operation block to make</summary>
	private int pieceIndex = 0;

	/// <summary>Current operation block</summary>
	private PieceController pieceController = null;

	/// <summary>Event raised when all operation blocks are used up</summary>
	public event EventHandler OnBlockOver;

	public PieceController PieceController {
		get { return pieceController; }
	}

	/// <summary>
	/// Shape of the next operation block (-1 when none is left)
	/// </summary>
	public int NextBlockID {
		get { return (pieceIndex < pieces.Length) ? pieces[pieceIndex] : -1; }
	}

	/// <summary>
	/// Initialization (the stage's layout must be read first)
	/// </summary>
	public void Setup() {
		pieces = SingletonMonoBehaviour<StageManager>.Instance.JsonData.pieces;
		pieceIndex = 0;
		pieceController = null;
	}

	/// <summary>
	/// Creates the next operation block
	/// </summary>
	/// <param name="isFirst">Whether the stage is just starting</param>
	public void Create(bool isFirst) {
		if (pieceIndex >= pieces.Length) {
			// The last, empty piece stays the current one so the characters still find it.
			SingletonMonoBehaviour<StageManager>.Instance.IsStageFailed = true;
			if (OnBlockOver != null) {
				OnBlockOver(this, EventArgs.Empty);
			}
			return;
		}

		PieceController prev = pieceController;

		GameObject piece = new GameObject("Piece");
		piece.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
		pieceController = piece.AddComponent<PieceController>();
		pieceController.Setup(pieces[pieceIndex], SpawnX, SpawnY, SingletonMonoBehaviour<StageManager>.Instance.JsonData.fallInterval);
		pieceIndex++;

		if (!isFirst && prev != null) {
			Destroy(prev.gameObject);
		}
	}

	/// <summary>
	/// Cleanup when the in-game play ends
	/// </summary>
	public void onDestroy() {
		pieceController = null;
		pieces = new int[0];
		pieceIndex = 0;
	}
}
