using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 操作ブロック (the falling piece)
/// A piece moves one grid cell a move, in three 24-unit steps, one step every Speed seconds. It falls
/// a cell on its own every fall interval, rests on characters below it (which may crush them), and
/// becomes fixed blocks once it stands on a fixed block at a fall tick or at a down move.
/// Block transforms sit at (gx * 72, -gy * 72) in the piece with LocalGridPosition (gx, gy + 1), the
/// row offset CharacterBaseController.BlockLanding expects.
/// </summary>
public class PieceController : MonoBehaviour {
	/// <summary>
	/// 状態
	/// </summary>
	public enum Status {
		None,	// 自然落下中・停止中
		Move,	// 入力による移動中
		Fixed	// 固定済み
	}

	/// <summary>1ステップの移動量</summary>
	private const float StepSize = 24f;

	/// <summary>ドロップの1ステップの時間</summary>
	private const float DropSpeed = 0.01f;

	/// <summary>形 (cells gx, gy; gy grows downward), indexed by piece id 0..8</summary>
	private static readonly int[][] Shapes = new int[][] {
		new int[] { 0, 0 },								// 0: 1マス
		new int[] { 0, 0, 1, 0 },						// 1: 横2
		new int[] { 0, 0, 0, 1 },						// 2: 縦2
		new int[] { 0, 0, 1, 0, 2, 0 },					// 3: 横3
		new int[] { 0, 0, 0, 1, 0, 2 },					// 4: 縦3
		new int[] { 0, 0, 0, 1, 1, 1 },					// 5: L
		new int[] { 1, 0, 1, 1, 0, 1 },					// 6: J
		new int[] { 0, 0, 1, 0, 0, 1, 1, 1 },			// 7: 四角
		new int[] { 0, 0, 1, 0, 2, 0, 1, 1 },			// 8: T
	};

	/// <summary>ブロック一覧</summary>
	private List<BlockData> blockList = new List<BlockData>();

	/// <summary>入力方向</summary>
	private ConstValues.GameConst.MoveDir inputDir = ConstValues.GameConst.MoveDir.None;

	/// <summary>状態</summary>
	private Status status = Status.None;

	/// <summary>自然落下の間隔</summary>
	private float fallInterval = 1f;

	/// <summary>自然落下の計測時間</summary>
	private float fallTime = 0f;

	/// <summary>移動方向</summary>
	private ConstValues.GameConst.MoveDir moveDir = ConstValues.GameConst.MoveDir.None;

	/// <summary>残りステップ数</summary>
	private int moveStep = 0;

	/// <summary>1ステップの時間</summary>
	private float moveSpeed = 0.03f;

	/// <summary>ステップ計測時間</summary>
	private float moveTime = 0f;

	/// <summary>ドロップ中か</summary>
	private bool isDrop = false;

	public List<BlockData> BlockList {
		get { return blockList; }
	}

	public ConstValues.GameConst.MoveDir InputDir {
		get { return inputDir; }
	}

	public Status State {
		get { return status; }
	}

	/// <summary>
	/// 生成: the blocks of shape id, the top-left cell at grid (x, y)
	/// </summary>
	public void Setup(int id, int x, int y, float interval) {
		fallInterval = interval;
		transform.localPosition = StageManager.GetCellPosition(x, y) + new Vector2(0f, 36f);

		GameObject blockPrefab = Resources.Load("Block") as GameObject;
		int[] cells = Shapes[id];
		for (int i = 0; i < cells.Length; i += 2) {
			BlockData block = (Instantiate(blockPrefab, transform) as GameObject).GetComponent<BlockData>();
			block.name = "OperationBlock";
			block.transform.localPosition = new Vector2(cells[i] * 72f, cells[i + 1] * -72f);
			block.ObjectType = StageManager.ObjectType.None;
			block.LocalGridPosition = new Vector2(cells[i], cells[i + 1] + 1);
			block.IsExist = true;
			block.BoundCollision = block.GetComponent<BoundCollision>();
			block.ProtrudingBoundCollision = block.BoundCollision;
			block.BoundCollision.UpdateCollision();
			blockList.Add(block);
		}

		BlockDragController.PieceMoved += PieceMoved;
	}

	private void OnDestroy() {
		BlockDragController.PieceMoved -= PieceMoved;
	}

	/// <summary>
	/// 入力による移動
	/// </summary>
	private void PieceMoved(object sender, BlockDragController.PieceMovedEventArgs e) {
		StageManager stageManager = SingletonMonoBehaviour<StageManager>.Instance;
		if (status != Status.None || blockList.Count == 0 || SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			stageManager.IsStageClear || stageManager.IsStageFailed) {
			return;
		}

		// 自然落下中のステップは先に終える
		while (moveStep > 0) {
			Step();
		}
		if (status != Status.None) {
			return;
		}

		if (e.MoveDir == ConstValues.GameConst.MoveDir.Down) {
			isDrop = e.IsDrop;
			if (IsBlockedDown()) {
				Fix();
			}
			else if (GetHitCharacter(ConstValues.GameConst.MoveDir.Down, StepSize) == null) {
				StartMove(e.MoveDir, e.Speed, true);
			}
		}
		else if (IsCanMoveSide(e.MoveDir)) {
			StartMove(e.MoveDir, e.Speed, true);
		}
	}

	/// <summary>
	/// 更新 (called by StageObjectManager while the stage runs)
	/// </summary>
	public void update() {
		if (status == Status.Fixed) {
			return;
		}

		if (moveStep > 0) {
			moveTime += Time.deltaTime;
			while (moveStep > 0 && moveTime >= moveSpeed) {
				moveTime -= moveSpeed;
				Step();
			}
			return;
		}

		fallTime += Time.deltaTime;
		if (fallTime >= fallInterval) {
			fallTime = 0f;
			if (IsBlockedDown()) {
				Fix();
			}
			else if (GetHitCharacter(ConstValues.GameConst.MoveDir.Down, StepSize) == null) {
				StartMove(ConstValues.GameConst.MoveDir.Down, 0.03f, false);
			}
		}
	}

	/// <summary>
	/// 1マス移動開始
	/// </summary>
	private void StartMove(ConstValues.GameConst.MoveDir dir, float speed, bool isInput) {
		moveDir = dir;
		moveSpeed = isDrop ? DropSpeed : speed;
		moveStep = 3;
		moveTime = 0f;
		if (isInput) {
			inputDir = dir;
			status = Status.Move;
		}
	}

	/// <summary>
	/// 1ステップ移動
	/// </summary>
	private void Step() {
		// 下にキャラクターがいる場合は乗ったまま止まる
		if (moveDir == ConstValues.GameConst.MoveDir.Down && GetHitCharacter(moveDir, StepSize) != null) {
			moveStep = 0;
		}
		else {
			Shift(moveDir, StepSize);
			moveStep--;

			foreach (CharacterBaseController character in GetCharacters()) {
				character.MovingOperationBlock();
			}
		}

		if (moveStep == 0) {
			EndMove();
		}
	}

	/// <summary>
	/// 移動終了
	/// </summary>
	private void EndMove() {
		if (status == Status.Move) {
			foreach (CharacterBaseController character in GetCharacters()) {
				character.MovedOperationBlock();
				if (moveDir == ConstValues.GameConst.MoveDir.Down) {
					character.FixedPosition();
				}
			}
			inputDir = ConstValues.GameConst.MoveDir.None;
			status = Status.None;
		}

		// ドロップは着地するまで落ち続ける
		if (isDrop) {
			if (IsBlockedDown()) {
				Fix();
			}
			else if (GetHitCharacter(ConstValues.GameConst.MoveDir.Down, StepSize) == null) {
				StartMove(ConstValues.GameConst.MoveDir.Down, DropSpeed, false);
			}
			else {
				isDrop = false;
			}
		}
	}

	/// <summary>
	/// 固定する: the blocks become the stage's fixed blocks and the next piece comes
	/// </summary>
	private void Fix() {
		for (int i = 0; i < blockList.Count; i++) {
			SingletonMonoBehaviour<StageManager>.Instance.AddFixedBlock(blockList[i]);
		}
		blockList.Clear();
		status = Status.Fixed;
		inputDir = ConstValues.GameConst.MoveDir.None;
		moveStep = 0;
		isDrop = false;
		BlockDragController.PieceMoved -= PieceMoved;

		foreach (CharacterBaseController character in GetCharacters()) {
			character.FixedOperationBlock();
		}

		SingletonMonoBehaviour<OperationBlockManager>.Instance.Create(false);
	}

	/// <summary>
	/// 下に固定ブロックかグリッドの底があるか
	/// </summary>
	private bool IsBlockedDown() {
		for (int i = 0; i < blockList.Count; i++) {
			if (blockList[i].GetPosition().y - 72f < StageManager.GetCellPosition(0, StageManager.GridHeight - 1).y) {
				return true;
			}
		}
		return IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
	}

	/// <summary>
	/// 横に1マス動けるか: inside the grid, no fixed block, and no character that would be pushed into a wall
	/// </summary>
	private bool IsCanMoveSide(ConstValues.GameConst.MoveDir dir) {
		float move = (dir == ConstValues.GameConst.MoveDir.Right) ? 72f : -72f;
		for (int i = 0; i < blockList.Count; i++) {
			float x = blockList[i].GetPosition().x + move;
			if (x < StageManager.GetCellPosition(0, 0).x || x > StageManager.GetCellPosition(StageManager.GridWidth - 1, 0).x) {
				return false;
			}
		}

		if (IsHitFixedBlock(dir, 1f)) {
			return false;
		}

		CharacterBaseController character = GetHitCharacter(dir, 72f);
		return character == null || !character.IsHitFixedBlock(dir, 1f);
	}

	/// <summary>
	/// 固定ブロックに当たるか (the piece moved by move in checkDir)
	/// </summary>
	public bool IsHitFixedBlock(ConstValues.GameConst.MoveDir checkDir, float move) {
		bool isHit = false;
		Shift(checkDir, move);
		for (int i = 0; i < blockList.Count && !isHit; i++) {
			isHit = IsHitFixed(blockList[i], checkDir);
		}
		Shift(checkDir, -move);
		return isHit;
	}

	/// <summary>
	/// ブロック単体が固定ブロックに当たるか (that block moved by move in checkDir)
	/// </summary>
	public bool IsHitFixedBlockSimple(ConstValues.GameConst.MoveDir checkDir, float move, BlockData block) {
		Vector3 offset = GetOffset(checkDir, move);
		block.transform.localPosition += offset;
		block.BoundCollision.UpdateCollision();
		bool isHit = IsHitFixed(block, checkDir);
		block.transform.localPosition -= offset;
		block.BoundCollision.UpdateCollision();
		return isHit;
	}

	private bool IsHitFixed(BlockData block, ConstValues.GameConst.MoveDir checkDir) {
		List<BlockData> list = StageManager.BlockDataCacheList;
		for (int j = 0; j < list.Count; j++) {
			if (CharacterBaseController.IsCheckCollisionBlock(list[j]) && block.BoundCollision.IsHitCollision(list[j].BoundCollision, checkDir)) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 当たるキャラクター (the piece moved by move in checkDir)
	/// </summary>
	private CharacterBaseController GetHitCharacter(ConstValues.GameConst.MoveDir checkDir, float move) {
		CharacterBaseController hit = null;
		Shift(checkDir, move);
		foreach (CharacterBaseController character in GetCharacters()) {
			for (int i = 0; i < blockList.Count && hit == null; i++) {
				if (blockList[i].BoundCollision.IsHitCollision(character.BoundCollision, checkDir)) {
					hit = character;
				}
			}
		}
		Shift(checkDir, -move);
		return hit;
	}

	/// <summary>
	/// ピースの移動 (all blocks' collisions follow)
	/// </summary>
	private void Shift(ConstValues.GameConst.MoveDir dir, float move) {
		transform.localPosition += GetOffset(dir, move);
		for (int i = 0; i < blockList.Count; i++) {
			blockList[i].BoundCollision.UpdateCollision();
		}
	}

	private static Vector3 GetOffset(ConstValues.GameConst.MoveDir dir, float move) {
		switch (dir) {
			case ConstValues.GameConst.MoveDir.Right:
				return new Vector3(move, 0f, 0f);
			case ConstValues.GameConst.MoveDir.Left:
				return new Vector3(-move, 0f, 0f);
			case ConstValues.GameConst.MoveDir.Up:
				return new Vector3(0f, move, 0f);
			case ConstValues.GameConst.MoveDir.Down:
				return new Vector3(0f, -move, 0f);
		}
		return Vector3.zero;
	}

	/// <summary>
	/// ピースに関わるキャラクター: the player, the enemies and the items on the stage
	/// </summary>
	private List<CharacterBaseController> GetCharacters() {
		List<CharacterBaseController> list = new List<CharacterBaseController>();
		PlayerController player = SingletonMonoBehaviour<PlayerManager>.Instance.PlayerController;
		if (player != null && player.BoundCollision != null) {
			list.Add(player);
		}
		CharacterBaseController[] enemies = SingletonMonoBehaviour<EnemyManager>.Instance.EnemyControllers;
		if (enemies != null) {
			for (int i = 0; i < enemies.Length; i++) {
				if (enemies[i] != null && enemies[i].BoundCollision != null) {
					list.Add(enemies[i]);
				}
			}
		}
		foreach (RobotController robot in SingletonMonoBehaviour<RobotManager>.Instance.RobotControllers) {
			if (robot != null && robot.BoundCollision != null) {
				list.Add(robot);
			}
		}
		foreach (ItemController item in SingletonMonoBehaviour<StageManager>.Instance.ItemControllerList) {
			if (item != null && item.BoundCollision != null) {
				list.Add(item);
			}
		}
		return list;
	}
}
