using System;
using System.Collections.Generic;

/// <summary>
/// Stage layout data (Resources/Stage/Stage_{area}_{stage}.json)
/// Grid cells are (x = column 0..16, y = row 0..21); cell (x, y) sits at local position
/// (x * 72 - 576, -y * 72 + 695), as MainGame places the player.
/// </summary>
[Serializable]
public class StageJsonData {
	/// <summary>Player start column - 1 (MainGame adds 1)</summary>
	public int playerPositionX = 0;

	/// <summary>Player start row</summary>
	public int playerPositionY = 0;

	/// <summary>Goal column</summary>
	public int goalX = 0;

	/// <summary>Goal row</summary>
	public int goalY = 0;

	/// <summary>22 rows of 17 digits, each the StageManager.ObjectType id of the cell (0 = empty)</summary>
	public string[] map = new string[0];

	/// <summary>Optional, same shape as map: the BlockData.Dir id (0 Left, 1 Up, 2 Right, 3 Down) of damage and forcibly blocks</summary>
	public string[] dirMap = new string[0];

	/// <summary>Operation block order (piece shape ids 0..8)</summary>
	public int[] pieces = new int[0];

	/// <summary>Seconds for an operation block to fall one cell on its own</summary>
	public float fallInterval = 1f;

	/// <summary>Items</summary>
	public List<ItemJson> items = new List<ItemJson>();

	/// <summary>Enemies</summary>
	public List<EnemyJson> enemies = new List<EnemyJson>();

	/// <summary>Enemy generators</summary>
	public List<GeneratorJson> enemyGenerators = new List<GeneratorJson>();

	/// <summary>Fires</summary>
	public List<PositionJson> fires = new List<PositionJson>();

	/// <summary>Warps (pairs: warpController[0]-[1] and [2]-[3])</summary>
	public List<WarpJson> warps = new List<WarpJson>();

	/// <summary>Grid position</summary>
	[Serializable]
	public class PositionJson {
		public int x = 0;
		public int y = 0;
	}

	/// <summary>Item (type = ItemController.Type)</summary>
	[Serializable]
	public class ItemJson : PositionJson {
		public int type = 0;
		public int coinID = -1;
		public int lifeUpID = -1;
	}

	/// <summary>Enemy (type = CharacterBaseController.Type, dir = CharacterBaseController.Dir)</summary>
	[Serializable]
	public class EnemyJson : PositionJson {
		public int type = 1;
		public int dir = 0;
	}

	/// <summary>Generator (type = CharacterBaseController.Type of what it makes)</summary>
	[Serializable]
	public class GeneratorJson : PositionJson {
		public int type = 1;
		public float interval = 5f;
		public int max = 1;
	}

	/// <summary>Warp pair (entrance and exit)</summary>
	[Serializable]
	public class WarpJson {
		public int inX = 0;
		public int inY = 0;
		public int outX = 0;
		public int outY = 0;
	}
}
