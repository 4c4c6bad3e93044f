using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// エネミージェネレータ管理
/// </summary>
public class EnemyGeneratorManager : SingletonMonoBehaviour<EnemyGeneratorManager> {
	/// <summary>エネミージェネレータ</summary>
	private List<EnemyGeneratorController> generatorControllers = new List<EnemyGeneratorController>();

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {
		foreach (EnemyGeneratorController generator in generatorControllers) {
			if (generator != null) {
				UnityEngine.Object.Destroy(generator.gameObject);
			}
		}
		generatorControllers.Clear();
	}

	/// <summary>
	/// ステージのエネミージェネレータを設定する
	/// </summary>
	public void SetGenerator() {
		foreach (StageJsonData.GeneratorJson data in SingletonMonoBehaviour<StageManager>.Instance.JsonData.enemyGenerators) {
			GameObject obj = new GameObject("EnemyGenerator");
			obj.transform.SetParent(SingletonMonoBehaviour<StageManager>.Instance.BlockCanvas, false);
			obj.transform.localPosition = StageManager.GetCellPosition(data.x, data.y);

			EnemyGeneratorController generator = obj.AddComponent<EnemyGeneratorController>();
			generator.Setup((CharacterBaseController.Type)data.type, data.interval, data.max);
			generatorControllers.Add(generator);
		}
	}
}
