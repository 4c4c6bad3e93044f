using UnityEngine;

/// <summary>
/// エネミージェネレータ管理
/// </summary>
public class EnemyGeneratorManager : SingletonMonoBehaviour<EnemyGeneratorManager> {
	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		// ジェネレータはBlockCanvasの下にあり、シーンと共に消える
	}

	/// <summary>
	/// ステージのエネミージェネレータを設定する
	/// </summary>
	public void SetGenerator() {
		foreach (StageJsonData.GeneratorJson data in SingletonMonoBehaviour<StageManager>.Instance.JsonData.enemyGenerators) {
			GameObject obj = new GameObject("EnemyGenerator");
			obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
			obj.transform.localPosition = StageManager.GetCellPosition(data.x, data.y);

			obj.AddComponent<EnemyGeneratorController>().Setup((CharacterBaseController.Type)data.type, data.interval, data.max);
		}
	}
}
