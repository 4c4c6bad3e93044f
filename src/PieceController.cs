using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Operation block (the falling piece)
/// A piece moves one grid cell a move, in three 24-unit steps, one step every Speed seconds. It falls
/// a cell on its own every fall interval, rests on characters below it (which may crush them), and
/// becomes fixed blocks once it stands on a fixed block at a fall tick or at a down move.
/// Block transforms sit at (gx * 72, -gy * 72) in the piece with LocalGridPosition (gx, gy + 1), the
/// row offset CharacterBaseController.BlockLanding expects.
/// </summary>
public class PieceController : MonoBehaviour {
	/// <summary>
	/// Status
	/// </summary>
	public enum Status {
		None,	// Falling on its own or stopped
		Move,	// Moving by input
		Fixed	// Fixed in place
	}

	/// <summary>Distance of one step</summary>
	private const float StepSize = 24f;

	/// <summary>Time of one step while dropping</summary>
	private const float DropSpeed = 0.01f;

	/// <summary>Shapes (cells gx, gy; gy grows downward), indexed by piece id 0..8</summary>
	private static readonly int[][] Shapes = new int[][] {
		new int[] { 0, 0 },								// 0: single cell
		new int[] { 0, 0, 1, 0 },						// 1: horizontal 2
		new int[] { 0, 0, 0, 1 },						// 2: vertical 2
		new int[] { 0, 0, 1, 0, 2, 0 },					// 3: horizontal 3
		new int[] { 0, 0, 0, 1, 0, 2 },					// 4: vertical 3
		new int[] { 0, 0, 0, 1, 1, 1 },					// 5: L
		new int[] { 1, 0, 1, 1, 0, 1 },					// 6: J
		new int[] { 0, 0, 1, 0, 0, 1, 1, 1 },			// 7: square
		new int[] { 0, 0, 1, 0, 2, 0, 1, 1 },			// 8: T
	};

	/// <summary>Blocks</summary>
	private List<BlockData> blockList = new List<BlockData>();

	/// <summary>Input direction</summary>
	private ConstValues.GameConst.MoveDir inputDir = ConstValues.GameConst.MoveDir.None;

	/// <summary>Status</summary>
	private Status status = Status.None;

	/// <summary>Interval of the fall on its own</summary>
	private float fallInterval = 1f;

	/// <summary>Timer of the fall on its own</summary>
	private float fallTime = 0f;

	/// <summary>Move direction</summary>
	private ConstValues.GameConst.MoveDir moveDir = ConstValues.GameConst.MoveDir.None;

	/// <summary>Steps left</summary>
	private int moveStep = 0;

	/// <summary>Time of one step</summary>
	private float moveSpeed = 0.03f;

	/// <summary>Step timer</summary>
	private float moveTime = 0f;

	/// <summary>Whether it is dropping</summary>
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
	/// Creates the piece: the blocks of shape id, the top-left cell at grid (x, y)
	/// </summary>
	public void Setup(int id, int x, int y, float interval) {
		fallInterval = interval;
		transform.localPosition = StageManager.GetCellPosition(x, y) + new Vector2(0f, 36f);

		GameObject blockPrefab = Resources.Load("Block") as GameObject;
		int[] cells = Shapes[id];
		for (int i = 0; i < cells.Length; i += 2) {
			BlockData block = (Instantiate(blockPrefab, transform) as GameObject).GetComponent<BlockData>();
			block.name = "OperationBlock";
			block.transform.localPosition = new Vector2(cells[i] * ConstValues.GameConst.GridSize, cells[i + 1] * -ConstValues.GameConst.GridSize);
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
	/// Move by input
	/// </summary>
	private void PieceMoved(object sender, BlockDragController.PieceMovedEventArgs e) {
		StageManager stageManager = SingletonMonoBehaviour<StageManager>.Instance;
		if (status != Status.None || blockList.Count == 0 || SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause ||
			stageManager.IsStageClear || stageManager.IsStageFailed) {
			return;
		}

		// Finish the steps of a fall on its own first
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
	/// Update (called by StageObjectManager while the stage runs)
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
	/// Starts a one-cell move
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
	/// Moves one step
	/// </summary>
	private void Step() {
		// With a character below, the piece stops and stays on it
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
	/// Ends the move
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

		// A drop keeps falling until it lands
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
	/// Fixes the piece: the blocks become the stage's fixed blocks and the next piece comes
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
	/// Whether a fixed block or the bottom of the grid is below
	/// </summary>
	private bool IsBlockedDown() {
		for (int i = 0; i < blockList.Count; i++) {
			if (blockList[i].GetPosition().y - ConstValues.GameConst.GridSize < StageManager.GetCellPosition(0, StageManager.GridHeight - 1).y) {
				return true;
			}
		}
		return IsHitFixedBlock(ConstValues.GameConst.MoveDir.Down, 1f);
	}

	/// <summary>
	/// Whether it can move one cell sideways: inside the grid, no fixed block, and no character that would be pushed into a wall
	/// </summary>
	private bool IsCanMoveSide(ConstValues.GameConst.MoveDir dir) {
		float move = (dir == ConstValues.GameConst.MoveDir.Right) ? ConstValues.GameConst.GridSize : -ConstValues.GameConst.GridSize;
		for (int i = 0; i < blockList.Count; i++) {
			float x = blockList[i].GetPosition().x + move;
			if (x < StageManager.GetCellPosition(0, 0).x || x > StageManager.GetCellPosition(StageManager.GridWidth - 1, 0).x) {
				return false;
			}
		}

		if (IsHitFixedBlock(dir, 1f)) {
			return false;
		}

		CharacterBaseController character = GetHitCharacter(dir, ConstValues.GameConst.GridSize);
		return character == null || !character.IsHitFixedBlock(dir, 1f);
	}

	/// <summary>
	/// Whether it hits a fixed block (the piece moved by move in checkDir)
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
	/// Whether a single block hits a fixed block (that block moved by move in checkDir)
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
	/// The character it hits (the piece moved by move in checkDir)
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
	/// Moves the piece (all blocks' collisions follow)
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
	/// Characters the piece acts on: the player, the enemies, the robots and the items on the stage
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
