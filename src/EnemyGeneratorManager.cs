using UnityEngine;

/// <summary>
/// Enemy generator manager
/// </summary>
public class EnemyGeneratorManager : SingletonMonoBehaviour<EnemyGeneratorManager> {
	/// <summary>
	/// Initialization
	/// </summary>
	public void Init() {
		// The generators are under BlockCanvas and go away with the scene
	}

	/// <summary>
	/// Sets up the stage's enemy generators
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
