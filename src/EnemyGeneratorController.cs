using UnityEngine;

/// <summary>
/// エネミージェネレータ（一定時間ごとにエネミーを出す、同時に出ているのはmax体まで）
/// </summary>
public class EnemyGeneratorController : MonoBehaviour {
	/// <summary>出すエネミーの種類</summary>
	private CharacterBaseController.Type type = CharacterBaseController.Type.Floating;

	/// <summary>出す間隔（秒）</summary>
	private float interval = 5f;

	/// <summary>同時に出ている最大数</summary>
	private int max = 1;

	/// <summary>出ているエネミーの数</summary>
	private int count = 0;

	/// <summary>経過時間</summary>
	private float time = 0f;

	/// <summary>
	/// 設定
	/// </summary>
	public void Setup(CharacterBaseController.Type type, float interval, int max) {
		this.type = type;
		this.interval = interval;
		this.max = max;
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update() {
		if (SingletonMonoBehaviour<StageObjectManager>.Instance.IsPause || SingletonMonoBehaviour<StageObjectManager>.Instance.IsTimeStop || count >= max) {
			return;
		}

		time += Time.deltaTime;
		if (time >= interval) {
			time = 0f;
			count++;
			SingletonMonoBehaviour<EnemyManager>.Instance.Create(type, transform.localPosition, this);
		}
	}

	/// <summary>
	/// 出したエネミーが倒された時の処理
	/// </summary>
	public void Delete() {
		count--;
	}
}
