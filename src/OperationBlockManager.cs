using System;
using UnityEngine;

/// <summary>
/// 操作ブロック管理
/// Makes the stage's pieces in the order of StageJsonData.pieces; when a piece is needed and none is
/// left, the stage fails with OnBlockOver.
/// </summary>
public class OperationBlockManager : SingletonMonoBehaviour<OperationBlockManager> {
	/// <summary>出現する列</summary>
	private const int SpawnX = 8;

	/// <summary>出現する行</summary>
	private const int SpawnY = 0;

	/// <summary>操作ブロックの順番</summary>
	private int[] pieces = new int[0];

	/// <summary>次に出す操作ブロックの番号</summary>
	private int pieceIndex = 0;

	/// <summary>現在の操作ブロック</summary>
	private PieceController pieceController = null;

	/// <summary>操作ブロック全使用イベント</summary>
	public event EventHandler OnBlockOver;

	public PieceController PieceController {
		get { return pieceController; }
	}

	/// <summary>
	/// 次の操作ブロックの形 (-1 when none is left)
	/// </summary>
	public int NextBlockID {
		get { return (pieceIndex < pieces.Length) ? pieces[pieceIndex] : -1; }
	}

	/// <summary>
	/// 初期化 (the stage's layout must be read first)
	/// </summary>
	public void Setup() {
		pieces = SingletonMonoBehaviour<StageManager>.Instance.JsonData.pieces;
		pieceIndex = 0;
		pieceController = null;
	}

	/// <summary>
	/// 次の操作ブロック生成
	/// </summary>
	/// <param name="isFirst">ステージ開始時か</param>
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
	/// インゲーム終了時の破棄
	/// </summary>
	public void onDestroy() {
		pieceController = null;
		pieces = new int[0];
		pieceIndex = 0;
	}
}
