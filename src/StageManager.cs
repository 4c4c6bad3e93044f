using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stage manager
/// Holds the stage's layout (StageJsonData), the placed blocks on the 17 x 22 grid and the play record
/// (score, time, collected coins). Grid cell (x, y) is at (x * 72 - 576, -y * 72 + 695); a block's
/// transform sits half a cell above so that BlockData.GetPosition() gives that cell position.
/// </summary>
public class StageManager : SingletonMonoBehaviour<StageManager> {
	/// <summary>
	/// Types of placed objects (the ids of StageJsonData.map)
	/// </summary>
	public enum ObjectType {
		None				= 0,
		FixBlock			= 1,	// Fixed block
		BreakBlock			= 2,	// Breakable block
		DamageBlock			= 3,	// Damage block
		EnemyBlock			= 4,	// Block that only enemies cannot pass
		ForciblyBlock		= 5,	// Forced-move block
		TransparencyBlock	= 6		// Transparent block
	}

	/// <summary>Number of grid columns</summary>
	public const int GridWidth = 17;

	/// <summary>Number of grid rows</summary>
	public const int GridHeight = 22;

	/// <summary>Placed blocks</summary>
	private static BlockData[,] placementBlockData = new BlockData[GridWidth, GridHeight];

	/// <summary>Blocks checked for collision</summary>
	private static List<BlockData> blockDataCacheList = new List<BlockData>();

	/// <summary>Whether there is a damage block</summary>
	private static bool isExistDamageBlock = false;

	/// <summary>Whether there is a forced-move block</summary>
	private static bool isExistForciblyBlock = false;

	/// <summary>Area ID</summary>
	private int areaID = 1;

	/// <summary>Stage ID</summary>
	private int stageID = 1;

	/// <summary>Stage layout data</summary>
	private StageJsonData jsonData = null;

	/// <summary>Canvas for the blocks</summary>
	private Transform blockCanvas = null;

	/// <summary>Goal</summary>
	private GoalData goal = null;

	/// <summary>Warps (pairs 0-1 and 2-3)</summary>
	private WarpController[] warpControllers = new WarpController[4];

	/// <summary>Items</summary>
	private List<ItemController> itemControllerList = new List<ItemController>();

	/// <summary>IDs of the collected coins</summary>
	private List<int> collectCoinList = new List<int>();

	public static BlockData[,] PlacementBlockData {
		get { return placementBlockData; }
	}

	public static List<BlockData> BlockDataCacheList {
		get { return blockDataCacheList; }
	}

	public static bool IsExistDamageBlock {
		get { return isExistDamageBlock; }
	}

	public static bool IsExistForciblyBlock {
		get { return isExistForciblyBlock; }
	}

	public int AreaID {
		get { return areaID; }
		set { areaID = value; }
	}

	public int StageID {
		get { return stageID; }
		set { stageID = value; }
	}

	/// <summary>
	/// Stage ID in the user data (Stage_1_01)
	/// </summary>
	public string CurrentStageID {
		get { return "Stage_" + areaID + "_" + string.Format("{0:00}", stageID); }
	}

	public StageJsonData JsonData {
		get { return jsonData; }
	}

	public Transform BlockCanvas {
		get { return blockCanvas; }
	}

	public GoalData Goal {
		get { return goal; }
	}

	public WarpController[] warpController {
		get { return warpControllers; }
	}

	public List<ItemController> ItemControllerList {
		get { return itemControllerList; }
	}

	public int Score { get; set; }

	public float PlayTime { get; set; }

	public int CollectCoin { get; set; }

	public List<int> CollectCoinList {
		get { return collectCoinList; }
	}

	public bool IsCollectSecretItem { get; set; }

	public bool IsStageClear { get; set; }

	public bool IsStageFailed { get; set; }

	/// <summary>
	/// Initializes the stage: the play record is cleared and the stage's layout file is read
	/// </summary>
	public void Reset() {
		placementBlockData = new BlockData[GridWidth, GridHeight];
		blockDataCacheList.Clear();
		isExistDamageBlock = false;
		isExistForciblyBlock = false;
		warpControllers = new WarpController[4];
		itemControllerList.Clear();
		collectCoinList.Clear();
		goal = null;
		CollectCoin = 0;
		IsCollectSecretItem = false;
		IsStageClear = false;
		IsStageFailed = false;

		GameObject canvas = GameObject.Find("BlockCanvas");
		blockCanvas = (canvas != null) ? canvas.transform : null;

		string path = "Stage/Stage_" + areaID + "_" + string.Format("{0:00}", stageID);
		TextAsset textAsset = Resources.Load(path) as TextAsset;
		if (textAsset == null) {
			Debug.LogError("ステージデータが見つかりませんでした: " + path);
			jsonData = new StageJsonData();
			return;
		}
		jsonData = JsonUtility.FromJson<StageJsonData>(textAsset.text);
	}

	/// <summary>
	/// Loads the stage: the blocks of the layout, the goal, the warps and the items not yet collected are placed under BlockCanvas
	/// </summary>
	public IEnumerator Load() {
		GameObject blockPrefab = Resources.Load("Block") as GameObject;

		for (int y = 0; y < GridHeight && y < jsonData.map.Length; y++) {
			string row = jsonData.map[y];
			for (int x = 0; x < GridWidth && x < row.Length; x++) {
				ObjectType type = (ObjectType)(row[x] - '0');
				if (type == ObjectType.None) {
					continue;
				}

				BlockData block = (GameObject.Instantiate(blockPrefab, blockCanvas) as GameObject).GetComponent<BlockData>();
				block.name = "Block_" + x + "_" + y;
				block.transform.localPosition = GetCellPosition(x, y) + new Vector2(0f, 36f);
				block.ObjectType = type;
				block.LocalGridPosition = new Vector2(x, y);
				block.IsExist = true;
				if (y < jsonData.dirMap.Length && x < jsonData.dirMap[y].Length) {
					block.Direction = (BlockData.Dir)(jsonData.dirMap[y][x] - '0');
				}
				block.BoundCollision = block.GetComponent<BoundCollision>();
				block.BoundCollision.UpdateCollision();

				if (type == ObjectType.DamageBlock) {
					isExistDamageBlock = true;
					block.gameObject.AddComponent<DamageBlockController>();
				}
				else if (type == ObjectType.ForciblyBlock) {
					isExistForciblyBlock = true;
				}

				placementBlockData[x, y] = block;
				blockDataCacheList.Add(block);
			}
		}

		// Goal
		GameObject goalPrefab = Resources.Load("Goal") as GameObject;
		if (goalPrefab != null) {
			GameObject goalObject = GameObject.Instantiate(goalPrefab, blockCanvas) as GameObject;
			goalObject.name = "Goal";
			goalObject.transform.localPosition = GetCellPosition(jsonData.goalX, jsonData.goalY);
			goal = goalObject.GetComponent<GoalData>();
			goal.BoundCollision.UpdateCollision();
		}

		// Warps
		GameObject warpPrefab = Resources.Load("Warp") as GameObject;
		for (int i = 0; i < jsonData.warps.Count && i < 2 && warpPrefab != null; i++) {
			warpControllers[i * 2] = CreateWarp(warpPrefab, jsonData.warps[i].inX, jsonData.warps[i].inY);
			warpControllers[i * 2 + 1] = CreateWarp(warpPrefab, jsonData.warps[i].outX, jsonData.warps[i].outY);
		}

		// Items (ID = ItemController.Type)
		GameObject itemPrefab = Resources.Load("Item") as GameObject;
		StageData stageData = SingletonMonoBehaviour<ApplicationManager>.Instance.UserData.GetUserStageData(areaID, stageID);
		for (int i = 0; i < jsonData.items.Count && itemPrefab != null; i++) {
			// What the player has collected on this stage stays collected (a coin with ID -1 always comes back).
			StageJsonData.ItemJson json = jsonData.items[i];
			if ((json.type == (int)ItemController.Type.Coin && json.coinID != -1 && stageData.CollectCoinList.Contains(json.coinID)) ||
				(json.type == (int)ItemController.Type.LifeUp && stageData.CollectLifeUpList.Contains(json.lifeUpID)) ||
				(json.type == (int)ItemController.Type.Secret && stageData.IsCollectSecretItem)) {
				continue;
			}
			ItemController item = (GameObject.Instantiate(itemPrefab, blockCanvas) as GameObject).GetComponent<ItemController>();
			item.transform.localPosition = GetCellPosition(jsonData.items[i].x, jsonData.items[i].y);
			item.ID = jsonData.items[i].type;
			item.CoinID = jsonData.items[i].coinID;
			item.LifeUpID = jsonData.items[i].lifeUpID;
			item.Animator = item.GetComponent<Animator>();
			item.BoundCollision = item.GetComponent<BoundCollision>();
			item.BoundCollision.UpdateCollision();
			itemControllerList.Add(item);
		}

		yield return null;
	}

	/// <summary>
	/// Creates a warp
	/// </summary>
	private WarpController CreateWarp(GameObject prefab, int x, int y) {
		GameObject warp = GameObject.Instantiate(prefab, blockCanvas) as GameObject;
		warp.name = "Warp_" + x + "_" + y;
		warp.transform.localPosition = GetCellPosition(x, y);
		WarpController ctrl = warp.GetComponent<WarpController>();
		ctrl.GridPosition = new Vector2(x, y);
		ctrl.BoundCollision.UpdateCollision();
		return ctrl;
	}

	/// <summary>
	/// Position of a grid cell (where a character standing in the cell has its feet)
	/// </summary>
	public static Vector2 GetCellPosition(int x, int y) {
		return new Vector2(x * ConstValues.GameConst.GridSize - 576f, y * -ConstValues.GameConst.GridSize + 695f);
	}

	/// <summary>
	/// Returns the block at grid (column, row) (null when empty or outside the grid)
	/// </summary>
	public BlockData GetBlockData(Vector2 gridPosition) {
		int x = (int)gridPosition.x;
		int y = (int)gridPosition.y;
		if (x < 0 || x >= GridWidth || y < 0 || y >= GridHeight) {
			return null;
		}
		BlockData block = placementBlockData[x, y];
		// A broken block counts as none
		if (block == null || !blockDataCacheList.Contains(block)) {
			return null;
		}
		return block;
	}

	/// <summary>
	/// Places it as a fixed block (a landed operation block)
	/// </summary>
	public void AddFixedBlock(BlockData block) {
		Vector2 position = block.GetPosition();
		int x = Mathf.RoundToInt((position.x + 576f) / ConstValues.GameConst.GridSize);
		int y = Mathf.RoundToInt((695f - position.y) / ConstValues.GameConst.GridSize);

		block.transform.SetParent(blockCanvas, false);
		block.transform.localPosition = GetCellPosition(x, y) + new Vector2(0f, 36f);
		block.ObjectType = ObjectType.FixBlock;
		block.LocalGridPosition = new Vector2(x, y);
		block.BoundCollision.UpdateCollision();

		if (x >= 0 && x < GridWidth && y >= 0 && y < GridHeight) {
			placementBlockData[x, y] = block;
		}
		blockDataCacheList.Add(block);
	}

	/// <summary>
	/// Adds score
	/// </summary>
	/// <param name="score">Score to add</param>
	/// <param name="isItem">Whether the score comes from an item</param>
	public void AddScore(int score, bool isItem = false) {
		Score += score;
	}

	/// <summary>
	/// Clear rank (1 to 5) from the play time: under 30 s is 5, under 60 s 4, under 90 s 3, under 120 s 2, else 1
	/// </summary>
	public int CalculationClearRank() {
		if (PlayTime < 30f) {
			return 5;
		}
		if (PlayTime < 60f) {
			return 4;
		}
		if (PlayTime < 90f) {
			return 3;
		}
		if (PlayTime < 120f) {
			return 2;
		}
		return 1;
	}

	/// <summary>
	/// Creates an effect (removed after its animation)
	/// </summary>
	public void CreateEffect(GameObject effect, Vector2 position) {
		if (effect == null) {
			return;
		}
		GameObject obj = GameObject.Instantiate(effect, blockCanvas) as GameObject;
		obj.transform.localPosition = position;
		GameObject.Destroy(obj, 1f);
	}

	/// <summary>
	/// Creates block fragments
	/// </summary>
	public void CreateBlockFragment(Vector2 position) {
		CreateEffect(Resources.Load("BlockFragment") as GameObject, position);
	}

	/// <summary>
	/// Cleanup when the in-game play ends
	/// </summary>
	public void onDestroy() {
		placementBlockData = new BlockData[GridWidth, GridHeight];
		blockDataCacheList.Clear();
		itemControllerList.Clear();
		warpControllers = new WarpController[4];
		goal = null;
		blockCanvas = null;
	}
}
