using System;
using System.Collections.Generic;

/// <summary>
/// ステージ配置データ（Resources/Stage/Stage_エリア_ステージ.json）
/// Grid cells are (x = column 0..16, y = row 0..21); cell (x, y) sits at local position
/// (x * 72 - 576, -y * 72 + 695), as MainGame places the player.
/// </summary>
[Serializable]
public class StageJsonData {
	/// <summary>プレイヤー開始列 - 1 (MainGame adds 1)</summary>
	public int playerPositionX = 0;

	/// <summary>プレイヤー開始行</summary>
	public int playerPositionY = 0;

	/// <summary>ゴール列</summary>
	public int goalX = 0;

	/// <summary>ゴール行</summary>
	public int goalY = 0;

	/// <summary>22 rows of 17 digits, each the StageManager.ObjectType id of the cell (0 = empty)</summary>
	public string[] map = new string[0];

	/// <summary>Optional, same shape as map: the BlockData.Dir id (0 Left, 1 Up, 2 Right, 3 Down) of damage and forcibly blocks</summary>
	public string[] dirMap = new string[0];

	/// <summary>操作ブロックの順番 (piece shape ids 0..8)</summary>
	public int[] pieces = new int[0];

	/// <summary>操作ブロックが1マス自然落下する秒数</summary>
	public float fallInterval = 1f;

	/// <summary>アイテム</summary>
	public List<ItemJson> items = new List<ItemJson>();

	/// <summary>エネミー</summary>
	public List<EnemyJson> enemies = new List<EnemyJson>();

	/// <summary>エネミージェネレータ</summary>
	public List<GeneratorJson> enemyGenerators = new List<GeneratorJson>();

	/// <summary>ファイア</summary>
	public List<PositionJson> fires = new List<PositionJson>();

	/// <summary>ワープ (pairs: warpController[0]-[1] and [2]-[3])</summary>
	public List<WarpJson> warps = new List<WarpJson>();

	/// <summary>グリッド位置</summary>
	[Serializable]
	public class PositionJson {
		public int x = 0;
		public int y = 0;
	}

	/// <summary>アイテム (type = ItemController.Type)</summary>
	[Serializable]
	public class ItemJson : PositionJson {
		public int type = 0;
		public int coinID = -1;
		public int lifeUpID = -1;
	}

	/// <summary>エネミー (type = CharacterBaseController.Type, dir = CharacterBaseController.Dir)</summary>
	[Serializable]
	public class EnemyJson : PositionJson {
		public int type = 1;
		public int dir = 0;
	}

	/// <summary>ジェネレータ (type = CharacterBaseController.Type of what it makes)</summary>
	[Serializable]
	public class GeneratorJson : PositionJson {
		public int type = 1;
		public float interval = 5f;
		public int max = 1;
	}

	/// <summary>ワープの組 (入口と出口)</summary>
	[Serializable]
	public class WarpJson {
		public int inX = 0;
		public int inY = 0;
		public int outX = 0;
		public int outY = 0;
	}
}
